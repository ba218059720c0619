/*
 * Data object that holds localized dialogue lines and a float delayAfterSay, which defaults to 3.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;
using Welnoria;
using Welnoria.Attributes;


namespace TALNENIX.Model
{
    public class DialogueData : DataObject
    {
        // Dialogue Lines
        public List<LocalizedString> dialogueLines;
        public float delayAfterSay = 3f;
    }
}
