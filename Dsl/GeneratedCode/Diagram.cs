namespace QUARALIO.binarytree_language
{
	#region binarytree_languageDiagram class

	/// <summary>
	/// binarytree_languageDiagram shows a Tree: a shape for each node and a connector for each link between nodes.
	/// </summary>
	[Microsoft.VisualStudio.Modeling.Design.DisplayNameResource("QUARALIO.binarytree_language.binarytree_languageDiagram.DisplayName", typeof(global::QUARALIO.binarytree_language.binarytree_languageDomainModel), "QUARALIO.binarytree_language.GeneratedCode.DomainModelResx")]
	[Microsoft.VisualStudio.Modeling.Design.DescriptionResource("QUARALIO.binarytree_language.binarytree_languageDiagram.Description", typeof(global::QUARALIO.binarytree_language.binarytree_languageDomainModel), "QUARALIO.binarytree_language.GeneratedCode.DomainModelResx")]
	[System.CLSCompliant(true)]
	[Microsoft.VisualStudio.Modeling.DomainObjectId("3f1d6a52-8c47-4b0e-a6d3-5e9b2c7f0d41")]
	public partial class binarytree_languageDiagram : global::Microsoft.VisualStudio.Modeling.Diagrams.Diagram
	{

		#region Constructor, domain class Id

		/// <summary>
		/// binarytree_languageDiagram domain class id.
		/// </summary>
		public static readonly new global::System.Guid DomainClassId = new global::System.Guid(0x3f1d6a52, 0x8c47, 0x4b0e, 0xa6, 0xd3, 0x5e, 0x9b, 0x2c, 0x7f, 0x0d, 0x41);

		/// <summary>
		/// binarytree_languageDiagram Constructor
		/// </summary>
		/// <param name="store">Store where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public binarytree_languageDiagram(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this((store == null ? null : store.DefaultPartition), propertyAssignments)
		{
		}

		/// <summary>
		/// binarytree_languageDiagram Constructor
		/// </summary>
		/// <param name="partition">Partition where the element is to be created.</param>
		/// <param name="propertyAssignments">List of domain property id/value pairs to set once the element is created.</param>
		public binarytree_languageDiagram(global::Microsoft.VisualStudio.Modeling.Partition partition, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		#endregion

		#region Shape and connector fixup

		/// <summary>
		/// Gives the node its shape on this diagram (RootNode: RootShape, InternalNode: InternalShape, LeafNode: LeafShape),
		/// and its links their connectors, unless they have them already.
		/// </summary>
		/// <param name="node">A node of the diagram's Tree.</param>
		internal void FixUpNode(global::QUARALIO.binarytree_language.Node node)
		{
			// Nodes that already have a shape here are skipped, so fixup may run several times for
			// the same node without duplicating shapes.
			if (this.FindShape(node) == null)
			{
				global::Microsoft.VisualStudio.Modeling.Diagrams.NodeShape shape;
				// Any node that is neither a RootNode nor an InternalNode, LeafNode included, gets
				// a LeafShape.
				if (node is global::QUARALIO.binarytree_language.RootNode)
				{
					shape = new global::QUARALIO.binarytree_language.RootShape(this.Partition);
				}
				else if (node is global::QUARALIO.binarytree_language.InternalNode)
				{
					shape = new global::QUARALIO.binarytree_language.InternalShape(this.Partition);
				}
				else
				{
					shape = new global::QUARALIO.binarytree_language.LeafShape(this.Partition);
				}
				this.AddNodeShape(shape, node);
			}
			// Links in both directions are retried here, because a link whose other end had no
			// shape yet got no connector when it was added.
			foreach (global::QUARALIO.binarytree_language.NodeReferencesTargets link in global::QUARALIO.binarytree_language.NodeReferencesTargets.GetLinksToTargets(node))
			{
				this.FixUpLink(link);
			}
			// A node has at most one incoming link, so a single lookup covers that direction.
			global::QUARALIO.binarytree_language.NodeReferencesTargets linkToSource = global::QUARALIO.binarytree_language.NodeReferencesTargets.GetLinkToSource(node);
			if (linkToSource != null)
			{
				this.FixUpLink(linkToSource);
			}
		}

		/// <summary>
		/// Gives the link its NodesConnector from its source's shape to its target's, once both nodes have shapes on this diagram.
		/// </summary>
		/// <param name="link">A link between two nodes of the diagram's Tree.</param>
		internal void FixUpLink(global::QUARALIO.binarytree_language.NodeReferencesTargets link)
		{
			global::Microsoft.VisualStudio.Modeling.Diagrams.NodeShape fromShape = this.FindShape(link.Source) as global::Microsoft.VisualStudio.Modeling.Diagrams.NodeShape;
			global::Microsoft.VisualStudio.Modeling.Diagrams.NodeShape toShape = this.FindShape(link.Target) as global::Microsoft.VisualStudio.Modeling.Diagrams.NodeShape;
			// No connector until both ends are shown; the FindShape(link) test keeps a link from
			// getting a second connector on this diagram.
			if (fromShape != null && toShape != null && this.FindShape(link) == null)
			{
				this.AddLinkShape(new global::QUARALIO.binarytree_language.NodesConnector(this.Partition), link, fromShape, toShape);
			}
		}

		/// <summary>
		/// The diagrams that show the given tree.
		/// </summary>
		internal static global::System.Collections.Generic.IEnumerable<binarytree_languageDiagram> GetDiagrams(global::Microsoft.VisualStudio.Modeling.ModelElement tree)
		{
			// A Tree may be shown on several diagrams; presentations of other types are skipped.
			foreach (global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement presentation in global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationViewsSubject.GetPresentation(tree))
			{
				binarytree_languageDiagram diagram = presentation as binarytree_languageDiagram;
				if (diagram != null)
				{
					yield return diagram;
				}
			}
		}

		#endregion

		#region Connect tool

		/// <summary>
		/// Connect action of the NodesRelationship tool.
		/// </summary>
		private global::QUARALIO.binarytree_language.NodesRelationshipConnectAction nodesRelationshipConnectAction;

		/// <summary>
		/// When the mouse enters a view of this diagram, the view gets the connect action of the connector tool selected
		/// in the toolbox, or no mouse action when no connector tool is selected.
		/// </summary>
		public override void OnViewMouseEnter(global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramPointEventArgs pointArgs)
		{
			if (pointArgs == null) throw new global::System.ArgumentNullException("pointArgs");

			base.OnViewMouseEnter(pointArgs);
			global::Microsoft.VisualStudio.Modeling.Diagrams.MouseAction action = null;
			// The connect action is used only while the selected toolbox item carries the
			// NodesRelationship filter string.
			if (SelectedToolboxItemSupportsFilterString(pointArgs.DiagramClientView.DiagramView, global::QUARALIO.binarytree_language.binarytree_languageToolboxHelperBase.NodesRelationshipFilterString))
			{
				// Created once per diagram and reused on later mouse entries.
				if (this.nodesRelationshipConnectAction == null)
				{
					this.nodesRelationshipConnectAction = new global::QUARALIO.binarytree_language.NodesRelationshipConnectAction(this);
				}
				action = this.nodesRelationshipConnectAction;
			}
			// Assigned only on change so an action the view is already running is not reset; a
			// null action clears the connect tool when another tool is chosen.
			if (pointArgs.DiagramClientView.ActiveMouseAction != action)
			{
				pointArgs.DiagramClientView.ActiveMouseAction = action;
			}
		}

		/// <summary>
		/// Whether the toolbox item selected for the view carries the given filter string.
		/// </summary>
		private static bool SelectedToolboxItemSupportsFilterString(global::Microsoft.VisualStudio.Modeling.Diagrams.DiagramView view, string filterString)
		{
			// A missing view, tool or filter list means no matching tool is selected.
			if (view == null || view.SelectedToolboxItem == null || view.SelectedToolboxItem.Filter == null)
			{
				return false;
			}
			foreach (object filter in view.SelectedToolboxItem.Filter)
			{
				global::System.ComponentModel.ToolboxItemFilterAttribute filterAttribute = filter as global::System.ComponentModel.ToolboxItemFilterAttribute;
				// Entries that are not ToolboxItemFilterAttribute are ignored; the filter string
				// must match exactly.
				if (filterAttribute != null && filterAttribute.FilterString == filterString)
				{
					return true;
				}
			}
			return false;
		}

		#endregion
	}

	#endregion

	#region Diagram rules

	/// <summary>
	/// Shows what is added to a Tree on the Tree's diagrams: a node gets its shape, a link between nodes its connector,
	/// and a diagram that is given its Tree gets the shapes and connectors it lacks.
	/// </summary>
	[global::Microsoft.VisualStudio.Modeling.RuleOn(typeof(global::QUARALIO.binarytree_language.TreeHasElements), FireTime = global::Microsoft.VisualStudio.Modeling.TimeToFire.TopLevelCommit)]
	[global::Microsoft.VisualStudio.Modeling.RuleOn(typeof(global::QUARALIO.binarytree_language.NodeReferencesTargets), FireTime = global::Microsoft.VisualStudio.Modeling.TimeToFire.TopLevelCommit)]
	[global::Microsoft.VisualStudio.Modeling.RuleOn(typeof(global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationViewsSubject), FireTime = global::Microsoft.VisualStudio.Modeling.TimeToFire.TopLevelCommit)]
	internal sealed partial class FixUpDiagram : global::Microsoft.VisualStudio.Modeling.AddRule
	{
		/// <summary>
		/// The rule fires at top-level commit, so shapes are added once per outer transaction,
		/// after all model changes are in place.
		/// </summary>
		public override void ElementAdded(global::Microsoft.VisualStudio.Modeling.ElementAddedEventArgs e)
		{
			if (e == null) throw new global::System.ArgumentNullException("e");
			// An element added and deleted again in the same transaction gets no shape.
			if (e.ModelElement.IsDeleted)
			{
				return;
			}

			global::QUARALIO.binarytree_language.TreeHasElements treeHasElements = e.ModelElement as global::QUARALIO.binarytree_language.TreeHasElements;
			if (treeHasElements != null)
			{
				foreach (binarytree_languageDiagram diagram in binarytree_languageDiagram.GetDiagrams(treeHasElements.Tree))
				{
					diagram.FixUpNode(treeHasElements.Element);
				}
				return;
			}

			global::QUARALIO.binarytree_language.NodeReferencesTargets nodeReferencesTargets = e.ModelElement as global::QUARALIO.binarytree_language.NodeReferencesTargets;
			if (nodeReferencesTargets != null)
			{
				// The link's diagrams are found through its source's Tree; a source in no Tree
				// leaves the link without a connector.
				global::QUARALIO.binarytree_language.Tree tree = nodeReferencesTargets.Source.Tree;
				if (tree != null)
				{
					foreach (binarytree_languageDiagram diagram in binarytree_languageDiagram.GetDiagrams(tree))
					{
						diagram.FixUpLink(nodeReferencesTargets);
					}
				}
				return;
			}

			// A direct cast: the rule is registered for only three types and the first two have
			// returned above.
			global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationViewsSubject presentationViewsSubject = (global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationViewsSubject)e.ModelElement;
			binarytree_languageDiagram shownOn = presentationViewsSubject.Presentation as binarytree_languageDiagram;
			global::QUARALIO.binarytree_language.Tree shownTree = presentationViewsSubject.Subject as global::QUARALIO.binarytree_language.Tree;
			// Only a diagram that starts showing a Tree is filled; other presentation links are
			// ignored.
			if (shownOn != null && shownTree != null)
			{
				// Each FixUpNode also retries the node's links, so a link whose other end comes
				// later in this loop gets its connector when that end is reached.
				foreach (global::QUARALIO.binarytree_language.Node node in shownTree.Elements)
				{
					shownOn.FixUpNode(node);
				}
			}
		}
	}

	/// <summary>
	/// A NodesConnector follows its link when the link's source or target changes.
	/// </summary>
	[global::Microsoft.VisualStudio.Modeling.RuleOn(typeof(global::QUARALIO.binarytree_language.NodeReferencesTargets), FireTime = global::Microsoft.VisualStudio.Modeling.TimeToFire.TopLevelCommit)]
	internal sealed partial class ConnectorRolePlayerChanged : global::Microsoft.VisualStudio.Modeling.RolePlayerChangeRule
	{
		public override void RolePlayerChanged(global::Microsoft.VisualStudio.Modeling.RolePlayerChangedEventArgs e)
		{
			if (e == null) throw new global::System.ArgumentNullException("e");
			// Only NodeReferencesTargets links that still exist are followed.
			global::QUARALIO.binarytree_language.NodeReferencesTargets link = e.ElementLink as global::QUARALIO.binarytree_language.NodeReferencesTargets;
			if (link == null || link.IsDeleted)
			{
				return;
			}

			// The presentations are copied into a list because deleting a connector inside the
			// loop changes the collection being read.
			foreach (global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement presentation in new global::System.Collections.Generic.List<global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationElement>(global::Microsoft.VisualStudio.Modeling.Diagrams.PresentationViewsSubject.GetPresentation(link)))
			{
				global::QUARALIO.binarytree_language.NodesConnector connector = presentation as global::QUARALIO.binarytree_language.NodesConnector;
				// Connectors that are not on a diagram are left alone.
				if (connector == null || connector.Diagram == null)
				{
					continue;
				}
				global::Microsoft.VisualStudio.Modeling.Diagrams.NodeShape fromShape = connector.Diagram.FindShape(link.Source) as global::Microsoft.VisualStudio.Modeling.Diagrams.NodeShape;
				global::Microsoft.VisualStudio.Modeling.Diagrams.NodeShape toShape = connector.Diagram.FindShape(link.Target) as global::Microsoft.VisualStudio.Modeling.Diagrams.NodeShape;
				// When either end has no shape on the connector's diagram, the connector is
				// removed rather than left pointing at the old shape.
				if (fromShape == null || toShape == null)
				{
					// A link to a node this diagram does not show is not shown either.
					connector.Delete();
				}
				else
				{
					// Both ends are set, since either the source or the target may be the role
					// player that changed.
					connector.FromShape = fromShape;
					connector.ToShape = toShape;
				}
			}
		}
	}

	#endregion
}
