/*
 * Carries one skill asset into SkillItemListView, which skips entries without one.
 */
using TALNENIX.Model;

namespace TALNENIX.UI
{
    public class SkillItemDataWrapper 
    {
        public SkillBaseSO heroSkillData;
    }
}
