using System;
using System.Collections.Generic;
using UnityEngine;

namespace Welnoria
{
    /// <summary>
    /// One node of a logic graph. Output port i leads to outputs[i]; a node passes control on
    /// with ExecuteNextNode.
    /// </summary>
    public class NodeData : ScriptableObject
    {
        public string guid = "";
        public GraphData graphData;
        public List<NodeData> outputs = new List<NodeData>();

        /// <summary>Called once before the graph first runs.</summary>
        public virtual void InitNode() { }

        public virtual void ExecuteNode() { }

        /// <summary>Runs the node connected to the given output, if any.</summary>
        public void ExecuteNextNode(int index)
        {
            if (index >= 0 && index < outputs.Count && outputs[index] != null)
                outputs[index].ExecuteNode();
        }
    }

    /// <summary>
    /// A graph of nodes. Running it initializes its nodes the first time, then executes every
    /// node that no other node leads to, in list order.
    /// </summary>
    public class GraphData : DataObject
    {
        public List<NodeData> nodes = new List<NodeData>();
        /// <summary>Resolves the scene references of the nodes; set by whoever runs the graph in a scene.</summary>
        [NonSerialized]
        public IExposedPropertyTable sceneReferences;

        [NonSerialized]
        bool nodesInitialized;

        public void ExecuteGraph()
        {
            if (!nodesInitialized)
            {
                nodesInitialized = true;
                foreach (var node in nodes)
                {
                    node.graphData = this;
                    node.InitNode();
                }
            }

            foreach (var node in nodes)
            {
                if (!nodes.Exists(x => x.outputs.Contains(node)))
                    node.ExecuteNode();
            }
        }
    }

    /// <summary>A graph run by stats and other modules; the three arguments are the caller's context and no node reads them.</summary>
    public class LogicGraph : GraphData
    {
        public void ExecuteGraph(object _arg0, object _arg1, object _arg2)
        {
            ExecuteGraph();
        }
    }

    /// <summary>A node's reference to an object in the scene, resolved through its graph's scene references.</summary>
    [Serializable]
    public class SceneComponent
    {
        public ExposedReference<UnityEngine.Object> reference;

        public T GetReference<T>(NodeData _owner) where T : UnityEngine.Object
        {
            UnityEngine.Object target = reference.Resolve(_owner.graphData != null ? _owner.graphData.sceneReferences : null);
            if (target is T found)
                return found;

            GameObject gameObject = target as GameObject;
            return gameObject != null ? gameObject.GetComponent<T>() : null;
        }
    }
}
