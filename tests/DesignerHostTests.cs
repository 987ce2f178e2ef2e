/*
 * Runs the DesignerHost program under mono as a separate process and checks the text it writes to
 * standard output. xUnit makes a new instance for each test, so the field initializer and the
 * constructor give every test its own temporary folder with fresh copies of the sample model, its
 * diagram file and a template. Host turns its arguments into the command line of one run, and the
 * program echoes each step after "> ". Diagram cuts one step's diagram listing out of that text,
 * so two steps, or the same step in two runs, can be compared verbatim.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests
{
	// The designer jobs, run from their real start: examples/DesignerHost loading binarytree_languagePackage.
	public class DesignerHostTests
	{
		private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "btl-host-" + Guid.NewGuid().ToString("N"))).FullName;

		public DesignerHostTests()
		{
			string samples = AppDomain.CurrentDomain.BaseDirectory;
			foreach (string name in new[] { "Sample.btl", "Sample.btl.diagram", "Sample.tt" }) File.Copy(Path.Combine(samples, name), Path.Combine(folder, name));
		}

		private string Host(params string[] args)
		{
			// Only the executable's path is quoted and the arguments are joined with single
			// spaces, so no argument may hold a space. Host("Sample.btl", "save", "Copy.btl")
			// runs: mono "<base>/DesignerHost.exe" Sample.btl save Copy.btl, with relative names
			// landing in the test's folder.
			ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DesignerHost.exe") + "\" " + string.Join(" ", args));
			start.WorkingDirectory = folder;
			start.UseShellExecute = false;
			start.RedirectStandardOutput = true;
			using (Process process = Process.Start(start))
			{
				// Reading the whole output before WaitForExit keeps a full pipe from blocking the
				// child. Only standard output is captured, and the exit code is not checked.
				string output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				return output;
			}
		}

		private static string Diagram(string output, string step)
		{
			// Finds the step's echo "> step", then the first "Diagram:" after it. The block runs
			// to the next line that starts with ">", or to the end for the last step. A step
			// missing from the output gives a start of -1, on which IndexOf throws.
			int at = output.IndexOf("Diagram:", output.IndexOf("> " + step), StringComparison.Ordinal);
			int end = output.IndexOf("\n>", at, StringComparison.Ordinal);
			return end < 0 ? output.Substring(at) : output.Substring(at, end - at);
		}

		[Fact]
		public void OpensSavesAndReopensADocument()
		{
			string output = Host("Sample.btl", "save", "Copy.btl");
			Assert.Contains("Error list: empty", output);
			Assert.Contains("Diagram: 6 shapes, 5 connectors", output);
			Assert.Contains("RootShape 5 Value=5", output);
			Assert.Contains("NodesConnector 56 -> -8", output);
			Assert.Contains("Saved Copy.btl", output);
			Assert.Equal(Diagram(output, "open"), Diagram(Host("Copy.btl"), "open"));

			File.WriteAllText(Path.Combine(folder, "Bad.btl"), "not a model");
			output = Host("Bad.btl");
			Assert.Contains("Error: Data at the root level is invalid", output);
			Assert.Contains("The document is refused", output);
		}

		[Fact]
		public void ExplorerCommandShowsTheModelsTree()
		{
			string output = Host("Sample.btl", "explorer");
			Assert.Contains("Binary Tree Explorer:\n  Tree\n    Elements\n      5\n      10\n      56\n      6\n      45\n      -8", output.Replace("\r", ""));
		}

		[Fact]
		public void AddsConnectsAndDeletesFromTheToolbox()
		{
			// The arguments form one script: add takes a kind, a name and a value, connect takes a
			// source and a target name, and --answer yes replies to the question that save asks.
			string output = Host("Sample.btl", "add", "Internal", "20", "20", "add", "Leaf", "30", "30", "connect", "45", "20", "connect", "20", "30",
				"delete", "10", "save", "--answer", "yes");
			Assert.Contains("InternalShape 20 Value=20", Diagram(output, "add Internal"));
			Assert.Contains("NodesConnector 20 -> 30", Diagram(output, "connect 20 30"));
			string deleted = Diagram(output, "delete 10");
			// 7 shapes = 6 + 2 added − node 10; 4 connectors = 5 + 2 made − the 3 links that
			// touched 10.
			Assert.Contains("Diagram: 7 shapes, 4 connectors", deleted);
			Assert.DoesNotContain("10", deleted);
			Assert.Contains("NodesConnector 45 -> 20", deleted);
			Assert.Contains("Saved Sample.btl", output);
			Assert.Equal(deleted, Diagram(Host("Sample.btl"), "open"));
		}

		[Fact]
		public void ConnectRefusesASecondParentAndARepeatedLink()
		{
			string output = Host("Sample.btl", "connect", "56", "6", "connect", "10", "6");
			// Splitting on the message gives one more piece than it has occurrences, so both
			// connects must be refused: 6 already has a parent, and the link 10 -> 6 already
			// exists.
			Assert.Equal(2, output.Split(new[] { "Refused: the connect tool shows the No cursor over 6" }, StringSplitOptions.None).Length - 1);
			Assert.Equal(Diagram(output, "open"), Diagram(output, "connect 10 6"));
		}

		[Fact]
		public void ValidateAllReportsEachBinaryTreeRuleAndSaveAsksFirst()
		{
			// Each step breaks a rule: a second root r2, a link into root 5, a further child under
			// 10, an internal e with no children, a child under leaf 6, and a leaf lonely with no
			// source.
			string output = Host("Sample.btl", "add", "Root", "r2", "1", "connect", "56", "5", "add", "Leaf", "a", "2", "connect", "10", "a",
				"add", "Internal", "e", "3", "connect", "45", "e", "add", "Leaf", "x", "4", "connect", "6", "x", "add", "Leaf", "lonely", "7",
				"validate", "save", "--answer", "no");
			string messages = output.Substring(output.IndexOf("> validate", StringComparison.Ordinal));
			Assert.Contains("Err 04: It is not allowed to have an incomming transition in a start state 5 [5]", messages);
			Assert.Contains("Err 01: Model contains more than one start state r2 [r2]", messages);
			Assert.Contains("Err 03: State with name lonely is unreachable [lonely]", messages);
			Assert.Contains("An internal node has to have maximum two childrens!10 [10]", messages);
			Assert.Contains("An internal node has to have minimum one children!e [e]", messages);
			Assert.Contains("A leaf node must not have children(s)!6 [6]", messages);
			Assert.Contains("Err 02: A leaf node has to have exactly one source!lonely [lonely]", messages);
			Assert.Contains("Question (YesNo)", messages);
			Assert.Contains("Not saved", messages);
			Assert.DoesNotContain("Err 01: Model contains more than one start state r2", Host("Sample.btl", "validate"));
		}

		[Fact]
		public void ValidateChecksTheSelectionAndWhatItEmbeds()
		{
			string output = Host("Sample.btl", "add", "Root", "r2", "1", "validate", "5", "validate", "Tree");
			// Node 5 and what it embeds break no rule, so the empty list follows the echo
			// directly; validating Tree reaches r2 and reports the two roots.
			Assert.Contains("> validate 5\nError list: empty", output.Replace("\r", ""));
			Assert.Contains("Err 01: Model contains more than one start state r2", output.Substring(output.IndexOf("> validate Tree", StringComparison.Ordinal)));
		}

		[Fact]
		public void TransformsATemplateThroughThePackagesDirectiveProcessor()
		{
			string output = Host("Sample.btl", "transform", "Sample.tt", "Sample.txt");
			string expected = "Root node: 5 (value 5)\nInternal nodes: 10 (value 10), 56 (value 56)\nLeaf nodes: 6 (value 6), 45 (value 45), -8 (value -8)";
			Assert.Contains(expected, output.Replace("\r", ""));
			Assert.Contains(expected, File.ReadAllText(Path.Combine(folder, "Sample.txt")).Replace("\r", ""));

			// The copy's directive names Missing.btl, which does not exist, so the run must print
			// an error, produce no text and write no output file.
			File.WriteAllText(Path.Combine(folder, "Missing.tt"), File.ReadAllText(Path.Combine(folder, "Sample.tt")).Replace("'Sample.btl'", "'Missing.btl'"));
			output = Host("Sample.btl", "transform", "Missing.tt", "Missing.txt");
			Assert.Contains("error: ", output);
			Assert.DoesNotContain("Root node:", output);
			Assert.False(File.Exists(Path.Combine(folder, "Missing.txt")));
		}
	}
}
