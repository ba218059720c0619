/*
 * An info NPC that, on each frame while no tutorial is running and its dialogue displayer is not
 * already playing, refreshes its state and asks the displayer to say a random idle dialogue when
 * idle. Two helpers count the unlocked contract nodes whose entry in the tree's runtime clone is
 * not yet researched, and one of them also requires the tree's cost check to pass. Interaction
 * only plays the selected feedbacks when the object is interactable.
 */
using System.Collections.Generic;
using TALNENIX.Manager;
using TALNENIX.Model;
using Welnoria;
using UnityEngine;

namespace TALNENIX.World
{
    public class ContractorNPC : InfoNPC
    {
        public enum ContractorState
        {
            Idle
        }

        public ContractorState contractorState;

        public DataLibrary contractDataLibrary;
        public ContractTree contractTree;


        public NPCDialogueDisplayer dialogueDisplayer;
        public DataLibrary dataLibrary;

        public List<DialogueData> idleDialogues;

        /// <summary>
        /// Runs every frame, but the displayer reports playing until a whole dialogue set and its
        /// after-say delay have ended, so a new random idle dialogue starts only after the previous
        /// one finishes.
        /// </summary>
        protected virtual void Update()
        {
            if (TutorialManager.Instance.isTutorialRunning)
            {
                return;
            }

            if (dialogueDisplayer && dialogueDisplayer.IsPlaying)
            {
                return;
            }

            UpdateContractorState();

            var state = contractorState;
            switch (state)
            {
                case ContractorState.Idle: CaseIdle();
                    break;
            }
        }

        /// <summary>
        /// Always resolves to Idle here; a subclass can override it to pick another state before
        /// the switch in Update reads it.
        /// </summary>
        protected virtual void UpdateContractorState()
        {
            contractorState = ContractorState.Idle;
        }

        /// <summary>
        /// Looks up each unlocked node ID in the runtime clone and reads the researched flag from
        /// there. Example: three unlocked IDs, one of them researched, give 2.
        /// </summary>
        protected virtual int CheckNumberOfContracts()
        {
            var ids = contractTree.GetUnlockedNodeIDs();

            var numberNotYetResearched = 0;

            var clone = contractTree.runtimeClone as ContractTree;
            for (var i = 0; i < ids.Count; i++)
            {
                var data = clone.GetTechNode(ids[i]);
                if (!data.researched)
                {
                    numberNotYetResearched++;
                }
            }

            return numberNotYetResearched;
        }

        /// <summary>
        /// Does the same walk as CheckNumberOfContracts, but a node counts only if it is
        /// unresearched and contractTree.CheckCost accepts its ID, so the result never exceeds that
        /// count.
        /// </summary>
        protected virtual int CheckNumberOfValidContracts()
        {
            var ids = contractTree.GetUnlockedNodeIDs();

            var numberNotYetResearched = 0;

            var clone = contractTree.runtimeClone as ContractTree;
            for (var i = 0; i < ids.Count; i++)
            {
                var data = clone.GetTechNode(ids[i]);
                if (!data.researched && contractTree.CheckCost(ids[i]))
                {
                    numberNotYetResearched++;
                }
            }

            return numberNotYetResearched;
        }

        /// <summary>
        /// Returns quietly on a missing displayer or a null or empty idle list, so SayRandom never
        /// receives an empty list from here.
        /// </summary>
        protected virtual void CaseIdle()
        {
            if (dialogueDisplayer == null)
            {
                return;
            }

            if (idleDialogues == null)
            {
                return;
            }

            if (idleDialogues.Count == 0)
            {
                return;
            }

            dialogueDisplayer.SayRandom(idleDialogues);
        }

        /// <summary>
        /// Unlike the base version, this plays the feedbacks without first checking whether they
        /// are already playing.
        /// </summary>
        public override void OnInteract()
        {
            if (!Interactable)
            {
                return;
            }

            selectedFeedbacks?.PlayFeedbacks();
        }
    }
}
