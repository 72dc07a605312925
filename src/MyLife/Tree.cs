/*
 * Stores a tree of Node objects, each carrying an Event. Tree keeps a root, a flat list of nodes
 * and tags, while each Node keeps its parent and children. Init must run before the lists are
 * used.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
namespace MyLife
{
    public class Tree : SerializedScriptableObject
    {
        [SerializeField] 
        public List<string> Tags;
        [SerializeField]
        public Node Root;
        [SerializeField]
        public List<Node> Nodes;

        public void Init()
        {
            // The root is cleared and every list is replaced with an empty one.
            this.Root = null;
            this.Nodes = new List<Node>();
            this.Tags = new List<string>();
        }

        public void SetRoot(Node node)
        {
            // The root is not added to Nodes. That must be done separately with AddNode.
            this.Root = node;
        }
        

        public void AddNode(Node node)
        {
            this.Nodes.Add(node);
        }

        public void RemoveNode(Node node)
        {
            // The node leaves the flat list and its parent's Children. Its own Parent field and
            // Children list are left as they are.
            this.Nodes.Remove(node);
            if (node.Parent != null)
            {
                node.Parent.RemoveChildNode(node);
            }
        }

        public void RemoveAll()
        {
            // A copy of the list is iterated because RemoveNode removes from Nodes during the
            // loop.
            foreach (var node in new List<Node>(this.Nodes))
            {
                RemoveNode(node);
            }
        }
    }

    public class Node
    {
        [SerializeField]
        public Node Parent;
        [SerializeField]
        public Event Data;
        [SerializeField]
        public List<Node> Children;

        public Node(Event data)
        {
            this.Parent = null;
            this.Data = data;
            this.Children = new List<Node>();
        }

        public void AddChildNode(Node node)
        {
            // A node that is already a child is ignored, so it is never listed twice. A node moved
            // here from another parent stays in that parent's Children, and only its Parent field
            // changes.
            if (!this.Children.Contains(node))
            {
                this.Children.Add(node);
                node.Parent = this;
            }
        }

        public void AddChildNodes(List<Node> nodes)
        {
            foreach (var node in nodes)
            {
                this.AddChildNode(node);
            }
        }

        public void RemoveChildNode(Node node)
        {
            this.Children.Remove(node);
        }
    }

}
