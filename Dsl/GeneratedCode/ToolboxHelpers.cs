using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Resources;

using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Design;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace QUARALIO.binarytree_language
{
	/// <summary>
	/// Toolbox helper for this language.
	/// </summary>
	public class binarytree_languageToolboxHelper : binarytree_languageToolboxHelperBase
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="serviceProvider">Service provider.</param>
		public binarytree_languageToolboxHelper(IServiceProvider serviceProvider) : base(serviceProvider)
		{
		}
	}

	/// <summary>
	/// Abstract base class for toolbox creation helper classes.
	/// </summary>
	[CLSCompliant(false)]
	public abstract class binarytree_languageToolboxHelperBase
	{
		#region Constructor

		/// <summary>
		/// Creator of toolbox helper.
		/// </summary>
		/// <param name="serviceProvider">Service provider, typically, the package giving provider.</param>
		protected binarytree_languageToolboxHelperBase(IServiceProvider serviceProvider)
		{
			// A missing provider is rejected here so that ServiceProvider is never null later.
			if(serviceProvider == null)
			{
				throw new ArgumentNullException("serviceProvider");
			}
			sp = serviceProvider;
		}
		#endregion

		#region Private fields
		private IServiceProvider sp;
		#endregion

		#region Properties
		/// <summary>
		/// Service provider associated with this helper.
		/// </summary>
		protected IServiceProvider ServiceProvider
		{
			get
			{
				return sp;
			}
		}
		#endregion

		/// <summary>
		/// Gets .NET string (from Managed resources) associated with the default Toolbox tab.
		/// </summary>
		public static string DefaultToolboxTabName
		{
			get
			{
				// The name is looked up in the current UI culture on every read, so it follows the
				// user's language.
				return binarytree_languageDomainModel.SingletonResourceManager.GetString("binarytree_languageToolboxTab", CultureInfo.CurrentUICulture);
			}
		}

		#region Toolbox Filter Strings and default tab items count
	#region Filter Strings
	/// <summary>
	/// Toolbox filter string for toolbox items in this language.
	/// </summary>
	public const string ToolboxFilterString = "binarytree_language.1.0";
	/// <summary>
	/// Toolbox filter string for connector "NodesRelationship" in this language.
	/// </summary>
	public const string NodesRelationshipFilterString = "NodesRelationship.1.0";
	#endregion

		/// <summary>
		/// Toolbox default tab items count.
		/// </summary>
		public static int DefaultToolboxTabToolboxItemsCount
		{
			get
			{
				// This must match the number of items added in CreateToolboxItems, which is four.
				return 4;
			}
		}
		#endregion
		#region CreateToolbox
		/// <summary>
		/// Creates toolbox items for shapes, connectors.
		/// </summary>
		/// <returns>an array of ModelingToolboxItems.</returns>
		public virtual IList<ModelingToolboxItem> CreateToolboxItems()
		{
			List<ModelingToolboxItem> toolboxItemArray = new List<ModelingToolboxItem>();
				// The store exists only for this call and is disposed before the list is returned.
				using(Store store = new Store(ServiceProvider))
				{
					// The core design surface model is loaded with this language's model, so the
					// domain class ids used below can be instantiated in this temporary store.
					store.LoadDomainModels(typeof(Microsoft.VisualStudio.Modeling.Diagrams.CoreDesignSurfaceDomainModel), typeof(binarytree_languageDomainModel));
					//load resources from domain model mresource class.
					ResourceManager resourceManager = binarytree_languageDomainModel.SingletonResourceManager;
					CultureInfo cultureInfo = CultureInfo.CurrentUICulture;

					// Creating elements in the store must happen inside a transaction, even though
					// nothing here is meant to be kept.
					using(Transaction transaction = store.TransactionManager.BeginTransaction("CreateToolboxItems"))
					{
							// The second argument is the item's position on the tab, so the four
							// items run 1 to 4 in the order they are added.
							toolboxItemArray.Add(new ModelingToolboxItem("InternalNodeToolboxItem", 1, resourceManager.GetString("InternalNodeToolboxItem", cultureInfo), (System.Drawing.Bitmap)ImageHelper.GetImage(resourceManager.GetObject("InternalNodeToolboxBitmap", cultureInfo)), "binarytree_languageToolboxTab", resourceManager.GetString("binarytree_languageToolboxTab", cultureInfo), "CreateExampleClassF1Keyword", resourceManager.GetString("InternalNodeToolboxTooltip", cultureInfo), CreateElementToolPrototype(store, InternalNode.DomainClassId),
								new ToolboxItemFilterAttribute[] {
								new ToolboxItemFilterAttribute(ToolboxFilterString, ToolboxItemFilterType.Require)
								}));
							// The connector tool has no element prototype. It is told apart from
							// the shape tools by its extra NodesRelationship filter.
							toolboxItemArray.Add(new ModelingToolboxItem("NodesRelationshipToolboxItem", 2, resourceManager.GetString("NodesRelationshipToolboxItem", cultureInfo), (System.Drawing.Bitmap)ImageHelper.GetImage(resourceManager.GetObject("NodesRelationshipToolboxBitmap", cultureInfo)), "binarytree_languageToolboxTab", resourceManager.GetString("binarytree_languageToolboxTab", cultureInfo), "ConnectExampleRelationF1Keyword", resourceManager.GetString("NodesRelationshipToolboxTooltip", cultureInfo), null,
								new ToolboxItemFilterAttribute[] {
								new ToolboxItemFilterAttribute(ToolboxFilterString, ToolboxItemFilterType.Require), 
								new ToolboxItemFilterAttribute(NodesRelationshipFilterString)
								}));
							toolboxItemArray.Add(new ModelingToolboxItem("RootNodeToolboxItem", 3, resourceManager.GetString("RootNodeToolboxItem", cultureInfo), (System.Drawing.Bitmap)ImageHelper.GetImage(resourceManager.GetObject("RootNodeToolboxBitmap", cultureInfo)), "binarytree_languageToolboxTab", resourceManager.GetString("binarytree_languageToolboxTab", cultureInfo), "RootNode", resourceManager.GetString("RootNodeToolboxTooltip", cultureInfo), CreateElementToolPrototype(store, RootNode.DomainClassId),
								new ToolboxItemFilterAttribute[] {
								new ToolboxItemFilterAttribute(ToolboxFilterString, ToolboxItemFilterType.Require)
								}));
							toolboxItemArray.Add(new ModelingToolboxItem("LeafNodeToolboxItem", 4, resourceManager.GetString("LeafNodeToolboxItem", cultureInfo), (System.Drawing.Bitmap)ImageHelper.GetImage(resourceManager.GetObject("LeafNodeToolboxBitmap", cultureInfo)), "binarytree_languageToolboxTab", resourceManager.GetString("binarytree_languageToolboxTab", cultureInfo), "LeafNode", resourceManager.GetString("LeafNodeToolboxTooltip", cultureInfo), CreateElementToolPrototype(store, LeafNode.DomainClassId),
								new ToolboxItemFilterAttribute[] {
								new ToolboxItemFilterAttribute(ToolboxFilterString, ToolboxItemFilterType.Require)
								}));
						// Rolling back discards the elements made only to build the prototypes.
						// The prototypes were already created above, so the returned items still
						// carry them.
						transaction.Rollback();
					}
				}

			return toolboxItemArray;
		}

		#endregion

		#region Toolbox Helper Methods
		/// <summary>
		/// Creates an ElementGroupPrototype for the specified type.  The tool is hidden.
		/// </summary>
		/// <param name="store">Store where the prototype's element will be created</param>
		/// <param name="domainClassId">the DomainClass ID of the Element to create</param>
		/// <returns>the prototype</returns>
		protected virtual ElementGroupPrototype CreateElementToolPrototype(Store store, Guid domainClassId)
		{
			// The element is created in the caller's store. This method therefore needs the open
			// transaction that CreateToolboxItems provides.
			ModelElement element = store.ElementFactory.CreateElement(domainClassId);
			ElementGroup group = new ElementGroup(store.DefaultPartition);
			group.AddGraph(element, true);
			return group.CreatePrototype();
		}
		#endregion
	}
}
