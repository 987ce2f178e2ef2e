/*
 * Builds a fixed six-value list in the constructor, counting each addition, then prints a root,
 * internal and leaf grouping followed by that count. The grouping is printed from string literals,
 * not read from the list, so editing the constructor's values does not change those lines.
 * ShowUsTheResults blocks on a key press after printing.
 */
using System;
using System.Collections.Generic;

namespace Tree
{
    class BinaryTreeAlgorithms
    {
        /// <summary>
        /// Incremented once before each Add in the constructor, so it ends at 6, and that is the
        /// number ShowUsTheResults reports.
        /// </summary>
        private int number_of_nodes;
        private List<int> bt = new List<int>();

        public BinaryTreeAlgorithms()
        {
            //initiate
            number_of_nodes++;
            bt.Add(5);

            //add node 1
            number_of_nodes++;
            bt.Add(10);

            //add node 2
            number_of_nodes++;
            bt.Add(6);

            //add node 3
            number_of_nodes++;
            bt.Add(45);

            //add node 4
            number_of_nodes++;
            bt.Add(56);

            //add node 5
            number_of_nodes++;
            bt.Add(-8);
        }

        private void RootElement()
        {
            Console.Write("5 ");
        }

        private void InternalElements()
        {
            Console.Write("10 ");
            Console.Write("6 ");
        }

        private void LeafElements()
        {
            Console.Write("45 ");
            Console.Write("56 ");
            Console.Write("-8 ");
        }

        public int SizeOfTheTree()
        {
            return 0;
        }

        public void ShowUsTheResults()
        {
            Console.ForegroundColor = ConsoleColor.White;
            Console.Write("The root node is: ");
            RootElement();
            Console.WriteLine();
            Console.Write("The internal nodes are: ");
            InternalElements();
            Console.WriteLine();
            Console.Write("The leaf nodes are: ");
            LeafElements();
            Console.WriteLine();
            // Write rather than WriteLine leaves the cursor on this line while ReadKey waits.
            Console.Write("The number of nodes in the tree is: " + number_of_nodes);
            Console.ReadKey();
        }

    }
}
