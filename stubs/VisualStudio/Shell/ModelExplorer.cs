// Stand-in for Visual Studio: not Visual Studio's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms;

namespace Microsoft.VisualStudio.Modeling.Shell
{
	// The model explorer: a tool window whose tree shows the current document's model; its selection is the selected node's element.
	public abstract class ModelExplorerToolWindow : ModelingWindowPane
	{
		protected ModelExplorerToolWindow(IServiceProvider serviceProvider) : base(serviceProvider) { }

		public abstract string WindowTitle { get; }
		protected abstract int BitmapResource { get; }
		protected abstract int BitmapIndex { get; }
		public ModelExplorerTreeContainer TreeContainer { get; private set; }
		public bool Visible { get; private set; }

		protected abstract ModelExplorerTreeContainer CreateTreeContainer();

		public void Show()
		{
			if (TreeContainer == null)
			{
				TreeContainer = CreateTreeContainer();
				TreeContainer.ObjectModelBrowser.AfterSelect += delegate { OnSelectionChanged(EventArgs.Empty); };
			}
			ModelingDocData document = ((MonitorSelectionService)GetService(typeof(MonitorSelectionService))).CurrentDocument;
			TreeContainer.Fill(document != null ? document.Store : null);
			Visible = true;
		}

		public override ICollection GetSelectedComponents()
		{
			TreeNode node = TreeContainer != null ? TreeContainer.ObjectModelBrowser.SelectedNode : null;
			return node != null && node.Tag != null ? new[] { node.Tag } : new object[0];
		}
	}

	// The tree of the model explorer: the root elements, and under each element what it embeds, grouped by role.
	public abstract class ModelExplorerTreeContainer : UserControl
	{
		protected ModelExplorerTreeContainer(IServiceProvider serviceProvider)
		{
			ObjectModelBrowser = new TreeView();
			Controls.Add(ObjectModelBrowser);
		}

		public TreeView ObjectModelBrowser { get; private set; }

		protected abstract CommandID ContextMenuCommandId { get; }
		protected abstract Guid RootElementDomainClassId { get; }
		protected abstract IElementVisitor CreateElementVisitor();
		protected abstract IList FindRootElements(Store store);

		internal void Fill(Store store)
		{
			ObjectModelBrowser.Nodes.Clear();
			if (store == null) return;
			new DepthFirstElementWalker(CreateElementVisitor(), new EmbeddingVisitorFilter()).DoTraverse(FindRootElements(store).Cast<ModelElement>().ToList());
		}
	}

	// Adds a node for each element it visits: under the node of the element that embeds it, in a group named by the embedding role.
	public class ExplorerElementVisitor : IElementVisitor
	{
		private readonly ModelExplorerTreeContainer container;
		private readonly Dictionary<ModelElement, TreeNode> nodes = new Dictionary<ModelElement, TreeNode>();

		public ExplorerElementVisitor(ModelExplorerTreeContainer container)
		{
			this.container = container;
		}

		public void StartTraverse(ElementWalker walker) { nodes.Clear(); }
		public void EndTraverse(ElementWalker walker) { }

		public bool Visit(ElementWalker walker, ModelElement element)
		{
			if (element is ElementLink) return true;
			TreeNode node = new TreeNode(DomainClassInfo.HasNameProperty(element) ? DomainClassInfo.GetName(element) : element.GetDomainClass().DisplayName) { Tag = element };
			nodes.Add(element, node);
			DomainRoleInfo embedded = element.GetDomainClass().AllDomainRolesPlayed.FirstOrDefault(r => r.IsEmbedded && r.GetElementLinks(element).Count > 0);
			TreeNode parent;
			if (embedded != null && nodes.TryGetValue(embedded.OppositeDomainRole.GetRolePlayer(embedded.GetElementLinks(element)[0]), out parent))
			{
				string group = embedded.OppositeDomainRole.PropertyName;
				(parent.Nodes[group] ?? parent.Nodes.Add(group, group)).Nodes.Add(node);
			}
			else
			{
				container.ObjectModelBrowser.Nodes.Add(node);
			}
			return true;
		}
	}
}
