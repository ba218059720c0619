/*
 * Serializable bullet spawn point with a 2D position, a rotation, and a direction flag
 * isBulletDirectionWeaponToOrigin that defaults to false.
 */
using System;
using TALNENIX.Common;
using TALNENIX.Manager;
using Welnoria;
using Welnoria.Attributes;
using Welnoria.Techtree;
using UnityEngine;
using UnityEngine.Events;
using MoreMountains.InventoryEngine;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using R3;
using Cysharp.Threading.Tasks;
using MyBox;
using UnityEngine.Localization;


namespace TALNENIX.Model
{
    [Serializable]
    public class BulletSpawnOrigin
    {
        public Vector2 position;
        public float rotation;
        public bool isBulletDirectionWeaponToOrigin = false;
    }
}
