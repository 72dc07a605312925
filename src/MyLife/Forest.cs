/*
 * Holds a list of Tree assets and a flat list of Node objects, which stay null until Init creates
 * them.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
namespace MyLife
{
    public class Forest : SerializedScriptableObject
    {
        [SerializeField]
        public List<Tree> Trees;
        [SerializeField] 
        public List<Node> m_Nodes;

        public void Init()
        {
            this.Trees = new List<Tree>();
            this.m_Nodes= new List<Node>();
        }

        public void AddTree(Tree tree)
        {
            // Unity overloads == so that a destroyed ScriptableObject compares equal to null. A
            // destroyed forest therefore ignores the call.
            if (this==null)
            {
                return;
            }
            this.Trees.Add(tree);
        }

        public void AddNode(Node node)
        {
            this.m_Nodes.Add(node);
        }
    }
}
