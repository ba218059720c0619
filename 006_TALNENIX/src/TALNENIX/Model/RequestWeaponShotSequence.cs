/*
 * Serializable step of a weapon shot sequence: its activation time, the id of the next step, its
 * bullet origins and its spread.
 */
using TALNENIX.Common;
using Welnoria.Attributes;
using UnityEngine;

namespace TALNENIX.Model
{
    [System.Serializable]
    public class RequestWeaponShotSequence
    {
        public float activationTime;
        public int nextSequenceID = -1;
        public BulletOriginSet[] bulletOriginColletion;
        public float spread;
    }
}
