using System;
using System.Collections.Generic;

namespace Pellavan.Utils
{
    public class Tree<T>
    {
        public T Value { get; set; }
        public List<Tree<T>> Children { get; set; }
        public Tree<T> Parent { get; set; }
        public int Depth { get; }

        public bool IsRoot { get { return (Parent == null); } }
        /// <summary>
        /// A node counts as a leaf while Children is null, even though Push and Register create the
        /// list on demand.
        /// </summary>
        public bool IsLeaf { get { return (Children == null); } }
        /// <summary>
        /// Both delegates are static, so every Tree&lt;T&gt; of one T shares the same placement
        /// rules. Push fails if either is unset.
        /// </summary>
        public static Func<Tree<T>, Tree<T>, int> DescendantDelegate { get; set; }
        public static Func<Tree<T>, Tree<T>, bool> ChildDelegate { get; set; }

        /// <summary>
        /// Pushes a node on the hierarchical structure.
        /// </summary>
        /// <param name="tree">The node to be inserted.</param>
        public void Push(Tree<T> tree)
        {
            if (IsLeaf)
                Children = new List<Tree<T>>();

            if (ChildDelegate(this, tree))
                Register(tree);
            else
            {
                int index = DescendantDelegate(this, tree);
                // The child applies the rules again, so the node may go further down. An index out
                // of range is printed and the node is dropped.
                try { Children[index].Push(tree); }
                catch (Exception e) { Console.WriteLine(String.Format("Caught: {0}", e)); }
            }
        }

        /// <summary>
        /// Simple alias to make Tree.Children.Add() easier to interpret.
        /// </summary>
        protected void Register(Tree<T> tree)
        {
            if (IsLeaf)
                Children = new List<Tree<T>>();

            tree.Parent = this;
            Children.Add(tree);
        }

        /// <summary>
        /// Consumes the path: each level removes its first entry, so the caller's list is left
        /// holding only the last index. An empty path throws on path[0]; an out-of-range index
        /// returns null.
        /// </summary>
        public Tree<T> GetChildWithPath(List<int> path)
        {
            int i = path[0];
            if (!IsLeaf && Children.Count > i)
            {
                if (path.Count == 1)
                    return Children[i];

                path.RemoveAt(0);
                return Children[i].GetChildWithPath(path);
            }
            return null;
        }
    }
}
