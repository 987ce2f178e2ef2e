/*
 * Runs the Tree program's entry point in this process through reflection, with empty arguments,
 * and checks the facts it prints about its binary tree. Console output and input are swapped for
 * in-memory ones and are restored in finally, even if the program throws.
 */
using System;
using System.IO;
using Xunit;

namespace Tests
{
    public class TreeProgramTests
    {
        [Fact]
        public void MainPrintsTheFactsOfTheTree()
        {
            var entry = System.Reflection.Assembly.Load("Tree").EntryPoint;
            var output = new StringWriter();
            TextWriter oldOut = Console.Out;
            TextReader oldIn = Console.In;
            Console.SetOut(output);
            // A single newline gives any line the program reads an answer at once, instead of
            // waiting for the keyboard.
            Console.SetIn(new StringReader("\n"));
            try { entry.Invoke(null, new object[] { new string[0] }); }
            finally { Console.SetOut(oldOut); Console.SetIn(oldIn); }
            string text = output.ToString();
            Assert.Contains("Information about the binary tree:", text);
            Assert.Contains("The root node is: 5", text);
            Assert.Contains("The internal nodes are: 10 6", text);
            Assert.Contains("The leaf nodes are: 45 56 -8", text);
            Assert.Contains("The number of nodes in the tree is: 6", text);
        }
    }
}
