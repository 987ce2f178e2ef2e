// Does Visual Studio's part for the designer package of the DslPackage assembly, and no more: loads the package by its
// registration, opens the file given first through the editor factory registered for its extension, then performs the steps
// given after it, printing what Visual Studio would show. Steps:
//   explorer | save [OTHER.btl] [--answer yes|no] | validate [NAME] | add Root|Internal|Leaf NAME VALUE
//   | connect SOURCE TARGET | delete NAME | transform TEMPLATE.tt [OUTPUT]
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Shell;

static partial class Program
{
	/// <summary>
	/// Step words that end an optional argument: a word listed here is read as the next step, never
	/// as a save target, element name or output path.
	/// </summary>
	static readonly string[] Steps = { "explorer", "save", "validate", "add", "connect", "delete", "transform" };
	/// <summary>
	/// The container the package is sited in, which also holds the editor factory that opening a
	/// document asks for by type.
	/// </summary>
	static readonly ServiceContainer services = new ServiceContainer();
	static readonly MenuCommandService menus = new MenuCommandService(services);
	static readonly ErrorList errorList = new ErrorList();
	static readonly MonitorSelectionService selection = new MonitorSelectionService();
	/// <summary>
	/// Answers every question a save asks; each save step sets Answer again, so it never carries
	/// over from the step before.
	/// </summary>
	static readonly User user = new User();
	static Type packageType;
	/// <summary>
	/// Set once in Main and shared by every step below.
	/// </summary>
	static ModelingPackage package;
	static SingleDiagramDocView view;

	static int Main(string[] args)
	{
		// Registered before SetSite so that the package can find them while it initializes.
		services.AddService(typeof(IMenuCommandService), menus);
		services.AddService(typeof(ErrorList), errorList);
		services.AddService(typeof(MonitorSelectionService), selection);
		services.AddService(typeof(IUIService), user);

		// The package, found by its registration, created and sited; its Initialize registers what it offers.
		packageType = Assembly.Load("QUARALIO.binarytree_language.DslPackage").GetTypes()
			.Single(t => typeof(Package).IsAssignableFrom(t) && !t.IsAbstract && t.IsDefined(typeof(PackageRegistrationAttribute), true));
		package = (ModelingPackage)Activator.CreateInstance(packageType);
		package.SetSite(services);

		// The document, opened by the editor factory registered for its extension.
		string file = Path.GetFullPath(args[0]);
		// Matches the file's extension case-insensitively against the package's editor extensions;
		// Single throws when none or several match.
		Type factoryType = packageType.GetCustomAttributes(typeof(ProvideEditorExtensionAttribute), true).Cast<ProvideEditorExtensionAttribute>()
			.Single(a => string.Equals(a.Extension, Path.GetExtension(file), StringComparison.OrdinalIgnoreCase)).FactoryType;
		string caption;
		// The factory type is looked up in the container, where the package's initialization put
		// it.
		view = (SingleDiagramDocView)((ModelingEditorFactory)services.GetService(factoryType)).CreateEditorInstance(file, null, out caption);
		Console.WriteLine("> open " + args[0]);
		try
		{
			// A refused document surfaces as InvalidOperationException; its errors are printed
			// first and the exit code is 1 (2 is for an unknown step, 0 for success).
			view.DocData.LoadDocData(file);
		}
		catch (InvalidOperationException e)
		{
			PrintErrorList();
			Console.WriteLine("The document is refused: " + e.Message);
			return 1;
		}
		selection.Activate(view);
		PrintErrorList();
		PrintDiagram();

		// Each step advances i past the arguments it takes, so the next pass starts at the next
		// step word; start keeps the step's first index for Echo.
		for (int i = 1; i < args.Length; i++)
		{
			int start = i;
			string step = args[i];
			// Captures i itself, so taking the optional argument also moves the loop on: for "save
			// other.btl" at i = 1 it returns "other.btl" and leaves i = 2.
			Func<string> optional = () => i + 1 < args.Length && !Steps.Contains(args[i + 1]) && !args[i + 1].StartsWith("--") ? args[++i] : null;
			switch (step)
			{
				case "explorer":
					Echo(args, start, i);
					Explorer();
					break;
				case "save":
					string other = optional();
					// The && chain moves i only when "--answer" follows: for "save other.btl
					// --answer yes", i goes from 2 to 4 and Answer is Yes; any other word after
					// "--answer", or no "--answer", gives No.
					user.Answer = i + 2 < args.Length && args[i + 1] == "--answer" && args[i += 2] == "yes" ? DialogResult.Yes : DialogResult.No;
					Echo(args, start, i);
					// A null path saves under the document's current name; the printed name is
					// read after the save, so it shows the file actually written.
					Console.WriteLine(view.DocData.SaveDocData(other != null ? Path.GetFullPath(other) : null) ? "Saved " + Path.GetFileName(view.DocData.FileName) : "Not saved");
					PrintErrorList();
					break;
				case "validate":
					string name = optional();
					Echo(args, start, i);
					if (name == null)
					{
						Invoke(CommonModelingCommands.ValidateModel);
					}
					else
					{
						// Validate works on the selection, so the named element's shape is
						// selected first; without a name, ValidateModel checks the whole model.
						view.SetSelectedComponents(new[] { ShapeOf(name) });
						Invoke(CommonModelingCommands.Validate);
					}
					PrintErrorList();
					break;
				case "add":
					// Exactly three arguments follow add; with fewer, indexing args[i] throws.
					i += 3;
					Echo(args, start, i);
					Add(args[i - 2], args[i - 1], args[i]);
					PrintDiagram();
					break;
				case "connect":
					i += 2;
					Echo(args, start, i);
					Connect(args[i - 1], args[i]);
					PrintDiagram();
					break;
				case "delete":
					i += 1;
					Echo(args, start, i);
					view.SetSelectedComponents(new[] { ShapeOf(args[i]) });
					Invoke(StandardCommands.Delete);
					PrintDiagram();
					break;
				case "transform":
					i += 1;
					string output = optional();
					Echo(args, start, i);
					// The template is the argument right after the step word; Transform prints the
					// result and writes a file only when OUTPUT is given.
					Transform(package, args[start + 1], output);
					break;
				default:
					Console.WriteLine("Unknown step: " + step);
					return 2;
			}
		}
		return 0;
	}

