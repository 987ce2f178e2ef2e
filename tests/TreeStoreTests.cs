/*
 * Builds trees in a store directly and checks how nodes, the tree's Elements and the
 * Source/Targets links between nodes behave when they are added, moved and deleted. NewStore and
 * AddNode also serve SerializationTests. Each test makes all its changes inside one transaction
 * and commits it at the end.
 */
using System.Linq;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using QUARALIO.binarytree_language;
using Xunit;

namespace Tests
{
	using Tree = QUARALIO.binarytree_language.Tree;

	public class TreeStoreTests
	{
		internal static Store NewStore()
		{
			// The design-surface domain model is loaded beside the language's own, for the diagram
			// and shape classes that SerializationTests uses.
			return new Store(typeof(CoreDesignSurfaceDomainModel), typeof(binarytree_languageDomainModel));
		}

		internal static T AddNode<T>(Tree tree, string name, int value) where T : Node
		{
			// Looking up the domain class from T lets one method create any kind of node. Creating
			// elements needs an open transaction, which every caller holds.
			T node = (T)tree.Store.ElementFactory.CreateElement(tree.Store.DomainDataDirectory.GetDomainClass(typeof(T)));
			node.Name = name;
			node.Value = value;
			tree.Elements.Add(node);
			return node;
		}

		[Fact]
		public void BuildsLinksAndDeletesATree()
		{
			Store store = NewStore();
			using (Transaction t = store.TransactionManager.BeginTransaction("build"))
			{
				Tree tree = new Tree(store);
				RootNode root = AddNode<RootNode>(tree, "r", 5);
				InternalNode inner = AddNode<InternalNode>(tree, "i", 10);
				LeafNode leaf = AddNode<LeafNode>(tree, "l", -8);
				root.Targets.Add(inner);
				inner.Targets.Add(leaf);
				// Elements keeps the order in which the nodes were added.
				Assert.Equal(new Node[] { root, inner, leaf }, tree.Elements.ToArray());
				Assert.Same(root, inner.Source);
				Assert.Same(inner, leaf.Source);
				Assert.Same(tree, leaf.Tree);
				Assert.Equal(-8, leaf.Value);

				// Deleting the middle node removes both of its links, but the leaf stays in the
				// tree.
				inner.Delete();
				Assert.Empty(root.Targets);
				Assert.Null(leaf.Source);
				Assert.Equal(new Node[] { root, leaf }, tree.Elements.ToArray());

				tree.Delete();
				Assert.True(root.IsDeleted && leaf.IsDeleted);
				Assert.Empty(store.ElementDirectory.FindElements<Node>());
				t.Commit();
			}
		}

		[Fact]
		public void SettingSourceMovesANodeUnderAnotherParent()
		{
			Store store = NewStore();
			using (Transaction t = store.TransactionManager.BeginTransaction("move"))
			{
				Tree tree = new Tree(store);
				RootNode root = AddNode<RootNode>(tree, "r", 1);
				InternalNode a = AddNode<InternalNode>(tree, "a", 2);
				InternalNode b = AddNode<InternalNode>(tree, "b", 3);
				LeafNode leaf = AddNode<LeafNode>(tree, "l", 4);
				root.Targets.Add(a);
				a.Targets.Add(leaf);

				// A node has one source: setting it to b replaces the link from a and leaves
				// exactly one link to the leaf.
				leaf.Source = b;
				Assert.Empty(a.Targets);
				Assert.Equal(new Node[] { leaf }, b.Targets.ToArray());
				Assert.Single(NodeReferencesTargets.GetLinksToTargets(b));
				Assert.Single(store.ElementDirectory.FindElements<NodeReferencesTargets>(), l => l.Target == leaf);

				// Clearing the source removes the link but keeps the node.
				leaf.Source = null;
				Assert.Empty(b.Targets);
				Assert.False(leaf.IsDeleted);
				t.Commit();
			}
		}

		[Fact]
		public void DeletePropagatesFromTreeToNodesAndFromNodeToLinksOnly()
		{
			Store store = NewStore();
			using (Transaction t = store.TransactionManager.BeginTransaction("delete"))
			{
				Tree tree = new Tree(store);
				RootNode root = AddNode<RootNode>(tree, "r", 1);
				LeafNode leaf = AddNode<LeafNode>(tree, "l", 2);
				root.Targets.Add(leaf);

				// Removing a node from the tree deletes the link, not the node.
				tree.Elements.Remove(leaf);
				Assert.False(leaf.IsDeleted);
				Assert.Same(root, leaf.Source);

				// Deleting a node takes its links, not the nodes at their other ends.
				root.Delete();
				Assert.False(leaf.IsDeleted);
				Assert.Null(leaf.Source);
				Assert.Empty(store.ElementDirectory.FindElements<NodeReferencesTargets>());

				// Embedding the leaf again lets the tree's delete take it; AllElements then shows
				// that nothing is left, including the tree.
				tree.Elements.Add(leaf);
				tree.Delete();
				Assert.True(leaf.IsDeleted);
				Assert.Empty(store.ElementDirectory.AllElements);
				t.Commit();
			}
		}
	}
}
