namespace QUARALIO.binarytree_language
{
	using System;
	using System.Runtime.InteropServices;
	using System.ComponentModel.Design;
	using Microsoft.VisualStudio;
	using Microsoft.VisualStudio.Shell;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Shell;
	using QUARALIO.binarytree_language;

	/// <summary>
	/// Abstract class providing explorer window functionality.
	/// </summary>
	internal abstract partial class binarytree_languageExplorerToolWindowBase : ModelExplorerToolWindow
	{
		/// <summary>
		/// Creates a new instance of the explorer window.
		/// </summary>
		/// <param name="serviceProvider">Service provider to host the window.</param>
		protected binarytree_languageExplorerToolWindowBase(IServiceProvider serviceProvider)
			: base(serviceProvider)
		{
		}

		/// <summary>
		/// Return the title for the explorer
		/// </summary>
		public override string WindowTitle
		{
			get
			{
				global::System.Resources.ResourceManager resources = binarytree_languageDomainModel.SingletonResourceManager;
				// The title is read from the domain model's resource manager under the key
				// ModelExplorerTitle, so it can be changed or localized there.
				return resources.GetString("ModelExplorerTitle");
			}
		}

		protected override int BitmapResource
		{
			// The icon's bitmap resource id. BitmapIndex below selects the image within that
			// bitmap, where 0 is the first.
			get { return 104; }
		}

		protected override int BitmapIndex
		{
			get { return 0; }
		}

		/// <summary>
		/// Creates the tree container associated with this tool window.
		/// </summary>
		/// <returns>The created tree container.</returns>
		protected override ModelExplorerTreeContainer CreateTreeContainer()
		{
			return new binarytree_languageExplorer(this);
		}

		protected override void OnSelectionChanged(EventArgs e)
		{
			// Base selection handling runs before the F1 keyword is set.
			base.OnSelectionChanged(e);

			// A help keyword is registered only when a helper instance exists, the primary
			// selection is a model element, a non-empty keyword is found and the help service is
			// available. Otherwise the F1 context is left unchanged.
			if (binarytree_languageHelpKeywordHelper.Instance != null)
			{
				ModelElement selectedElement = this.PrimarySelection as ModelElement;
				if (selectedElement != null)
				{
					string helpKeyword = binarytree_languageHelpKeywordHelper.Instance.GetHelpKeyword(selectedElement);
					if(!string.IsNullOrEmpty(helpKeyword) && this.SelectionHelpService != null)
					{
						// Register the help keyword for the selected object
						this.SelectionHelpService.AddContextAttribute(string.Empty, helpKeyword, global::System.ComponentModel.Design.HelpKeywordType.F1Keyword);
               
					}
				}
			}
		}
	}

	/// <summary>
	/// Provides explorer windows functionality.
	/// </summary>
	[Guid(Constants.binarytree_languageModelExplorerToolWindowId)]
	internal partial class binarytree_languageExplorerToolWindow : binarytree_languageExplorerToolWindowBase
	{
		/// <summary>
		/// Creates a new instance of the explorer window.
		/// </summary>
		/// <param name="serviceProvider">Service provider to host the window.</param>
		public binarytree_languageExplorerToolWindow(IServiceProvider serviceProvider)
			: base(serviceProvider)
		{
		}
		
	}
}
