using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Shell;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace QUARALIO.binarytree_language
{
	/// <summary>
	/// Base class for DocView implementations handling display of the graphical view.
	/// </summary>
	abstract internal partial class binarytree_languageDocViewBase : SingleDiagramDocView
	{
		/// <summary>
		/// Create a new DocView instance initializing it with the given DocData and service provider.
		/// </summary>
		/// <param name="docData">ModelingDocData assoziated with this DocView.</param>
		/// <param name="serviceProvider">VS service provider.</param>
		protected binarytree_languageDocViewBase(ModelingDocData docData, IServiceProvider serviceProvider)
				: base(docData, serviceProvider)
		{
		}

		#region DocView overrides
		/// <summary>
		/// Invoked to load display graphical view after model has been initialized.
		/// </summary>
		protected override bool LoadView()
		{
			// The base result is ignored. Whether the view loads depends only on the root element
			// and diagram checks below.
			base.LoadView();
			Debug.Assert(DocData.RootElement != null);
			// Debug.Assert is compiled out of release builds, so this check is what actually stops
			// loading when there is no root element.
			if (DocData.RootElement == null)
				return false;
		
			// This searches the whole store. Only the first diagram found is shown, and having
			// more than one is reported only in debug builds.
			ReadOnlyCollection<binarytree_languageDiagram> diagrams = DocData.Store.ElementDirectory.FindElements<binarytree_languageDiagram>();
			if (diagrams.Count > 0)
			{
				Debug.Assert(diagrams.Count == 1, "Found more than one diagram, using the first one found.");
				Diagram = diagrams[0];
			}
			else
			{
				// With no diagram in the store, the view reports a failed load rather than showing
				// an empty view.
				return false;
			}
		
			return true;
		}
		#endregion

		#region ModelingDocView overrides
		/// <summary>
		/// The name of the toolbox tab that should be activated by default?
		/// </summary>
		protected override string DefaultToolboxTabName
		{
			get
			{
				return binarytree_languageToolboxHelper.DefaultToolboxTabName;
			}
		}

		/// <summary>
		/// The number of items in the toolbox tab that should be activated by default?
		/// (Use 0 if any number of items are OK.)
		/// </summary>
		protected override int DefaultToolboxTabToolboxItemsCount
		{
			get
			{
				return binarytree_languageToolboxHelper.DefaultToolboxTabToolboxItemsCount;
			}
		}
		/// <summary>
		/// Specifies the CommandID for the context menu to be used in this DocView.
		/// </summary>
		protected override CommandID ContextMenuId
		{
			get { return Constants.binarytree_languageDiagramMenu; }
		}

		/// <summary>
		/// ModelingDocView - Update the help service in response to selection changes
		/// </summary>
		/// <param name="e">Event Args</param>
		protected override void OnSelectionChanged(EventArgs e)
		{
			base.OnSelectionChanged(e);
			// When no helper instance exists, selection changes register no help context at all.
			if (binarytree_languageHelpKeywordHelper.Instance != null)
			{
				// We get the help keyword through the help keyword helper instance
				// and register attributes based on the result. Since there
				// may be different help keywords associated with the model element
				// and the presentation element
				ModelElement element = this.PrimarySelection as ModelElement;
				if (element != null)
				{
					// This keyword belongs to the selected element itself, which may be a shape.
					// The variable is then reassigned to the shape's underlying model element.
					string modelHelpKeyword = binarytree_languageHelpKeywordHelper.Instance.GetHelpKeyword(element);
					PresentationElement pel = this.PrimarySelection as PresentationElement;
					if (pel != null)
					{
						element = pel.ModelElement;
						if (element != null)
						{
							string presentationHelpKeyword = binarytree_languageHelpKeywordHelper.Instance.GetHelpKeyword(element);
							// The keyword of the selection itself takes precedence. The underlying
							// element's keyword becomes the F1 keyword only when the selection has
							// none.
							if (string.IsNullOrEmpty(modelHelpKeyword))
							{
								// Only the presentation element has the context, let the model element use this context
								modelHelpKeyword = presentationHelpKeyword;
							}
							else if (!string.IsNullOrEmpty(presentationHelpKeyword) && this.SelectionHelpService != null)
							{
								// Both the model element and presentation element contribute context. Register the
								// view element context as a general keyword.
								this.SelectionHelpService.AddContextAttribute(string.Empty, presentationHelpKeyword, HelpKeywordType.GeneralKeyword);
							}
						}
					}

					// If the context is specified, register the keyword attribute with an F1Keyword type. Do not clear the context
					// if the context is not specified.
					if (!string.IsNullOrEmpty(modelHelpKeyword) && this.SelectionHelpService != null)
					{
						// Context attributes are only added here, never cleared, so an empty
						// keyword leaves the previously registered context in place.
						this.SelectionHelpService.AddContextAttribute(string.Empty, modelHelpKeyword, HelpKeywordType.F1Keyword);
					}
				}
			}
		}
		#endregion
	}

	/// <summary>
	/// Class responsible for initializing a document view displaying a model.
	/// </summary>
	internal class binarytree_languageDocView : binarytree_languageDocViewBase
	{
		/// <summary>
		/// Create a new DocView instance initializing it with the given DocData and service provider.
		/// The main purpose of this class is to have a simple DocView class for the class-based
		/// editor factory being used.
		/// </summary>
		/// <param name="docData">ModelingDocData assoziated with this DocView.</param>
		/// <param name="serviceProvider">VS service provider.</param>
		public binarytree_languageDocView(ModelingDocData docData, IServiceProvider serviceProvider)
			: base(docData, serviceProvider)
		{
		}
	}
}
