// Stand-in for Visual Studio: not Visual Studio's code.
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Modeling.Shell
{
	// The package of a modeling language: it registers its editor factory and tool windows with the host and makes its toolbox items.
	public abstract class ModelingPackage : Package
	{
		private readonly List<Type> toolWindowTypes = new List<Type>();
		private readonly Dictionary<Type, ModelingWindowPane> toolWindows = new Dictionary<Type, ModelingWindowPane>();

		// The host runs the designer, not a debugging session.
		protected bool DesignTimeRunMode { get { return true; } }

		// The items the package put on the toolbox.
		public IList<ModelingToolboxItem> ToolboxItems { get; private set; }

		// The host finds an editor factory as the service of its type.
		protected void RegisterEditorFactory(ModelingEditorFactory editorFactory)
		{
			((IServiceContainer)GetService(typeof(IServiceContainer))).AddService(editorFactory.GetType(), editorFactory);
		}

		protected void AddToolWindow(Type toolWindowType)
		{
			toolWindowTypes.Add(toolWindowType);
		}

		public ModelingWindowPane GetToolWindow(Type toolWindowType, bool create)
		{
			ModelingWindowPane window;
			if (!toolWindows.TryGetValue(toolWindowType, out window) && create && toolWindowTypes.Contains(toolWindowType))
			{
				toolWindows.Add(toolWindowType, window = (ModelingWindowPane)Activator.CreateInstance(toolWindowType, this));
			}
			return window;
		}

		protected abstract IList<ModelingToolboxItem> CreateToolboxItems();

		protected void SetupDynamicToolbox()
		{
			ToolboxItems = CreateToolboxItems();
		}
	}

	// Makes the document and the view of a file the host opens.
	public abstract class ModelingEditorFactory
	{
		protected ModelingEditorFactory(IServiceProvider serviceProvider)
		{
			ServiceProvider = serviceProvider;
		}

		protected IServiceProvider ServiceProvider { get; private set; }

		protected abstract ModelingDocData CreateDocData(string fileName, IVsHierarchy hierarchy, uint itemId);
		protected abstract ModelingDocView CreateDocView(ModelingDocData docData, string physicalView, out string editorCaption);

		// A document for fileName with its view; the host then loads it (ModelingDocData.LoadDocData).
		public ModelingDocView CreateEditorInstance(string fileName, string physicalView, out string editorCaption)
		{
			return CreateDocView(CreateDocData(fileName, null, VSConstants.VSITEMID_NIL), physicalView, out editorCaption);
		}
	}

	[Flags]
	public enum RelatedFileType { FileName = 1 }

	// The primary file's editor also handles the related file (X.btl.diagram beside X.btl) in a project system.
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class ProvideRelatedFileAttribute : Attribute
	{
		public const string CSharpProjectSystemGuid = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}";
		public const string VBProjectSystemGuid = "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}";

		public ProvideRelatedFileAttribute(string primaryFileExtension, string relatedFileExtension)
		{
		}

		public string ProjectSystem { get; set; }
		public RelatedFileType FileOptions { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public sealed class RegisterAsDslToolsEditorAttribute : Attribute
	{
	}
}
