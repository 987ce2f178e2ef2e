/*
 * Saves trees with their diagrams and loads them back through
 * binarytree_languageSerializationHelper, and checks that load problems come back as messages in a
 * SerializationResult instead of as exceptions. Every load goes through Load, which makes a store
 * with TreeStoreTests.NewStore and turns on the diagram rules first, so a model with no diagram
 * file still gets shapes. Describe flattens a tree and its one diagram into a string, so two
 * models compare with a single Equal. All files go in one temporary folder shared by the class,
 * under distinct names.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.VisualStudio.Modeling;
using Microsoft.VisualStudio.Modeling.Diagrams;
using QUARALIO.binarytree_language;
using Xunit;

namespace Tests
{
	using Tree = QUARALIO.binarytree_language.Tree;

	public class SerializationTests
	{
		private static readonly string Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "btl-tests-" + Guid.NewGuid().ToString("N"))).FullName;

		private static string Describe(Tree tree)
		{
			binarytree_languageDiagram diagram = PresentationViewsSubject.GetPresentation(tree).OfType<binarytree_languageDiagram>().Single();
			// Nodes keep element order, each written as "Type name=value->targets". Shapes are
			// sorted, so only their set matters. A node shape's subject is a Node, and a
			// connector's subject is a NodeReferencesTargets link named by its source. Connectors
			// add their target's name and other shapes add their bounds, so a moved shape makes a
			// difference.
			return string.Join(";", tree.Elements.Select(n => n.GetType().Name + " " + n.Name + "=" + n.Value + "->" + string.Join(",", n.Targets.Select(t => t.Name))))
				+ " | " + string.Join(";", diagram.NestedChildShapes.Select(s => s.GetType().Name + " " + ((s.Subject as Node) ?? ((NodeReferencesTargets)s.Subject).Source).Name
					+ (s is NodesConnector ? "->" + ((Node)((NodesConnector)s).ToShape.Subject).Name : " " + s.AbsoluteBounds)).OrderBy(s => s));
		}

		private static Tree Load(string file, out SerializationResult result)
		{
			result = new SerializationResult();
			Store store = TreeStoreTests.NewStore();
			// This must come before the load, because the end of the first test needs these rules
			// to make shapes for a model with no diagram file.
			binarytree_languageDomainModel.EnableDiagramRules(store);
			return binarytree_languageSerializationHelper.Instance.LoadModelAndDiagram(result, store, file, file + ".diagram", null, null);
		}

		[Fact]
		public void WhatIsSavedLoadsBackWithTheSameNodesLinksAndShapes()
		{
			Store store = TreeStoreTests.NewStore();
			Tree tree;
			binarytree_languageDiagram diagram;
			using (Transaction t = store.TransactionManager.BeginTransaction("build"))
			{
				tree = new Tree(store);
				diagram = new binarytree_languageDiagram(store);
				diagram.Subject = tree;
				RootNode root = TreeStoreTests.AddNode<RootNode>(tree, "r", 5);
				InternalNode inner = TreeStoreTests.AddNode<InternalNode>(tree, "i", 10);
				root.Targets.Add(inner);
				inner.Targets.Add(TreeStoreTests.AddNode<LeafNode>(tree, "l", -8));
				t.Commit();
			}
			string file = Path.Combine(Folder, "rt.btl");
			SerializationResult saved = new SerializationResult();
			binarytree_languageSerializationHelper.Instance.SaveModelAndDiagram(saved, tree, file, diagram, file + ".diagram", Encoding.UTF8, false);
			Assert.False(saved.Failed);

			SerializationResult loaded;
			Tree copy = Load(file, out loaded);
			// Empty rather than merely not failed: the load must give no message at all.
			Assert.Empty(loaded);
			Assert.Equal(Describe(tree), Describe(copy));
			Assert.Contains("RootShape r", Describe(copy));
			Assert.Contains("NodesConnector i->l", Describe(copy));

			// Without its .diagram file the model gets a new diagram, whose shapes the diagram rules make.
			File.Delete(file + ".diagram");
			Tree fresh = Load(file, out loaded);
			Assert.False(loaded.Failed);
			// 5 = 3 node shapes + 2 connectors (r->i and i->l).
			Assert.Equal(5, PresentationViewsSubject.GetPresentation(fresh).OfType<binarytree_languageDiagram>().Single().NestedChildShapes.Count);
		}

		/// <summary>
		/// reported is a text that some message must contain, and "" matches any message. The rows
		/// are: text that is not XML; XML whose root is a leaf; an unknown element and an
		/// unparsable value, which both still load; and a link to a node that doesn't exist, which
		/// fails.
		/// </summary>
		[Theory]
		[InlineData("not a model", true, "")]
		[InlineData("<?xml version=\"1.0\"?><leafNode name=\"x\" value=\"1\" />", true, "")]
		[InlineData(Tag + "<foo/><elements><leafNode name=\"a\" value=\"0\" /></elements></tree>", false, "Unexpected XML element 'foo'")]
		[InlineData(Tag + "<elements><leafNode name=\"a\" value=\"ten\" /></elements></tree>", false, "'ten'")]
		[InlineData(Tag + "<elements><rootNode name=\"r\" value=\"1\"><targets><leafNodeMoniker name=\"/" + Id + "/nobody\" /></targets></rootNode></elements></tree>", true, "nobody")]
		public void LoadProblemsAreReportedNotThrown(string text, bool fails, string reported)
		{
			string file = Path.Combine(Folder, Guid.NewGuid().ToString("N") + ".btl");
			File.WriteAllText(file, text);
			SerializationResult result;
			Tree tree = Load(file, out result);
			Assert.Equal(fails, result.Failed);
			// Each row also needs a message with a line number.
			Assert.Contains(result, m => m.Message.Contains(reported) && m.Line > 0);
			// The one leaf loads with value 0: it is written as 0 in one row and as "ten" in the
			// other.
			if (!fails) Assert.Equal(0, tree.Elements.Single().Value);
		}

		[Fact]
		public void AnotherDslVersionIsReported()
		{
			string file = Path.Combine(Folder, "version.btl");
			// Only the version in the header differs; whether the load fails isn't checked.
			File.WriteAllText(file, Tag.Replace("1.0.0.0", "2.0.0.0") + "<elements /></tree>");
			SerializationResult result;
			Load(file, out result);
			Assert.Contains(result, m => m.Message.Contains("2.0.0.0"));
		}

		private const string Id = "c8c816b0-d983-4c8d-a8ab-bd41c62117e9";
		private const string Tag = "<?xml version=\"1.0\"?><tree dslVersion=\"1.0.0.0\" Id=\"" + Id + "\" xmlns=\"http://schemas.microsoft.com/dsltools/binarytree_language\">";
	}
}
