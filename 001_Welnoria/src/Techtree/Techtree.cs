/*
 * Holds a techtree as a data object: a list of nodes with identity, display data, research state,
 * costs and the tech IDs each node unlocks, plus the canvas rectangle used for layout. Researching
 * a node runs an async loop that counts the research time down once per frame. When the loop ends,
 * the node is marked researched, the nodes named in its unlocksTechID are unlocked, and the tree's
 * onTechUnlocked reports them. GetSerializedData and SetSerializedData convert to and from the
 * nested TechtreeRuntimeData, which keeps plain fields and resource GUIDs. Loading rebuilds new
 * TechtreeNode objects, so icons, localized texts, costs, group, order and subscribers are not
 * restored on the runtime nodes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Threading.Tasks;
using UnityEngine.Localization;
namespace Welnoria.Techtree
{
    public class Techtree : DataObject
    {
        [System.Serializable]
        public class TechtreeNode
        {
            /// <summary>
            /// A new node gets a fresh GUID, while a node rebuilt from saved data keeps its saved
            /// GUID.
            /// </summary>
            public string guid;
            public string techID;
            [SerializeField]
            private float _researchProgress;
            /// <summary>
            /// During research this holds the remaining time in seconds. It counts down from
            /// researchTime and stops at zero or slightly below.
            /// </summary>
            public float ResearchProgress { get => _researchProgress; set => _researchProgress = value; }

            public Sprite techIcon;
            public LocalizedString TechTitle;
            public LocalizedString TechDesc;
            public Color techColor;

            public string group;
            public int order;
            public bool unlocked;
            public bool researched;
            public int researchTime;

            [System.Serializable]
            public class ResearchCost
            {
                public TechtreeResources techtreeResource;
                public int costs;
            }
            public List<ResearchCost> researchCosts = new List<ResearchCost>();
            public List<string> unlocksTechID = new List<string>();
            /// <summary>
            /// This is a plain delegate field, so assigning to it replaces all existing
            /// subscribers. TechtreeManager uses -= followed by += to keep a single handler.
            /// </summary>
            public Action<TechtreeNode> OnResearchComplete;
            public delegate void ProgressChangedEvent(float _progress);
            public event ProgressChangedEvent OnResearchProgress;
            public UnityEngine.UIElements.VisualElement nodeElement;

            public Vector2 position;
            public Vector2 worldPosition;

            public TechtreeNode()
            {
                guid = Guid.NewGuid().ToString();
            }
            public TechtreeNode(TechtreeRuntimeData.RuntimeTechtreeNode _runtimeNode)
            {
                guid = _runtimeNode.guid;
                techID = _runtimeNode.techID;
                techColor = _runtimeNode.techColor;
                unlocked = _runtimeNode.unlocked;
                researched = _runtimeNode.researched;
                researchTime = _runtimeNode.researchTime;
                ResearchProgress = _runtimeNode.researchProgress;
                position = _runtimeNode.position;
                worldPosition = _runtimeNode.worldPosition;
                foreach (var connectTechID in _runtimeNode.unlocksTechID)
                {
                    unlocksTechID.Add(connectTechID);
                }
            }
            /// <summary>
            /// The method returns to its caller at the first await. The rest of the countdown runs
            /// as continuations after each Task.Yield, so callers cannot await completion and must
            /// rely on the callbacks instead.
            /// </summary>
            public async void StartResearch(Techtree _parentTechtree)
            {
                // Setting this flag makes TechtreeManager refuse any other research in the same
                // tree until this one finishes.
                _parentTechtree.researchInProgress = true;
                _researchProgress = researchTime;
                // For example, a researchTime of 3 at 60 frames per second subtracts about 0.0167
                // per frame and finishes after about 180 frames. A researchTime of 0 skips the
                // loop and completes at once.
                while (_researchProgress > 0)
                {
                    _researchProgress -= Time.deltaTime;
                    OnResearchProgress?.Invoke(_researchProgress);
                    await Task.Yield();
                }

                researched = true;
                OnResearchComplete?.Invoke(this);
                // The flag is cleared only after OnResearchComplete has run, so a completion
                // handler that tries to start another research in this tree is still refused.
                _parentTechtree.researchInProgress = false;

                List<TechtreeNode> unlockedTechs = new List<TechtreeNode>();

                // Every node whose techID matches an entry is unlocked, including nodes that were
                // already unlocked. A node matched by duplicate IDs is added to the list once per
                // match.
                for (int i = 0; i < _parentTechtree.techtreeNodes.Count; i++)
                {
                    for (int j = 0; j < unlocksTechID.Count; j++)
                    {
                        if (_parentTechtree.techtreeNodes[i].techID == unlocksTechID[j])
                        {
                            _parentTechtree.techtreeNodes[i].unlocked = true;
                            unlockedTechs.Add(_parentTechtree.techtreeNodes[i]);
                        }
                    }
                }

                // Subscribers receive the list even when it is empty.
                _parentTechtree.onTechUnlocked?.Invoke(unlockedTechs);
            }
        }
        /// <summary>
        /// The default canvas is 500 by 500. TechtreeUIBuilder sizes its node canvas from this
        /// value on the initial data object.
        /// </summary>
        public Rect nodeCanvasRect = new Rect(0, 0, 500, 500);
        public bool researchInProgress;

        public List<TechtreeNode> techtreeNodes = new List<TechtreeNode>();

        public Action<List<TechtreeNode>> onTechUnlocked;

        /// <summary>
        /// This is the saved form of a tree. A null source returns early, leaving title and
        /// description null and techtreeData as the empty list from its initializer.
        /// </summary>
        public class TechtreeRuntimeData : SerializableDataObject
        {
            public TechtreeRuntimeData(Techtree _data)
            {
                if (_data == null)
                {
                    return;
                }

                techtreeData = new List<RuntimeTechtreeNode>();
                title = _data.title;
                description = _data.description;

                foreach (var item in _data.techtreeNodes)
                {
                    // Null nodes are skipped, so the snapshot can hold fewer entries than
                    // techtreeNodes.
                    if (item == null)
                        continue;

                    techtreeData.Add(new RuntimeTechtreeNode(item));
                }
            }
            public string title;
            public string description;
            public List<RuntimeTechtreeNode> techtreeData = new List<RuntimeTechtreeNode>();

            public class RuntimeTechtreeNode
            {
                public string guid;
                public string techID;
                public Color techColor;
                public bool unlocked;
                public bool researched;
                public int researchTime;
                public float researchProgress;

                public Vector2 position;
                public Vector2 worldPosition;

                public class RuntimeResearchCost
                {
                    public string techtreeResource;
                    public int costs;
                    public RuntimeResearchCost()
                    {

                    }
                    public RuntimeResearchCost(TechtreeNode.ResearchCost _value)
                    {
                        // When the resource reference does not test true, techtreeResource stays
                        // null, but costs is still copied.
                        if (_value.techtreeResource)
                        {
                            // A cost refers to its resource by initialGuid instead of by object
                            // reference.
                            techtreeResource = _value.techtreeResource.initialGuid;
                        }
                        costs = _value.costs;
                    }
                }

                public List<RuntimeResearchCost> researchCosts = new List<RuntimeResearchCost>();

                public List<string> unlocksTechID = new List<string>();

                public RuntimeTechtreeNode(TechtreeNode _node)
                {
                    guid = _node.guid;
                    techID = _node.techID;
                    techColor = _node.techColor;
                    unlocked = _node.unlocked;
                    researched = _node.researched;
                    researchTime = _node.researchTime;
                    researchProgress = _node.ResearchProgress;

                    foreach (var researchCost in _node.researchCosts)
                    {
                        if (researchCost == null)
                            continue;

                        // Costs without a resource are left out of the snapshot entirely.
                        if (researchCost.techtreeResource == null)
                            continue;

                        researchCosts.Add(new RuntimeResearchCost(researchCost));
                    }
                    position = _node.position;
                    worldPosition = _node.worldPosition;
                    foreach (var connectTechID in _node.unlocksTechID)
                    {
                        unlocksTechID.Add(connectTechID);
                    }
                }
            }
        }

        public TechtreeNode GetTechNode(string _techID)
        {
            // Returns the first node with a matching ID, or null when none matches.
            return techtreeNodes.Find(x => x.techID == _techID);
        }

        public override SerializableDataObject GetSerializedData()
        {
            return new TechtreeRuntimeData(this);
        }

        /// <summary>
        /// The whole node list is replaced, so any references to earlier TechtreeNode objects, and
        /// the handlers attached to them, are not carried over. nodeCanvasRect keeps its current
        /// value.
        /// </summary>
        public override void SetSerializedData(object _data)
        {
            var serializedData = _data as TechtreeRuntimeData;
            techtreeNodes = new List<TechtreeNode>();
            title = serializedData.title;
            description = serializedData.description;

            for (int i = 0; i < serializedData.techtreeData.Count; i++)
            {
                TechtreeNode node = new TechtreeNode(serializedData.techtreeData[i]);
                techtreeNodes.Add(node);
            }
        }
    }
}
