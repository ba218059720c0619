/*
 * Builds the adventure-mode map UI inside a scrollable content rect from an AdventureModeMap model
 * and colours it to match the player's progress. ShowMap drives a fixed order: destroy the old
 * views, size the content, create one node view per model node, draw lines between node views, set
 * node states and line colours, scroll to the current node, then trigger a fade-out event. Lines
 * can only be drawn once the node views exist, because each line looks up its target view by node
 * id. _mapNodes and _lineConnections carry the views between these steps and are emptied on every
 * ShowMap. progressPath is the ordered list of visited node ids, and its last entry is treated as
 * the current node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using MyBox;
using UnityEngine;
using MoreMountains.Tools;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace TALNENIX.UI
{
    public class AdventureModeMapView : MMSingleton<AdventureModeMapView>
    {
        [Tooltip("Line point count should be > 2 to get smooth color gradients")]
        public int linePointsCount = 10;

        [Tooltip("Distance from the node till the line starting point")]
        public float offsetFromNodes = .5f;

        [Tooltip("Node Visited or Attainable color")]
        public Color32 visitedColor = Color.white;

        [Tooltip("Locked node color")]
        public Color32 lockedColor = Color.gray;

        [Tooltip("Visited or available path color")]
        public Color32 lineVisitedColor = Color.white;

        [Tooltip("Unavailable path color")]
        public Color32 lineLockedColor = Color.gray;
        public RectTransform content;

        public ScrollRect mapScroller;
        public RectTransform background;
        public UILineRenderer linePrefab;

        public AdventureModeMapNodeView nodePrefab;

        public Sprite hiddenSprite;

        public Sprite startingPointNodeSprite;

        public Sprite startingPointNodeBackground;


        /// <summary>
        /// Filled by DrawNode and searched by node id in DrawLines and GetNode.
        /// </summary>
        protected List<AdventureModeMapNodeView> _mapNodes = new List<AdventureModeMapNodeView>();
        /// <summary>
        /// Each connection keeps a line renderer together with its from and to node views;
        /// SetLineColors finds lines by that pair of ids, and ClearMap destroys them.
        /// </summary>
        protected readonly List<LineConnection> _lineConnections = new List<LineConnection>();

        protected TALNENIX.Model.AdventureModeMap _currentMap;

        public virtual void ShowMap(TALNENIX.Model.AdventureModeMap map)
        {
            // Stored first because DrawNodes, SetAttainableNodes and SetLineColors all read it.
            _currentMap = map;

            ClearMap();
            ResizeContent();
            DrawNodes();
            DrawLines();
            SetAttainableNodes();
            SetLineColors();
            MoveToContinuePosition();
            MMFadeOutEvent.Trigger(2.5f, new MMTweenType(MMTween.MMTweenCurve.EaseInCubic), 1);
        }

        public virtual void ClearMap()
        {
            // first clear the previous lines
            for (int i = 0; i < _lineConnections.Count; i++)
            {
                // Tweens on the transform are killed before the object is destroyed, so DOTween
                // does not go on animating a destroyed object.
                _lineConnections[i].uiLineRenderer.transform.DOKill();
                Destroy(_lineConnections[i].uiLineRenderer.gameObject);
            }

            _lineConnections.Clear();

            // now, clear the previous nodes
            for (int i = 0; i < _mapNodes.Count; i++)
            {
                _mapNodes[i].transform.DOKill();
                Destroy(_mapNodes[i].gameObject);
            }

            _mapNodes.Clear();
        }

        protected virtual void ResizeContent()
        {
            // calculate the content height based on the node layers and their space
            var height = 160f;
            // Height is 160 plus the largest distance of each layer in the manager's config; e.g.
            // three layers with a max of 100 give 460. Width is fixed at 198.
            foreach (var layer in Manager.AdventureModeMapManager.Instance.mapConfig.layers)
            {
                height += layer.distanceFromPreviousLayer.Max;
            }

            // SetY and SetX return a changed copy of the vector, so the result has to be assigned
            // back.
            content.sizeDelta = content.sizeDelta.SetY(height);
            content.sizeDelta = content.sizeDelta.SetX(198);
        }

        protected virtual void DrawLines()
        {
            for (int i = 0; i < _mapNodes.Count; i++)
            {
                // draw the lines to all paths of the current node
                AdventureModeMapNodeView currentNodeUI = _mapNodes[i];
                // A nextNodes id with no drawn view is skipped, so no line is drawn for it.
                for (int j = 0; j < currentNodeUI.node.nextNodes.Count; j++)
                {
                    AdventureModeMapNodeView nextNodeUI = _mapNodes.Find(
                        (x) => x.node.id == currentNodeUI.node.nextNodes[j]);
                    if (nextNodeUI)
                    {
                        DrawLine(currentNodeUI, nextNodeUI);
                    }
                }
            }

            // Ensure the background is the first child
            background.SetAsFirstSibling();
        }

        protected virtual void DrawLine(AdventureModeMapNodeView from, AdventureModeMapNodeView to)
        {
            if (linePrefab == null) { return; };
            var line = Instantiate(linePrefab, content.transform);
            // As first sibling, the line renders behind the nodes that are added later.
            line.transform.SetAsFirstSibling();

            RectTransform fromRect = from.transform as RectTransform;
            RectTransform toRect = to.transform as RectTransform;

            // Ensure the line starts
            var startP = fromRect.anchoredPosition + ((toRect.anchoredPosition - fromRect.anchoredPosition).normalized * offsetFromNodes);
            var endP = toRect.anchoredPosition + ((fromRect.anchoredPosition - toRect.anchoredPosition).normalized * offsetFromNodes);

            line.transform.position = from.transform.position + (Vector3)(toRect.anchoredPosition - fromRect.anchoredPosition).normalized * offsetFromNodes;

            var points = new List<Vector2>();
            for (var i = 0; i < linePointsCount; i++)
            {
                // point is "i" distance from the start of the line
                Vector2 point = Vector3.Lerp(Vector3.zero, endP - startP + 2f * (fromRect.anchoredPosition - toRect.anchoredPosition).normalized * offsetFromNodes, (float)i / (linePointsCount - 1));
                points.Add(point);
            }

            line.Points = points.ToArray();

            // Recorded so SetLineColors can colour the line and ClearMap can destroy it.
            _lineConnections.Add(new LineConnection(line, from, to));
        }

        protected virtual void DrawNodes()
        {
            foreach (var node in _currentMap.nodes)
            {
                DrawNode(node);
            }
        }

        protected virtual void DrawNode(Model.AdventureModeMapNode node)
        {
            var nodeUI = Instantiate(nodePrefab, content);

            // The model position becomes the anchored position as it is, and
            // MoveToContinuePosition scrolls using the same y.
            nodeUI.GetComponent<RectTransform>().anchoredPosition = new Vector3(node.position.x, node.position.y, 0);
            nodeUI.Draw(node);

            _mapNodes.Add(nodeUI);

        }

        public void SetAttainableNodes()
        {
            // Everything is reset to Locked first, so states from an earlier call do not stay.
            foreach (AdventureModeMapNodeView node in _mapNodes)
            {
                if (node != null)
                {
                    node.SetState(NodeStates.Locked);
                }
            }

            // set the visited nodes
            foreach (int visitedNodeId in _currentMap.progressPath)
            {
                var nodeUI = GetNode(visitedNodeId);
                if (nodeUI != null)
                {
                    nodeUI.SetState(NodeStates.Visited);
                }
            }

            // mark available nodes
            if (_currentMap.progressPath.Count == 0)
                return;

            // e.g. path [0,3] where node 3 leads to [5,6]: nodes 0 and 3 become Visited and nodes
            // 5 and 6 become Attainable.
            var currentNodeId = _currentMap.progressPath.Last();

            foreach (int nextNodeId in _currentMap.GetNode(currentNodeId).nextNodes)
            {
                var nodeUI = GetNode(nextNodeId);
                if (nodeUI != null)
                {
                    nodeUI.SetState(NodeStates.Attainable);
                }
            }


        }

        public void SetLineColors()
        {
            // first set all connections to grey
            foreach (var connection in _lineConnections)
            {
                // All lines start in the locked colour, and only the lines chosen below are lit.
                connection.SetColor(lineLockedColor);
            }

            // if there's no path - nothing else to do
            if (_currentMap.progressPath.Count == 0)
                return;

            // then color the connections available from the current node
            var currentNodeId = _currentMap.progressPath[^1];
            var currentNode = _currentMap.GetNode(currentNodeId);

            // Only lines leaving the current node are lit here; they are the ones to the nodes
            // SetAttainableNodes marked Attainable.
            foreach (var nextNodeId in currentNode.nextNodes)
            {
                // FirstOrDefault gives null when no line joins the pair, and the null-conditional
                // call then skips it.
                var connection = _lineConnections.FirstOrDefault(conn =>
                    conn.from.node.id == currentNode.id && conn.to.node.id == nextNodeId);
                connection?.SetColor(lineVisitedColor);
            }

            // A path of one node has no edge that was travelled.
            if (_currentMap.progressPath.Count <= 1)
                return; // no more connections to paint

            // then set all connections made so far
            for (var i = 0; i < _currentMap.progressPath.Count - 1; i++)
            {
                // Consecutive path entries form the travelled edges; e.g. [0,3,5] lights 0→3 and
                // 3→5.
                var current = _currentMap.progressPath[i];
                var next = _currentMap.progressPath[i + 1];

                var connection = _lineConnections.FirstOrDefault(conn =>
                    conn.from.node.id == current && conn.to.node.id == next);
                connection?.SetColor(lineVisitedColor);
            }
        }

        public void MoveToContinuePosition()
        {
            if (!mapScroller) return;
            // This reads the manager's current map, not the _currentMap given to ShowMap.
            Model.AdventureModeMap map = Manager.AdventureModeMapManager.currentMap;
            List<int> progressPath = map.progressPath;
            // With no progress, the scroller targets the map's first node.
            Model.AdventureModeMapNode visitedNode = (progressPath.Count > 0) ? map.GetNode(progressPath.Last()) : map.GetFirstNode();

            // The node's y divided by the content height gives the scroll position; e.g. y 230 in
            // a content of 460 gives 0.5. In a ScrollRect, 0 is the bottom and 1 is the top.
            float sizeH = content.sizeDelta.y;

            // Scroll the scrollRect to focus on the current node position
            mapScroller.verticalNormalizedPosition = visitedNode.position.y / sizeH;
        }

        protected AdventureModeMapNodeView GetNode(int id)
        {
            // First throws when no view has the id, so every id looked up must belong to a drawn
            // node.
            return _mapNodes.First(x => x.node.id == id);
        }
    }
}
