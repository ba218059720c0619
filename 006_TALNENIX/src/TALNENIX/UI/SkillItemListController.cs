/*
 * Rebuilds the equipped-skill list from the saved dungeon cache whenever it is drawn, and whenever
 * AdventureModeUpdateEvent fires while the component is enabled. Each equipped skill is looked up
 * in SkillManager by type and level. Skills without a matching asset become null entries that the
 * view skips. Registering in OnEnable and unregistering in OnDisable keeps a disabled list from
 * redrawing.
 */
using TALNENIX.Manager;
using TALNENIX.Model;
using UnityEngine;
using Random = UnityEngine.Random;
using System.Linq;
using Cysharp.Threading.Tasks;
using MyBox;

namespace TALNENIX.UI
{
    [RequireComponent(typeof(SkillItemListView))]
    public class SkillItemListController : MonoBehaviour
    {
        public SkillItemListView skillItemListView;

        public virtual void Draw()
        {
            if (!skillItemListView)
            {
                // Falls back to the sibling component, which RequireComponent makes present.
                skillItemListView = GetComponent<SkillItemListView>();
            }
            
            if (skillItemListView)
            {
                var dungeonDataList = TALNENIXSaveLoadManager.Instance.LocalStorage.Get(Common.LocalSaveKey.ADVENTURE_DUNGEON_CACHE, new AdventureDungeonCache());
                var wrapperList = dungeonDataList.HeroState.EquippedSkills.Select(x =>
                {
                    if (SkillManager.Instance.TryFindSkillSoByTypeAndLevel(x.Type, x.Level, out var skillSO))
                    {
                        return new SkillItemDataWrapper()
                        {
                            heroSkillData = skillSO
                        };
                    }

                    // Null entries stay in the list and count toward skills.Count in
                    // SkillItemListView.UpdateView.
                    return null;
                }).ToList();
                
                skillItemListView.UpdateView(wrapperList);
            }
        }

        protected virtual void OnUpdate()
        {
            Draw();
        }

        protected void OnEnable()
        {
            AdventureModeUpdateEvent.Register(OnUpdate);
        }
        
        protected void OnDisable()
        {
            AdventureModeUpdateEvent.Unregister(OnUpdate);
        }
    }
}
