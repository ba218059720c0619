/*
 * Base for skill add-ons; Awake copies the owning skill's self transform, so skill must be set
 * first.
 */
using TALNENIX.Model;
using R3;
using UnityEngine;

namespace TALNENIX.World
{
    public class SkillModule
    {
        public HeroSkill skill;
        public Transform self;

        public virtual void Awake()
        {
            self = skill.self;
        }
    }
}
