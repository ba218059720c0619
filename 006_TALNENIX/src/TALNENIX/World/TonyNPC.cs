/*
 * An info NPC that holds a discount value and an index and can pass a message to a
 * TonyDialogueDisplayer, adding the discount only when the index is 0. SetDialogueIndex picks a
 * random position in keyList, with the range chosen by the discount value.
 */
using System.Collections.Generic;
using TALNENIX.Manager;
using TALNENIX.Model;
using TALNENIX.UI;
using Welnoria;
using UnityEngine;

namespace TALNENIX.World
{
    public class TonyNPC : InfoNPC
    {
        public List<string> keyList;

        public DataLibrary dataLibrary;
        public TonyDialogueDisplayer dialogueDisplayer;

        public string dialogueText;

        private double currentDiscountValue = 0;
        private int currentIndex = 0;


        private void Initialize()
        {
            currentIndex = 0;
            currentDiscountValue = 0;
        }

        private void Update()
        {
            if (TutorialManager.Instance.isTutorialRunning)
            {
                return;
            }
        }

        /// <summary>
        /// Does nothing without a displayer or a key list.
        /// </summary>
        private void UpdateDialogue(string dialogue)
        {
            if (dialogueDisplayer == null || keyList == null)
            {
                return;
            }

            if (currentIndex == 0)
            {
                dialogueDisplayer.Say(dialogue, currentDiscountValue);
            }
            else
            {
                dialogueDisplayer.Say(dialogue);
            }
        }

        /// <summary>
        /// Unity's integer Random.Range excludes its maximum. Example with five keys: a discount of
        /// 0 or less, or from 15 up to under 20, gives 1 to 3; above 0 and under 15 gives 3 or 4;
        /// 20 or more gives 0 to 3.
        /// </summary>
        private int SetDialogueIndex()
        {
            if (currentDiscountValue <= 0)
            {
                return Random.Range(1, keyList.Count - 1);
            }

            if (currentDiscountValue < 15)
            {
                return Random.Range(keyList.Count - 2, keyList.Count);
            }

            if (currentDiscountValue < 20)
            {
                return Random.Range(1, keyList.Count - 1);
            }

            return Random.Range(0, keyList.Count - 1);
        }

    }
}
