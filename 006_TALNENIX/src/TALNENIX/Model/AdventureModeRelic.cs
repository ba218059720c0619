/*
 * Relic definitions register in a static cache keyed by RelicType when Unity enables them and
 * remove their type's entry on destroy. Lookups therefore see only loaded assets, and each type
 * maps to at most one relic. Granting a relic wraps it in a RelicActor and adds it to the hero
 * held by the HeroManager singleton.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.World;
using Welnoria.Localization;
using Dradaria;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.Serialization;


namespace TALNENIX.Model
{
    [Serializable]
    public class AdventureModeRelic : ScriptableObject
    {
        protected static readonly Dictionary<RelicType, AdventureModeRelic> CachedObjects = new();

        public static AdventureModeRelic GetRelicByType(RelicType type)
        {
            if (CachedObjects.TryGetValue(type, out var relic))
            {
                return relic;
            }

            return null;
        }

        public static List<AdventureModeRelic> GetAllRelic()
        {
			return CachedObjects.Values.ToList();
		}

        public RelicType type;
        public Sprite icon;
        [FormerlySerializedAs("name")] public UILocalization title;
        public UILocalization desc;

        protected virtual void AddRelicToHero()
        {
            // Outside play mode nothing is granted; otherwise the relic is added with equippedAt
            // 0.
            if (!Application.isPlaying)
            {
                return;
            }

            AddRelicToHero(0);
        }

        public virtual void AddRelicToHero(int equippedAt)
        {
            MMSingleton<HeroManager>.Instance.Hero.AddRelic(new RelicActor(this, equippedAt));
        }

        protected void OnEnable()
        {
            // A second relic of the same type is not cached: the first one stays and a warning is
            // logged.
            if (!CachedObjects.TryAdd(type, this))
            {
                D.Warn($"Same Type Relic is Registered: {title}");
            }
        }

        protected void OnDestroy()
        {
            if (CachedObjects.ContainsKey(type))
            {
                CachedObjects.Remove(type);
            }
        }
    }
}