	// The View Explorer command, then the explorer tool window's tree.
	static void Explorer()
	{
		// Found by reflection in the package assembly's Constants class: the one static CommandID
		// field named View…ExplorerCommand; Single throws if none or several match.
		CommandID viewExplorer = (CommandID)packageType.Assembly.GetType(packageType.Namespace + ".Constants").GetFields()
			.Single(f => f.FieldType == typeof(CommandID) && f.Name.StartsWith("View") && f.Name.EndsWith("ExplorerCommand")).GetValue(null);
		Invoke(viewExplorer);
		Type toolWindowType = ((ProvideToolWindowAttribute)packageType.GetCustomAttributes(typeof(ProvideToolWindowAttribute), true).Single()).ToolType;
		ModelExplorerToolWindow window = (ModelExplorerToolWindow)package.GetToolWindow(toolWindowType, false);
		// The command may have left the window hidden or uncreated; then nothing is printed.
		if (window == null || !window.Visible) return;
		Console.WriteLine(window.WindowTitle + ":");
		PrintNodes(window.TreeContainer.ObjectModelBrowser.Nodes, "  ");
	}

	// Drops the toolbox item on a free place of the diagram, then sets Name and Value as the properties window does.
	static void Add(string kind, string name, string value)
	{
		// Items with a prototype exclude the connect tool; the kind plus a space must begin the
		// display name, so "Leaf" matches "Leaf …" but not "Leafy …".
		ModelingToolboxItem item = package.ToolboxItems.Single(t => t.Prototype != null && t.DisplayName.StartsWith(kind + " ", StringComparison.OrdinalIgnoreCase));
		view.CurrentDesigner.SelectedToolboxItem = item;
		// The new shape goes half an inch right of the rightmost node shape: shapes ending at 1.25
		// and 2.5 give a drop at (3.0, 0.5); on an empty diagram DefaultIfEmpty keeps Max from
		// throwing and the drop lands at (0.5, 0.5).
		double right = view.Diagram.NestedChildShapes.OfType<NodeShape>().Select(s => s.AbsoluteBounds.Right).DefaultIfEmpty(0).Max();
		bool dropped = view.Diagram.Drop(item.Prototype, new PointD(right + 0.5, 0.5));
		view.CurrentDesigner.SelectedToolboxItem = null;
		if (!dropped)
		{
			Console.WriteLine("The diagram does not take " + item.DisplayName);
			return;
		}
		// A successful drop leaves the new shape as the view's selection, so its subject is the
		// element just added.
		ModelElement element = ((PresentationElement)view.PrimarySelection).Subject;
		SetProperty(element, "Name", name);
		SetProperty(element, "Value", value);
	}

	static void SetProperty(ModelElement element, string propertyName, string text)
	{
		// Single throws when the element's class has no property of that name.
		DomainPropertyInfo property = element.GetDomainClass().AllDomainProperties.Single(p => p.Name == propertyName);
		using (Transaction transaction = element.Store.TransactionManager.BeginTransaction("Set " + propertyName))
		{
			// Converted with the invariant culture, so "2.5" reads the same on every machine; if
			// conversion throws, the transaction is disposed without Commit and the change is
			// rolled back.
			property.SetValue(element, TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(text));
			transaction.Commit();
		}
	}

	// Selects the connect tool and drags from the source shape to the target shape.
	static void Connect(string source, string target)
	{
		// The connect tool is the only toolbox item without a prototype.
		view.CurrentDesigner.SelectedToolboxItem = package.ToolboxItems.Single(t => t.Prototype == null);
		DiagramClientView client = view.CurrentDesigner.DiagramClientView;
		PointD from = ShapeOf(source).AbsoluteBounds.Center, to = ShapeOf(target).AbsoluteBounds.Center;
		// Entering first lets the diagram choose the view's mouse action; down, move and up then
		// replay a drag in that order.
		client.MouseEnter(from);
		client.MouseDown(from);
		client.MouseMove(to);
		// The cursor over the target after the move shows whether any connection type accepts the
		// pair; it is read before the button is released.
		bool refused = client.Cursor == Cursors.No;
		client.MouseUp(to);
		view.CurrentDesigner.SelectedToolboxItem = null;
		if (refused) Console.WriteLine("Refused: the connect tool shows the No cursor over " + target);
	}

