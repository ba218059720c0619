/*
 * Unity ScriptableObject that only holds a list of Sprite references.
 */
using System.Collections.Generic;
using UnityEngine;
using Welnoria;
using Welnoria.Attributes;


namespace TALNENIX.Model
{
    public class DialougeSpriteCollectionSO : ScriptableObject
    {
        public List<Sprite> Sprites;
    }
}
