/*
 * Label for a single techtree resource count. Reset shows 0, and Show writes the count with group
 * separators and ignores the guid.
 */
using Welnoria.Techtree;
using UnityEngine;
using TMPro;
using Dradaria;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    public class TechtreeResourceCounter : MonoBehaviour
    {
        public TechtreeResources targetResource;
        public UnityEngine.UI.Text counterText;
	
        public virtual void Reset(){
            if (counterText)
            {
                counterText.text = "0";
            }
        }

        public virtual void Show(string guid, int count)
        {
            if(counterText){
                // Example: 1234567 shows as "1,234,567" under an English culture.
                counterText.text = count.ToString("N0");
            }
        }
    }
}