	// Asks the command's status, as Visual Studio does before it runs a command, then invokes it.
	static void Invoke(CommandID id)
	{
		MenuCommand command = menus.FindCommand(id);
		int status = command.OleStatus;
		if (command.Enabled) menus.GlobalInvoke(id);
		else Console.WriteLine("The command is disabled.");
	}

	// The shape of the named element: a node's shape, or the diagram for the model's root.
	static ShapeElement ShapeOf(string name)
	{
		// The diagram is included so the model root's name resolves; Single throws for an unknown
		// name or two shapes whose elements share a name.
		return view.Diagram.NestedChildShapes.OfType<NodeShape>().Concat(new[] { view.Diagram }).Single(s => NameOf(s.Subject) == name);
	}

	static string NameOf(ModelElement element)
	{
		// Elements without a name property, such as a link, are shown by their domain class name.
		return DomainClassInfo.HasNameProperty(element) ? DomainClassInfo.GetName(element) : element.GetDomainClass().Name;
	}

	static void Echo(string[] args, int start, int end)
	{
		Console.WriteLine();
		// Prints args[start] through args[end] inclusive: start 1, end 4 prints four words.
		Console.WriteLine("> " + string.Join(" ", args.Skip(start).Take(end - start + 1)));
	}

	static void PrintDiagram()
	{
		NodeShape[] shapes = view.Diagram.NestedChildShapes.OfType<NodeShape>().ToArray();
		LinkShape[] connectors = view.Diagram.NestedChildShapes.OfType<LinkShape>().ToArray();
		Console.WriteLine("Diagram: {0} shapes, {1} connectors", shapes.Length, connectors.Length);
		foreach (NodeShape shape in shapes)
		{
			// Every domain property except the name is appended as " Name=value", after the shape
			// type and the element's name.
			Console.WriteLine("  {0} {1}{2}", shape.GetType().Name, NameOf(shape.Subject),
				string.Concat(shape.Subject.GetDomainClass().AllDomainProperties.Where(p => !p.IsElementName).Select(p => " " + p.Name + "=" + p.GetValue(shape.Subject))));
		}
		foreach (LinkShape connector in connectors)
		{
			Console.WriteLine("  {0} {1} -> {2}", connector.GetType().Name, NameOf(connector.FromShape.Subject), NameOf(connector.ToShape.Subject));
		}
	}

	static void PrintErrorList()
	{
		Console.WriteLine(errorList.Count == 0 ? "Error list: empty" : "Error list:");
		foreach (ErrorListItem item in errorList)
		{
			// Kind, then the code if any, the text, the file with line and column if any, and the
			// names of the elements involved if any.
			Console.WriteLine("  {0}{1}: {2}{3}{4}", item.Kind, string.IsNullOrEmpty(item.Code) ? "" : " " + item.Code, item.Text,
				item.File != null ? string.Format(" ({0}, line {1}, column {2})", Path.GetFileName(item.File), item.Line, item.Column) : "",
				item.Elements.Count > 0 ? " [" + string.Join(", ", item.Elements.Select(NameOf)) + "]" : "");
		}
	}

	/// <summary>
	/// Depth-first, each level indented two more spaces.
	/// </summary>
	static void PrintNodes(TreeNodeCollection nodes, string indent)
	{
		foreach (TreeNode node in nodes)
		{
			Console.WriteLine(indent + node.Text);
			PrintNodes(node.Nodes, indent + "  ");
		}
	}

	// The user, who answers Visual Studio's questions as the command line says (No, the default button, unless told).
	sealed class User : IUIService
	{
		public DialogResult Answer;

		public DialogResult ShowMessage(string message, string caption, MessageBoxButtons buttons)
		{
			Console.WriteLine("Question ({0}): {1}", buttons, message);
			Console.WriteLine("Answer: " + Answer);
			return Answer;
		}

		public void ShowMessage(string message) { Console.WriteLine(message); }
		public void ShowMessage(string message, string caption) { Console.WriteLine(message); }
		public void ShowError(string message) { Console.WriteLine("Error: " + message); }
		public void ShowError(Exception ex) { Console.WriteLine("Error: " + ex.Message); }
		public void ShowError(Exception ex, string message) { Console.WriteLine("Error: " + message); }
		public IDictionary Styles { get { return new Hashtable(); } }
		public bool CanShowComponentEditor(object component) { return false; }
		public IWin32Window GetDialogOwnerWindow() { return null; }
		public void SetUIDirty() { }
		public bool ShowComponentEditor(object component, IWin32Window parent) { return false; }
		public DialogResult ShowDialog(Form form) { throw new NotSupportedException(); }
		public bool ShowToolWindow(Guid toolWindow) { return false; }
	}
}
