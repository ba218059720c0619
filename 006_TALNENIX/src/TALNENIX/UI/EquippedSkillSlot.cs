/*
 * One equipped-skill icon. SetData binds a HeroSkill and writes its level label, and Update then
 * keeps the icon sprite and progress bar in step with that skill every frame.
 */
using TALNENIX.World;
using Welnoria;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace TALNENIX.UI
{
  public class EquippedSkillSlot : MonoBehaviour
  {
    public HeroSkill skill;
    public Image icon;

    public MMProgressBar progress;

    public Text levelText;


    public void SetData(HeroSkill skill)
    {
      this.skill = skill;

      // An upgraded skill shows UpgradeCount plus one, so UpgradeCount 2 reads "Lv.3". Otherwise
      // the level on the skill asset is shown.
      if (this.skill.UpgradeCount > 0)
      {
        levelText.text = "Lv." + (this.skill.UpgradeCount + 1);
      }
      else
      {
        levelText.text = "Lv." + this.skill.skillSo.level;
      }
    }

    protected void Update()
    {
      if (skill == null) 
      {
        return;
      }
      
      // The sprite is assigned only when it differs, which avoids writing the same sprite every
      // frame.
      if (icon.sprite != skill.skillSo.icon)
      {
        icon.sprite = skill.skillSo.icon;
      }

      progress.UpdateBar01(skill.skillProgress);
    }
  }
}
