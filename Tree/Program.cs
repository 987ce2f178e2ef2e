/*
 * Sets white console text, prints a heading, then builds the tree and runs its report, which waits
 * for a key.
 */
using System;


namespace Tree
{
    class Program
    {
        static void Main(string[] args)
        {
            Console.ForegroundColor = ConsoleColor.White;
            Console.WriteLine("Information about the binary tree:\n");
            BinaryTreeAlgorithms algorithms = new BinaryTreeAlgorithms();
            algorithms.ShowUsTheResults();
        }
    }
}
