/*
 * Extension checks for whether a linked list node has no successor or no predecessor; a node
 * removed from its list reports both.
 */
using System.Collections.Generic;

namespace Assets.Project.Scripts
{
	public static class LinkedListNodeExtantion
	{
		public static bool IsLast<T>(this LinkedListNode<T> node) => node.Next == null;

		public static bool IsFirst<T>(this LinkedListNode<T> node) => node.Previous == null;
	}
}
