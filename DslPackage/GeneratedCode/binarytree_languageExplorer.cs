namespace QUARALIO.binarytree_language
{
	using System;
	using System.ComponentModel.Design;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Shell;
	using QUARALIO.binarytree_language;

	/// <summary>
	/// The abstract base class of the treecontainer for the explorer window.
	/// </summary>
	internal abstract partial class binarytree_languageExplorerBase : ModelExplorerTreeContainer
	{
		/// <summary>
		/// Constructor for the tree container.
		/// </summary>
		/// <param name="serviceProvider">A service provider for this container.</param>
		protected binarytree_languageExplorerBase(IServiceProvider serviceProvider) 
			: base(serviceProvider)
		{
		}

		/// <summary>
		/// Factory method for creating the element visitor for the tree container.
		/// </summary>
		/// <returns>The created element visitor.</returns>
		protected override Microsoft.VisualStudio.Modeling.IElementVisitor CreateElementVisitor()
		{
			// The shell's explorer visitor walks the model to build the tree nodes for this
			// container.
			return new Microsoft.VisualStudio.Modeling.Shell.ExplorerElementVisitor(this);
		}

		/// <summary>
		/// The context menu command bound to this tree container.
		/// </summary>
		protected override CommandID ContextMenuCommandId
		{
			get
			{
				// Right-clicking in the explorer shows the explorer menu (0x10001 in the package
				// command set), not the diagram menu (0x10000).
				return Constants.binarytree_languageExplorerMenu;
			}
		}

		/// <summary>
		/// The domain class Guid of the elements this tree container may be the root for.
		/// </summary>
		protected override Guid RootElementDomainClassId
		{
			get
			{
				// Only Tree elements can be roots of the explorer tree.
				return Tree.DomainClassId;
			}
		}

		/// <summary>
		/// This method returns a list of all elements in the store 
		/// which are of the same type as indicated by RootElementDomainClassId
		/// </summary>
		/// <param name="store">The current store.</param>
		/// <returns>A list of root elements.</returns>
		protected override System.Collections.IList FindRootElements(Store store)
		{
			// Every Tree element in the store becomes a root. A store with no Tree elements yields
			// no roots.
			return store.ElementDirectory.FindElements(RootElementDomainClassId);
		}
	}

	/// <summary>
	/// The partial explorercontainer for the explorer window.
	/// </summary>
	internal partial class binarytree_languageExplorer : binarytree_languageExplorerBase
	{
		/// <summary>
		/// Constructor for the tree container.
		/// </summary>
		/// <param name="serviceProvider">A service provider for this container.</param>
		public binarytree_languageExplorer(IServiceProvider serviceProvider)
			: base(serviceProvider)
		{
		}

	}
}
