/*
 * Min-priority queue stored as a binary heap in a list, where node i has its parent at (i - 1) / 2
 * and its children at 2i + 1 and 2i + 2. CompareTo sets the order, so Dequeue returns the smallest
 * item.
 */
using System;
using System.Collections.Generic;

namespace Games.TR.Core.Pathfinders.Helpers
{
	public class PriorityQueue<TNode> where TNode : IComparable<TNode>
	{
		private readonly List<TNode> nodes;

		public PriorityQueue()
		{
			nodes = new List<TNode>();
		}

		public int Count
		{
			get { return nodes.Count; }
		}

		private void SwapNodes(int nodeA, int nodeB)
		{
			TNode nodeTempA = nodes[nodeA];
			nodes[nodeA] = nodes[nodeB];
			nodes[nodeB] = nodeTempA;
		}

		private int Compare(int indexA, int indexB)
		{
			return nodes[indexA].CompareTo(nodes[indexB]);
		}

		/// <summary>
		/// Appends the item and sifts it up, swapping with the parent only while the new item is
		/// strictly smaller; an equal item stays below its parent.
		/// </summary>
		public void Enqueue(TNode item)
		{
			int index = nodes.Count;
			nodes.Add(item);
			while (true)
			{
				if (index == 0)
					break;

				int parentIndex = (index - 1) / 2;
				if (Compare(index, parentIndex) >= 0)
					break;
					
				SwapNodes(index, parentIndex);
				index = parentIndex;
			}
		}

		/// <summary>
		/// Takes the root, moves the last item into its place and sifts it down, swapping with the
		/// smaller child until neither child is smaller. On an empty queue the nodes[0] read
		/// throws.
		/// </summary>
		public TNode Dequeue()
		{
			int index = 0;
			TNode nodeTop = nodes[0];

			nodes[0] = nodes[nodes.Count - 1];
			nodes.RemoveAt(nodes.Count - 1);

			while (true)
			{
				int currentIndex = index;
				int leftChild = 2 * index + 1;
				int rightChild = 2 * index + 2;

				if (nodes.Count > leftChild && Compare(index, leftChild) > 0)
					index = leftChild;
				if (nodes.Count > rightChild && Compare(index, rightChild) > 0)
					index = rightChild;
				if (index == currentIndex)
					break;
					
				SwapNodes(index, currentIndex);
			}
			return nodeTop;
		}

		public void Clear()
		{
			nodes.Clear();
		}
	}
}
