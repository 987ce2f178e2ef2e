// Stand-in for Visual Studio: not Visual Studio's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace Microsoft.VisualStudio.Modeling.Shell
{
	// The menu commands of a designer, added to the host's menu command service; they act on the current document and selection.
	public abstract class CommandSet
	{
		protected CommandSet(IServiceProvider serviceProvider)
		{
			ServiceProvider = serviceProvider;
		}

		protected IServiceProvider ServiceProvider { get; private set; }
		protected MonitorSelectionService MonitorSelection { get { return (MonitorSelectionService)ServiceProvider.GetService(typeof(MonitorSelectionService)); } }

		protected ICollection CurrentSelection
		{
			get
			{
				ModelingWindowPane window = MonitorSelection.CurrentSelectionContainer;
				return window != null ? window.GetSelectedComponents() : new object[0];
			}
		}

		public void Initialize()
		{
			IMenuCommandService menuCommandService = (IMenuCommandService)ServiceProvider.GetService(typeof(IMenuCommandService));
			foreach (MenuCommand command in GetMenuCommands()) menuCommandService.AddCommand(command);
		}

		protected virtual IList<MenuCommand> GetMenuCommands()
		{
			return new List<MenuCommand> { new DynamicStatusMenuCommand(OnStatusDelete, OnMenuDelete, StandardCommands.Delete) };
		}

		// What Delete deletes: the subjects of the selected shapes (not of a diagram) and the selected elements.
		private List<ModelElement> ElementsToDelete
		{
			get
			{
				return CurrentSelection.Cast<object>().Where(o => !(o is Diagram))
					.Select(o => o is PresentationElement ? ((PresentationElement)o).Subject : o as ModelElement)
					.Where(e => e != null && !e.IsDeleted).Distinct().ToList();
			}
		}

		private void OnStatusDelete(object sender, EventArgs e)
		{
			MenuCommand command = (MenuCommand)sender;
			command.Enabled = command.Visible = ElementsToDelete.Count > 0;
		}

		// Deletes them, with what their delete closure takes along (their links, shapes and connectors), and clears the selection.
		private void OnMenuDelete(object sender, EventArgs e)
		{
			List<ModelElement> elements = ElementsToDelete;
			using (Transaction transaction = elements[0].Store.TransactionManager.BeginTransaction("Delete"))
			{
				foreach (ModelElement element in elements) element.Delete();
				transaction.Commit();
			}
			SingleDiagramDocView view = MonitorSelection.CurrentSelectionContainer as SingleDiagramDocView;
			if (view != null) view.SetSelectedComponents(new object[0]);
		}
	}

	// A command whose status its status handler sets each time the host asks (before it shows or invokes it).
	public class DynamicStatusMenuCommand : MenuCommand
	{
		private readonly EventHandler statusHandler;

		public DynamicStatusMenuCommand(EventHandler statusHandler, EventHandler invokeHandler, CommandID id) : base(invokeHandler, id)
		{
			this.statusHandler = statusHandler;
		}

		public override int OleStatus
		{
			get
			{
				statusHandler(this, EventArgs.Empty);
				return base.OleStatus;
			}
		}
	}

	// A command available while the current document is one of the given editors'.
	public class CommandContextBoundMenuCommand : MenuCommand
	{
		private readonly IServiceProvider serviceProvider;
		private readonly Guid[] contexts;

		public CommandContextBoundMenuCommand(IServiceProvider serviceProvider, EventHandler invokeHandler, CommandID id, Guid[] contexts) : base(invokeHandler, id)
		{
			this.serviceProvider = serviceProvider;
			this.contexts = contexts;
		}

		public override int OleStatus
		{
			get
			{
				ModelingDocData document = ((MonitorSelectionService)serviceProvider.GetService(typeof(MonitorSelectionService))).CurrentDocument;
				Enabled = Visible = document != null && contexts.Contains(document.EditorFactoryId);
				return base.OleStatus;
			}
		}
	}

	public static class CommonModelingCommands
	{
		private static readonly Guid CommandSetId = new Guid("7c5e3a10-2b1f-4d8e-9a64-0f5d2c9b1e01");
		public static readonly CommandID ValidateModel = new CommandID(CommandSetId, 0x0101);
		public static readonly CommandID Validate = new CommandID(CommandSetId, 0x0102);
	}
}
