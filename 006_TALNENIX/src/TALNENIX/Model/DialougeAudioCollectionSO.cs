/*
 * Unity ScriptableObject that only holds a list of AudioClip references.
 */
using System.Collections.Generic;
using UnityEngine;
using Welnoria;
using Welnoria.Attributes;


namespace TALNENIX.Model
{
    public class DialougeAudioCollectionSO : ScriptableObject
    {
        public List<AudioClip> AudioClips;
    }
}
