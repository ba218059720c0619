/*
 * Test hook that builds the dialogue UI from the prefab first and only then starts the dialogue at
 * nodeName.
 */
using TALNENIX.Manager;
using UnityEngine;

namespace Test
{
    public class DialogueTester : MonoBehaviour
    {
        public string nodeName = "Hero";
        public GameObject dialogueUIPrefab;

        protected virtual void DrawDialogue()
        {
            DialogueManager.Instance.DrawDialogue(dialogueUIPrefab);
            DialogueManager.Instance.StartDialogue(nodeName);
        }
    }
}
