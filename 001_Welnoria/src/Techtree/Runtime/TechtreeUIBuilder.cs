/*
 * Builds the clickable UI for one techtree. It clears the node canvas, sizes it to the tree's
 * stored canvas rectangle and creates one button per runtime node at that node's position. It then
 * gives each created node the full list so it can set up its connection lines. Building waits for
 * the data library to report that initialization is done, and runs automatically only when
 * createOnStart is set. Build can also be called with a title to pick a tree through the
 * TechtreeManager. Runtime nodes and initial nodes are paired by their index in the list.
 */
using System;
using System.Collections.Generic;
using Welnoria.Events;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Welnoria.Techtree.Runtime
{
    public class TechtreeUIBuilder : MonoBehaviour
    {
        public DataLibrary library;
        public TechtreeManager techtreeManager;
        public Techtree techtree;
        public bool createOnStart;
        [System.Serializable]
        public class LineProperties
        {
            public LineOrientation lineOrientation;
            public Color lineColor;
            public float lineWidth;
        }
        public enum LineOrientation
        {
            centerTop,
            centerBottom,
            centerLeft,
            centerRight,
            centerMiddle
        }
        public LineProperties lineConnection;
        public Canvas canvas;
        public Image nodeCanvas;
        public GameObject techtreeNodeButton;
        public Sprite lineSprite;
        public Vector2 nodeOffset;

        public void Start()
        {
            // Because the handler is added in Start, the build happens only if OnDataInitialized
            // is raised after this Start has run.
            library.OnDataInitialized += DataReady;
        }

        void DataReady()
        {
            if (createOnStart)
            {
                Build("");
            }
        }

        public void Build(string _techtreeTitle = "")
        {
            Techtree runtimeTechtree = null;
            Techtree initialTechtree = null;

            if (!string.IsNullOrEmpty(_techtreeTitle))
            {
                // With a title, both the runtime tree and the initial tree come from the manager.
                // Each lookup returns null when no tree of that title and type exists.
                runtimeTechtree = techtreeManager.GetTechtree(typeof(Techtree), _techtreeTitle);
                initialTechtree = techtreeManager.GetInitialTechtree(typeof(Techtree), _techtreeTitle);
            }
            else
            {
                runtimeTechtree = techtree.GetRuntimeDataObject() as Techtree;
                initialTechtree = techtree;
            }

            List<Techtree.TechtreeNode> _techNodes = runtimeTechtree.techtreeNodes;
            // The canvas size is read from the runtime tree's initial data object, because
            // TechtreeRuntimeData does not carry nodeCanvasRect.
            Rect _nodeCanvasRect = (runtimeTechtree.GetInitialDataObject() as Techtree).nodeCanvasRect;

            // Children are destroyed from last to first so the remaining indexes stay valid.
            // DestroyImmediate removes the old buttons before the new ones are added.
            for (int i = nodeCanvas.transform.childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(nodeCanvas.transform.GetChild(i).gameObject);
            }

            nodeCanvas.rectTransform.sizeDelta = new Vector2(_nodeCanvasRect.width, _nodeCanvasRect.height);

            List<TechtreeUINode> createdUINodes = new List<TechtreeUINode>();

            for (int i = 0; i < _techNodes.Count; i++)
            {
                Techtree.TechtreeNode tech = _techNodes[i];

                GameObject techtreeButton = Instantiate(techtreeNodeButton);
                Image buttonImage = techtreeButton.GetComponent<Image>();
                techtreeButton.transform.SetParent(nodeCanvas.transform, false);
                buttonImage.rectTransform.anchorMin = new Vector2(0, 1);
                buttonImage.rectTransform.anchorMax = new Vector2(0, 1);
                buttonImage.rectTransform.pivot = new Vector2(0, 1);
                // The y value is negated because buttons are anchored and pivoted at the top-left
                // corner, and UI y grows upward. For example, a node at (100, 40) with offset (10,
                // -5) is placed at (110, -45).
                Vector3 pos = new Vector3(tech.position.x + nodeOffset.x, -tech.position.y + nodeOffset.y, 0);
                buttonImage.rectTransform.anchoredPosition = pos;

                TechtreeUINode uiNode = techtreeButton.GetComponent<TechtreeUINode>();
                // Indexing initialTechtree.techtreeNodes with i requires both node lists to hold
                // the same nodes in the same order.
                uiNode.Setup(techtreeManager, runtimeTechtree, tech, initialTechtree.techtreeNodes[i], runtimeTechtree.title);
                createdUINodes.Add(uiNode);
            }

            // Edges are set up in a second pass, so each node receives the complete list of
            // created UI nodes.
            for (int i = 0; i < createdUINodes.Count; i++)
            {
                createdUINodes[i].EdgeConnectionSetup(createdUINodes, lineConnection, nodeCanvas, lineSprite);
            }
        }

    }
}
