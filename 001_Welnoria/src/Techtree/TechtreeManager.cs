/*
 * Starts research on a techtree node and reports the result through event assets and optional
 * logic graphs. Trees are looked up by title and type on the related library object. The initial
 * data object supplies research costs, and the runtime object supplies unlock and progress state.
 * A start is refused when a resource is short, the tree already has research in progress, or the
 * node is not unlocked. Otherwise the costs are deducted and the node's StartResearch is called.
 * Completion and unlock notifications reach OnResearchComplete and OnTechUnlocked through handlers
 * attached to the node and tree on each attempt.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Welnoria.Events;
namespace Welnoria.Techtree
{
    public class TechtreeManager : DataObject
    {
        public TechtreeEvents OnStartResearch;
        public TechtreeEvents OnResearchComplete;
        public TechtreeEvents OnTechUnlocked;
        public TechtreeEvents OnStartResearchFailed;
        public Logic.TechtreeGraph startResearchLogic;
        public Logic.TechtreeGraph researchCompleteLogic;
        public Logic.TechtreeGraph techUnlockedLogic;
        public Logic.TechtreeGraph startResearchFailedLogic;
        /// <summary>
        /// Passing the tree object skips the runtime lookup by title. The initial tree is still
        /// found by the object's title and type.
        /// </summary>
        public Techtree.TechtreeNode ResearchTechInTechtree(Techtree _techtree, string _techNodeID)
        {
            return ResearchTechInTechtree(_techtree.GetType(), _techtree.title, _techNodeID, _techtree);
        }
        public Techtree.TechtreeNode ResearchTechInTechtree(Type _techtreeType, string _techtreeTitle, string _techNodeID)
        {
            return ResearchTechInTechtree(_techtreeType, _techtreeTitle, _techNodeID, null);
        }
        /// <summary>
        /// Returns the runtime node whose research started, or null when the tree is missing or the
        /// start is refused.
        /// </summary>
        Techtree.TechtreeNode ResearchTechInTechtree(Type _techtreeType, string _techtreeTitle, string _techNodeID, Techtree _techtree)
        {
            Techtree _initialTechtree = relatedLibraryObject.GetInitialDataObjectByTitle(_techtreeTitle, _techtreeType) as Techtree;
            if (_techtree == null)
            {
                _techtree = relatedLibraryObject.GetRuntimeDataObjectByTitle(_techtreeTitle, _techtreeType) as Techtree;

                if (_techtree == null)
                {
                    Debug.Log("No techtree with name: " + _techtreeTitle + " found");
                    return null;
                }
            }

            // Removing the handler before adding it keeps a single subscription across repeated
            // calls. The handler is attached even when the start is then refused.
            _techtree.onTechUnlocked -= TechUnlockedHandler;
            _techtree.onTechUnlocked += TechUnlockedHandler;

            Techtree.TechtreeNode _runtimeTech = _techtree.GetTechNode(_techNodeID);
            Techtree.TechtreeNode _initialTech = _initialTechtree.GetTechNode(_techNodeID);

            // Costs come from the initial node. A node without costs skips payment and reaches
            // only the state check below.
            if (_initialTech.researchCosts != null && _initialTech.researchCosts.Count > 0)
            {
                bool canResearch = true;
                for (int i = 0; i < _initialTech.researchCosts.Count; i++)
                {
                    var resourceToCheck = _initialTech.researchCosts[i].techtreeResource.GetRuntimeDataObject() as TechtreeResources;

                    // Every cost is checked before any is paid. For example, costs of 30 and 20
                    // against holdings of 50 and 10 refuse the start without changing either
                    // value.
                    if (resourceToCheck.value < _initialTech.researchCosts[i].costs)
                    {
                        canResearch = false;
                    }
                }

                // Resources are paid only when the tech is unlocked and no research is in
                // progress, so a refused research spends nothing.
                if (canResearch && _techtree.researchInProgress == false && _runtimeTech.unlocked == true)
                {
                    for (int i = 0; i < _initialTech.researchCosts.Count; i++)
                    {
                        var resourceToCheck = _initialTech.researchCosts[i].techtreeResource.GetRuntimeDataObject() as TechtreeResources;

                        // Each deduction goes through the value setter, so OnValueChanged and
                        // TechtreeResourceEvent fire once for each paid resource.
                        resourceToCheck.value -= _initialTech.researchCosts[i].costs;
                    }
                }
                else
                {
                    OnStartResearchFailed?.Raise(new TechtreeEventData(_runtimeTech));
                    startResearchFailedLogic?.ExecuteGraph();
                    return null;
                }
            }

            // For a node with costs, these conditions were already checked before payment. For a
            // node without costs, this is the only check.
            if (_techtree.researchInProgress == false && _runtimeTech.unlocked == true)
            {
                _runtimeTech.StartResearch(_techtree);
                _runtimeTech.OnResearchComplete -= ResearchCompleteHandler;
                _runtimeTech.OnResearchComplete += ResearchCompleteHandler;
                // OnStartResearch is raised after StartResearch has returned, when the tree's
                // researchInProgress flag is already set.
                OnStartResearch?.Raise(new TechtreeEventData(_runtimeTech));
                startResearchLogic?.ExecuteGraph();
                return _runtimeTech;
            }

            OnStartResearchFailed?.Raise(new TechtreeEventData(_runtimeTech));
            startResearchFailedLogic?.ExecuteGraph();
            return null;
        }
        public Techtree.TechtreeNode GetTechNode(Type _techtreeType, string _techtreeTitle, string _techNodeID)
        {
            Techtree _techtreeResult = relatedLibraryObject.GetRuntimeDataObjectByTitle(_techtreeTitle, _techtreeType) as Techtree;

            if (_techtreeResult == null)
            {
                Debug.Log("No techtree with name: " + _techtreeTitle + " found");
                return null;
            }

            return _techtreeResult.GetTechNode(_techNodeID);
        }

        public List<Techtree.TechtreeNode> GetAllTechNodes(Type _techtreeType, string _techtreeTitle)
        {
            Techtree _techtreeResult = relatedLibraryObject.GetRuntimeDataObjectByTitle(_techtreeTitle, _techtreeType) as Techtree;

            if (_techtreeResult != null)
            {
                return _techtreeResult.techtreeNodes;
            }

            return null;
        }

        public Techtree GetTechtree(Type _techtreeType, string _techtreeTitle)
        {
            Techtree _techtreeResult = relatedLibraryObject.GetRuntimeDataObjectByTitle(_techtreeTitle, _techtreeType) as Techtree;
            
            if (_techtreeResult != null)
            {
                return _techtreeResult;
            }
            
            return null;
        }
       public Techtree GetInitialTechtree(Type _techtreeType, string _techtreeTitle)
        {
            Techtree _techtreeResult = relatedLibraryObject.GetInitialDataObjectByTitle(_techtreeTitle, _techtreeType) as Techtree;
            
            if (_techtreeResult != null)
            {
                return _techtreeResult;
            }
            
            return null;
        }

        void ResearchCompleteHandler(Techtree.TechtreeNode _eventData)
        {
            OnResearchComplete?.Raise(new TechtreeEventData(_eventData));
            researchCompleteLogic?.ExecuteGraph();
        }
        void TechUnlockedHandler(List<Techtree.TechtreeNode> _eventData)
        {
            OnTechUnlocked?.Raise(new TechtreeEventData(_eventData));
            techUnlockedLogic?.ExecuteGraph();
        }

        /// <summary>
        /// All four event assets are required. The logic graphs are optional because every call to
        /// them uses a null check.
        /// </summary>
        public override bool IsValid()
        {
            if (OnStartResearch == null)
                return false;

            if (OnResearchComplete == null)
                return false;
            
            if (OnTechUnlocked == null)
                return false;
            
            if (OnStartResearchFailed == null)
                return false;

            return true;
        }

    }
}
