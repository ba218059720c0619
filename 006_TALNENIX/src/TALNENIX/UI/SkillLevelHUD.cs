/*
 * Shows a skill level as stars. The first maxLevel stars are active; stars below level are fully
 * opaque, and the rest are transparent but keep their slot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TALNENIX.UI
{
    public class SkillLevelHUD : MonoBehaviour
    {
        public List<GameObject> stars = new List<GameObject> ();
        public int level = 1;
        public int maxLevel = 3;
        
        public virtual void SetUp(int level, int maxLevel)
        {
            this.level = level;
            this.maxLevel = maxLevel;

            DrawLevelIcons();
        }
        
        protected virtual void DrawLevelIcons()
        {
            foreach (var star in stars) {
                star.SetActive(false);
            }
            
            // maxLevel must not exceed stars.Count, or stars[i] throws. For example, level 1 with
            // maxLevel 3 activates three stars and makes only the first one visible.
            for (int i = 0; i < maxLevel; i++)
            {
                stars[i].SetActive(true);

                var imageComponent = stars[i].GetComponent<Image>();
                if (imageComponent != null)
                {
                    // Only alpha changes; the star keeps its own RGB tint.
                    var color = imageComponent.color;
                    if (i < level)
                    {
                        imageComponent.color = new Color(color.r, color.g, color.b, 1f);
                    }
                    else
                    {
                        imageComponent.color = new Color(color.r, color.g, color.b, 0f);
                    }
                }
            }
        }
    }
}
