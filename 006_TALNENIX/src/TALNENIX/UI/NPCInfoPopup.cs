/*
 * Fills an NPC info popup from the initial data record that DataLibrary returns for the NPC's
 * initialGuid and runtime type, not from the passed instance. The icon, title, description and
 * ability views are each optional and skipped when unassigned. A text whose localized entry is
 * empty shows "???".
 */
using TALNENIX.Model;
using Welnoria;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    public class NPCInfoPopup : BasePopup
    {
        public DataLibrary dataLibrary;

        public Image icon;
        public Text title;
        public Text desc;
        public Text ability;

        /// <summary>
        /// npc is passed by ref but only read; its initialGuid and runtime type pick the record
        /// that supplies every shown value.
        /// </summary>
        public virtual void SetUp(ref NpcData npc)
        {
            var npcInfo = dataLibrary.GetInitialDataObjectByGuid(npc.initialGuid, npc.GetType()) as NpcData;

            if (icon)
            {
                icon.sprite = npcInfo.icon;
            }

            if (title)
            {
                if (npcInfo.npcTitle.IsEmpty)
                {
                    title.text = "???";
                }
                else
                {
                    title.text = npcInfo.npcTitle.GetLocalizedString();
                }
            }

            if (desc)
            {
                if (npcInfo.npcDesc.IsEmpty)
                {
                    desc.text = "???";
                }
                else
                {
                    desc.text = npcInfo.npcDesc.GetLocalizedString();
                }
            }

            if (ability)
            {
                if (npcInfo.npcAbility.IsEmpty)
                {
                    ability.text = "???";
                }
                else
                {
                    ability.text = npcInfo.npcAbility.GetLocalizedString();
                }
            }
        }
    }
}
