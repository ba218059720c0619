/*
 * Keeps a row of EquippedSkillSlot copies, one for each equipped hero skill. The HeroSkillHandler
 * is looked up lazily from the current hero. Awake builds the first set of slots. Every
 * SkillHandlerUpdateEvent while the display is enabled destroys all slots and builds them again
 * from equippedSkills.
 */
using System.Collections.Generic;
using TALNENIX.Manager;
using TALNENIX.World;
using Welnoria;
using Welnoria.Attributes;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
  public class WduEquippedSkillDisplay : MonoBehaviour
  {
    public EquippedSkillSlot slotPrefab;
    public Transform skillParent;

    protected HeroSkillHandler _skillHandler;

    public List<EquippedSkillSlot> slotContainer;

    public HeroSkillHandler SkillHandler
    {
      get
      {
        // The handler is only cached once found. While no hero exists this returns null without
        // caching, and the lookup is tried again on the next access.
        if (_skillHandler == null)
        {
          if (MMSingleton<HeroManager>.Instance.Hero == null)
          {
            return null;
          }
          _skillHandler = MMSingleton<HeroManager>.Instance.Hero.FindAbility<HeroSkillHandler>();
        }

        return _skillHandler;
      }
    }

    protected virtual void Awake()
    {
      slotContainer = new List<EquippedSkillSlot>();
      DrawInventoryContent();
    }

    protected virtual void DrawInventoryContent()
    {
      // With no hero, no slots are built, and any existing slots stay.
      if (SkillHandler == null)
      {
        return;
      }

      if (slotContainer != null)
      {
        ClearSlots();
      }

      var equippedSkillCapacity = SkillHandler.equippedSkills.Count;
      for (var i = 0; i < equippedSkillCapacity; i++)
      {
        // The loop runs over every index, and DrawSlot skips null entries. Names keep the list
        // index, so skills at 0 and 2 give "Slot 0" and "Slot 2".
        DrawSlot(i);
      }
    }

    protected virtual void DrawSlot(int idx)
    {
      var skill = SkillHandler.equippedSkills[idx];
      
      if (skill == null)
      {
        return;
      }
      
      var slot = Instantiate(slotPrefab);
      slot.gameObject.SetActive(true);
      slot.transform.SetParent(skillParent);
      // SetParent keeps the world transform by default, which can change the local scale, so the
      // scale is reset to one.
      slot.transform.localScale = Vector3.one;
      slot.name = "Slot " + idx;
      slot.SetData(skill);

      slotContainer.Add(slot);
    }

    protected virtual void ClearSlots()
    {
      foreach (var skill in slotContainer)
      {
        // Destroy is not allowed outside play mode, so the editor path destroys the slots
        // immediately instead.
        if (!Application.isPlaying)
        {
          DestroyImmediate(skill.gameObject);
        }
        else
        {
          Destroy(skill.gameObject);
        }
      }
      // Clearing at once keeps destroyed slots out of the list, even though Destroy only takes
      // effect at the end of the frame.
      slotContainer.Clear();
    }

    protected virtual void OnSkillHandlerUpdate(HeroSkill skill, List<HeroSkill> equipped)
    {
      // The arguments are ignored. Every update rebuilds the full set of slots.
      DrawInventoryContent();
    }


    protected virtual void OnEnable()
    {
      SkillHandlerUpdateEvent.Register(OnSkillHandlerUpdate);
    }

    protected virtual void OnDisable()
    {
      SkillHandlerUpdateEvent.Unregister(OnSkillHandlerUpdate);
    }
  }
}
