/*
 * Opens the stored url via Application.OpenURL whenever Open is called.
 */
using UnityEngine;

namespace TALNENIX.Common
{
    public class OpenURL : MonoBehaviour
    {
        public string url;

        public void Open()
        {
            Application.OpenURL(url);
        }
    }
}
