/*
 * Asset holding a target frame rate (default 60) and the build version.
 */
using UnityEngine;

namespace TALNENIX.Config
{
    public class AppConfig : ScriptableObject
    {
        public int TargetFrameRate = 60;

        public string Version => Application.version;
    }
}
