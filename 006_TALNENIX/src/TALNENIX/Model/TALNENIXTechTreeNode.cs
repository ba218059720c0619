/*
 * A serializable tech-tree node. It holds an id, display assets, a visibility variable, an order,
 * unlock and research flags, costs, the ids it unlocks, and layout positions. The unlocked getter
 * combines the stored flag with the visibility clone until the node is researched. The copy
 * constructor is used when ContractTree clones nodes. Research costs, and the equipment grant
 * settings at the end, are plain serializable records.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Localization;
using TALNENIX.Common;
using TALNENIX.Manager;
using Welnoria;
using Welnoria.Attributes;
using Welnoria.Techtree;
using R3;
using Object = UnityEngine.Object;
using UnityEngine.UIElements;


namespace TALNENIX.Model
{
    [Serializable]
    public class TALNENIXTechTreeNode
    {
        public delegate void ProgressChangedEvent(float _progress);


        public string techID;
        public Sprite techIcon;
        public LocalizedString TechTitle;
        public LocalizedString TechDesc;

        public UIOnOffVariable visibility;
        public int order;


        /// <summary>
        /// The raw flag; code outside the class sees it only through the unlocked property.
        /// </summary>
        [SerializeField] bool _unlocked = false;

        /// <summary>
        /// With _unlocked true, a visibility clone whose IsEnable is false, and researched false,
        /// the result is false. Once researched is true, the result is true. Without a visibility
        /// variable or clone, the stored flag is returned as is.
        /// </summary>
        public bool unlocked
        {
            get
            {
                var retVal = _unlocked;
                if (visibility != null && !researched)
                {
                    var copiedVisibility = visibility.runtimeClone as UIOnOffVariable;
                    if (copiedVisibility != null)
                    {
                        retVal = retVal && copiedVisibility.IsEnable;
                    }
                }

                return retVal;
            }
            set { _unlocked = value; }
        }


        public bool researched;


        public Action<TALNENIXTechTreeNode> OnResearchComplete;


        ProgressChangedEvent OnResearchProgress;


        public List<TALNENIXTechTreeResearchCost>
            researchCosts = new List<TALNENIXTechTreeResearchCost>();


        public List<string> unlocksTechID = new List<string>();


        public VisualElement nodeElement = null;


        public Vector2 position;
        public Vector2 worldPosition;


        public TALNENIXTechTreeNode()
        {
        }


        /// <summary>
        /// unlocked is copied through the getter, so the copy stores false when other's visibility
        /// clone hides it, even if other._unlocked is true. Events and nodeElement are not copied.
        /// The lists are new, but they hold the same cost objects.
        /// </summary>
        public TALNENIXTechTreeNode(TALNENIXTechTreeNode other)
        {
            techID = other.techID;
            techIcon = other.techIcon;
            TechTitle = other.TechTitle;
            TechDesc = other.TechDesc;
            visibility = other.visibility;
            order = other.order;
            unlocked = other.unlocked;
            researched = other.researched;
            unlocksTechID = new List<string>(other.unlocksTechID);
            researchCosts = new List<TALNENIXTechTreeResearchCost>(other.researchCosts);
            position = other.position;
            worldPosition = other.worldPosition;
        }
    }


    [Serializable]
    public class TALNENIXTechTreeResearchCost
    {
        public TechtreeResources techtreeResource;
        /// <summary>
        /// An int compared with, and subtracted from, the resource's value by CheckCost and
        /// ConsumeCost.
        /// </summary>
        public int costs;
    }


    [Serializable]
    public sealed class ToGiveEquipmentData
    {
        public EquipmentData equipmentData;
        public TechtreeResources techtreeResources;
        public int count;
        /// <summary>
        /// Without edits, an entry grants level 1 at Normal rarity, with IsEquipAuto true.
        /// </summary>
        public int level = 1;
        public RarityType rarity = RarityType.Normal;
        public bool IsEquipAuto = true;
    }
}
