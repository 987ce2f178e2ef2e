namespace QUARALIO.binarytree_language
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.Design;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	using Microsoft.VisualStudio.Modeling.Shell;
	using Microsoft.VisualStudio.Modeling.Validation;
	using Microsoft.VisualStudio.Shell;
	using QUARALIO.binarytree_language;

	/// <summary>
	/// Provides command set functionality.
	/// </summary>
	internal abstract partial class binarytree_languageCommandSetBase : CommandSet
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="binarytree_languageCommandSetBase"/> class.
		/// </summary>
		/// <param name="serviceProvider">The service provider.</param>
		protected binarytree_languageCommandSetBase(IServiceProvider serviceProvider)
			: base(serviceProvider)
		{
		}

		/// <summary>
		/// Creates a list of command to install into this command set.
		/// </summary>
		/// <returns>A list of added commands.</returns>
		protected override IList<MenuCommand> GetMenuCommands()
		{
			// Start from the base list so the commands the base command set supplies stay
			// registered. The three commands below are appended to it.
			IList<MenuCommand> menuCommandList = base.GetMenuCommands();

			// This command is bound to the editor factory's GUID as its context, so it applies
			// only while a document opened by this editor is active.
			menuCommandList.Add(new CommandContextBoundMenuCommand(
				ServiceProvider,
				new EventHandler(this.OnMenuViewModelExplorer),
				Constants.Viewbinarytree_languageExplorerCommand,                 
				new Guid[] { typeof(binarytree_languageEditorFactory).GUID } ));

			menuCommandList.Add(new DynamicStatusMenuCommand(
				new EventHandler(this.OnStatusValidateModel),
				new EventHandler(this.OnMenuValidateModel),
				CommonModelingCommands.ValidateModel ));

			menuCommandList.Add(new DynamicStatusMenuCommand(
				new EventHandler(this.OnStatusValidate),
				new EventHandler(this.OnMenuValidate),
				CommonModelingCommands.Validate ));

			return menuCommandList;
		}

		/// <summary>
		/// Handles the show explorer command invoked from the menu.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The event args.</param>
		internal virtual void OnMenuViewModelExplorer(object sender, EventArgs e)
		{
			binarytree_languageExplorerToolWindow window = binarytree_languageExplorerToolWindow;
			if (window != null)
			{
				window.Show();
			}
		}

		/// <summary>
		/// Update validate command status.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The event args.</param>
		internal virtual void OnStatusValidateModel(object sender, EventArgs e)
		{
			MenuCommand status = sender as MenuCommand;
			// Validate Model is always shown and enabled. The handler itself checks for an open
			// document and a store.
			status.Enabled = status.Visible = true;
		}

		/// <summary>
		/// Validate the model file.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The event args.</param>
		internal virtual void OnMenuValidateModel(object sender, EventArgs e)
		{
			// Nothing is validated when the active document is not this DSL's doc data or when it
			// has no store.
			if (Currentbinarytree_languageDocData != null && Currentbinarytree_languageDocData.Store != null)
			{
				Currentbinarytree_languageDocData.ValidationController.Validate(Currentbinarytree_languageDocData.Store, ValidationCategories.Menu);
			}
		}

		/// <summary>
		/// Update validate command status.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The event args.</param>
		internal virtual void OnStatusValidate(object sender, EventArgs e)
		{
			MenuCommand status = sender as MenuCommand;
			// The command starts hidden and disabled. It is shown only if at least one selected
			// item yields a validation target.
			status.Visible = status.Enabled = false;

			foreach (object selectedObject in CurrentSelection)
			{
				ModelElement validationTarget = GetValidationTarget(selectedObject);
				if (validationTarget != null)
				{
					status.Enabled = status.Visible = true;
					// One target is enough to enable the command, so the scan stops at the first
					// one.
					break;
				}
			}
		}

		/// <summary>
		/// Validate all selected items.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The event args.</param>
		internal virtual void OnMenuValidate(object sender, EventArgs e)
		{
			if (Currentbinarytree_languageDocData != null && Currentbinarytree_languageDocData.Store != null)
			{
				List<ModelElement> validationList = new List<ModelElement>();
				// The walker follows embedding relationships, so each selected element is
				// validated together with the elements it embeds.
				DepthFirstElementWalker walker = new DepthFirstElementWalker(new ValidateCommandVisitor(validationList), new EmbeddingVisitorFilter(), true);

				foreach (object selectedObject in CurrentSelection)
				{
					ModelElement validationTarget = GetValidationTarget(selectedObject);
					// A selected element already collected by an earlier walk is not walked again.
					if (validationTarget != null && !validationList.Contains(validationTarget))
					{
						walker.DoTraverse(validationTarget);
					}
				}
				// Validation runs once over the combined list, under the Menu category.
				Currentbinarytree_languageDocData.ValidationController.Validate(validationList, ValidationCategories.Menu);
			}
		}

		/// <summary>
		/// Find a validation target from a selected object.
		/// </summary>
		/// <returns>A valid validation target, if available, null otherwise.</returns>
		private static ModelElement GetValidationTarget(object selectedObject)
		{
			// The selected item can be a ModelElement or a PresentationElement.
			ModelElement validationTarget = null;

			// Is this a diagram shape?
			PresentationElement validationElement = selectedObject as PresentationElement;
			// A shape with no subject yields null and is not validated. An object that is neither
			// a shape nor a model element also yields null.
			if (validationElement != null)
			{
				// Validate on the diagram subject.
				if (validationElement.Subject != null)
				{
					validationTarget = validationElement.Subject;
				}
			}
			else
			{
				// Validate a model element.
				validationTarget = selectedObject as ModelElement;
			}

			return validationTarget;
		}

		/// <summary>
		/// Collects every visited element into the validation list.
		/// </summary>
		private sealed class ValidateCommandVisitor : IElementVisitor
		{
			private IList<ModelElement> validationList;
			public ValidateCommandVisitor(IList<ModelElement> elementList)
			{
				validationList = elementList;
			}

			public void StartTraverse(ElementWalker walker)
			{
			}

			public void EndTraverse(ElementWalker walker)
			{
			}

			public bool Visit(ElementWalker walker, ModelElement element)
			{
				validationList.Add(element);
				// Returning true keeps the walk going into embedded children, so the whole subtree
				// is collected.
				return true;
			}
		}

		/// <summary>
		/// Gets the active document data.
		/// </summary>
		protected binarytree_languageDocData Currentbinarytree_languageDocData
		{
			get
			{
				// This is null when the active document belongs to another editor.
				return MonitorSelection.CurrentDocument as binarytree_languageDocData;
			}
		}

		/// <summary>
		/// Gets the active document view.
		/// </summary>
		protected binarytree_languageDocView Currentbinarytree_languageDocView
		{
			get
			{
				return MonitorSelection.CurrentDocumentView as binarytree_languageDocView;
			}
		}
		protected binarytree_languageExplorerToolWindow binarytree_languageExplorerToolWindow
		{
			get
			{
				binarytree_languageExplorerToolWindow explorerWindow = null;
				// The window is null when the service provider exposes no modeling package, so
				// callers must check for null.
				ModelingPackage package = ServiceProvider.GetService(typeof(Package)) as ModelingPackage;
				if (package != null)
				{
					// Passing true asks the package to create the tool window if it does not exist
					// yet.
					explorerWindow = package.GetToolWindow(typeof(binarytree_languageExplorerToolWindow), true) as binarytree_languageExplorerToolWindow;
				}
				return explorerWindow;
			}
		}

		/// <summary>
		/// Returns the component associated with the selected node in the
		/// unified model explorer.
		/// </summary>
		/// <returns>
		/// If there is a selected node in the model explorer, this returns the
		/// component associated with the node.  If there is no selection, or 
		/// if the selected node does not have an associated component, this
		/// returns null.
		/// </returns>
		protected object ExplorerSelection
		{
			get
			{
				object explorerSelection = null;

				// Get the ITree implementation, which is the selected component model tool window
				binarytree_languageExplorerToolWindow explorerToolWindow = binarytree_languageExplorerToolWindow;
				if (explorerToolWindow != null)
				{
					// Only the first selected component is returned, even when several are
					// selected.
					foreach (object selectedComponent in explorerToolWindow.GetSelectedComponents())
					{
						explorerSelection = selectedComponent;
						break;
					}
				}

				return explorerSelection;
			}
		}
	}

	/// <summary>
	/// Provides command set functionality.
	/// </summary>
	internal partial class binarytree_languageCommandSet : binarytree_languageCommandSetBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="binarytree_languageCommandSet"/> class.
		/// </summary>
		/// <param name="serviceProvider">The service provider.</param>
		public binarytree_languageCommandSet(IServiceProvider serviceProvider)
			: base(serviceProvider)
		{
		}
	}
}
