/*
 * Wraps one adventure-mode curse record together with the map index where it was applied, and
 * keeps a flag for whether it is still a curse or has turned into its shine (blessing). The
 * constructor picks one decorator per curse type, and ActiveCurse and ActiveShine forward to it.
 * Most decorators change a hero stat through the hero's runtimeStats.SetModifier with
 * OperatorType.MultiplyAdd. Each decorator keys its modifier by its own curse type's name, so a
 * curse and its shine share one key. isStillCurse returns the cached flag and only asks
 * AdventureModeCurse.CheckCurseIsStillRemain when the actor has been marked dirty.
 */
using System;
using TALNENIX.Common;
using TALNENIX.Manager;
using TALNENIX.Model;
using MoreMountains.Tools;

namespace TALNENIX.World
{
    /// <summary>
    /// Holds one curse instance; the hero keeps these per CurseType, and HeroSkillHandler looks one
    /// up there to block casting skills.
    /// </summary>
    public class CurseActor
    {
        public AdventureModeCurse curseData;
        /// <summary>
        /// Passed to CheckCurseIsStillRemain as the map position to test. Every constructor call
        /// overwrites the -1 initializer.
        /// </summary>
        public int cursedAt = -1; // Map index 의 값이 되어야한다. 지금 까지 저주와 과 축복을 가지고 있는 것을 체크하 수 있음
        /// <summary>
        /// Starts true. It turns false after MakeCurseToShine, or when a dirty recheck finds the
        /// curse no longer remains.
        /// </summary>
        public bool isCurse = true;
        
        /// <summary>
        /// Set once in Initialization, according to curseData.type.
        /// </summary>
        protected BaseCurseActorDecorator _decorator;
        /// <summary>
        /// While false, isStillCurse answers from isCurse without consulting the map.
        /// </summary>
        protected bool _isDirty = false;
        
        public CurseActor(AdventureModeCurse curseData, int cursedAt)
        {
            this.curseData = curseData;
            this.cursedAt = cursedAt;
            Initialization();
        }

        /// <summary>
        /// Maps each of the seven handled CurseType values to its decorator. Any other value throws
        /// ArgumentOutOfRangeException, so the constructor fails and no actor is produced.
        /// curseData must be non-null here, because its type is read at once.
        /// </summary>
        private void Initialization()
        {
            switch (curseData.type)
            {
                case CurseType.CurseOfRust:
                {
                    _decorator = new CurseOfRustDecorator(this);
                    break;
                }
                case CurseType.CurseOfSilence:
                {
                    _decorator = new CurseOfSilenceDecorator(this);
                    break;
                }
                case CurseType.CurseOfPlague:
                {
                    _decorator = new CurseOfPlagueDecorator(this);
                    break;
                }
                case CurseType.CurseOfWither:
                {
                    _decorator = new CurseOfWitherDecorator(this);
                    break;
                }
                case CurseType.CurseOfDeath:
                {
                    _decorator = new CurseOfDeathDecorator(this);
                    break;
                }
                case CurseType.CurseOfWeaken:
                {
                    _decorator = new CurseOfWeakenDecorator(this);
                    break;
                }
                case CurseType.CurseOfFamine:
                {
                    _decorator = new CurseOfFamineDecorator(this);
                    break;
                }
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Recomputes only when dirty and then clears the flag, so repeated calls cost one map
        /// check per dirty mark. The map argument is ignored on clean calls.
        /// </summary>
        public virtual bool isStillCurse(AdventureModeMap map)
        {
            if (!_isDirty)
                return isCurse;
            
            // needBattleCountForShine is the number of battles the curse data requires before it
            // can shine.
            isCurse = AdventureModeCurse.CheckCurseIsStillRemain(map, cursedAt, curseData.needBattleCountForShine);    
            _isDirty = false;
            return isCurse;
        }

        /// <summary>
        /// Also clears the dirty flag, so the next isStillCurse returns false without rechecking
        /// the map.
        /// </summary>
        public virtual void MakeCurseToShine()
        {
            _isDirty = false;
            isCurse = false;
        }

        public void ActiveCurse()
        {
            _decorator?.ActiveCurse();
        }

        public void ActiveShine()
        {
            _decorator?.ActiveShine();
        }
    }

    /// <summary>
    /// Base decorator. On its own it only logs. Every subclass below overrides both methods without
    /// calling base, so this log never runs for them.
    /// </summary>
    public class BaseCurseActorDecorator
    {
        protected CurseActor _decoratedActor;
        
        public BaseCurseActorDecorator(CurseActor actor)
        {
            _decoratedActor = actor;
        }

        public virtual void ActiveCurse()
        {
            Dradaria.D.Log("저주 발동");
        }
        
        public virtual void ActiveShine()
        {
            Dradaria.D.Log("축복 발동");
        }
    }

    /// <summary>
    /// Logs on curse and shine and changes no stat.
    /// </summary>
    public class CurseOfDeathDecorator : BaseCurseActorDecorator
    {
        public CurseOfDeathDecorator(CurseActor actor) : base(actor)
        {
            
        }
        
        public override void ActiveCurse()
        {
            Dradaria.D.Log("죽음의 저주 발동");
        }
        
        public override void ActiveShine()
        {
            Dradaria.D.Log("부활의 축복 발동");
        }
    }

    /// <summary>
    /// The curse only logs. The shine adds 0.3 as a MultiplyAdd modifier on hero health under the
    /// key "CurseOfFamine".
    /// </summary>
    public class CurseOfFamineDecorator : BaseCurseActorDecorator
    {
        public CurseOfFamineDecorator(CurseActor actor) : base(actor)
        {
            
        }
        
        public override void ActiveCurse()
        {
            Dradaria.D.Log("기근의 저주 발동");
        }
        
        public override void ActiveShine()
        {
            Dradaria.D.Log("건강의 축복 발동");
            MMSingleton<HeroManager>.Instance.Hero.runtimeStats.SetModifier(Constant.HeroStat.HEALTH_DEF_ID,
                CurseType.CurseOfFamine.ToString(), OperatorType.MultiplyAdd, 0.3f);
        }
    }
    
    /// <summary>
    /// The curse only logs. The shine adds 0.3 as a MultiplyAdd modifier on the health recovery
    /// rate bonus.
    /// </summary>
    public class CurseOfPlagueDecorator : BaseCurseActorDecorator
    {
        public CurseOfPlagueDecorator(CurseActor actor) : base(actor)
        {
            
        }
        
        public override void ActiveCurse()
        {
            Dradaria.D.Log("역병의 저주 발동");
        }
        
        public override void ActiveShine()
        {
            Dradaria.D.Log("치료의 축복 발동");

            MMSingleton<HeroManager>.Instance.Hero.runtimeStats.SetModifier(Constant.HeroStat.HEALTH_RECOVERY_RATE_BONUS_DEF_ID,
                CurseType.CurseOfPlague.ToString(), OperatorType.MultiplyAdd, 0.3f);
        }
    }
    
    /// <summary>
    /// Curse and shine write the same armour key, "CurseOfRust", with -0.5 and +0.5 respectively.
    /// </summary>
    public class CurseOfRustDecorator : BaseCurseActorDecorator
    {
        public CurseOfRustDecorator(CurseActor actor) : base(actor)
        {
            
        }
        
        public override void ActiveCurse()
        {
            Dradaria.D.Log("부식의 저주 발동");
            MMSingleton<HeroManager>.Instance.Hero.runtimeStats.SetModifier(Constant.HeroStat.ARMOUR_DEF_ID,
                CurseType.CurseOfRust.ToString(), OperatorType.MultiplyAdd, -0.5f);
        }
        
        public override void ActiveShine()
        {
            Dradaria.D.Log("강철의 축복 발동");
            
            MMSingleton<HeroManager>.Instance.Hero.runtimeStats.SetModifier(Constant.HeroStat.ARMOUR_DEF_ID,
                CurseType.CurseOfRust.ToString(), OperatorType.MultiplyAdd, 0.5f);
        }
    }
    
    /// <summary>
    /// The curse itself only logs here. The silencing effect comes from
    /// HeroSkillHandler.HandleSkills, which stops casting skills while the hero holds a
    /// CurseOfSilence actor. The shine adds 0.25 to ability haste.
    /// </summary>
    public class CurseOfSilenceDecorator : BaseCurseActorDecorator
    {
        public CurseOfSilenceDecorator(CurseActor actor) : base(actor)
        {
            
        }
        
        public override void ActiveCurse()
        {
            Dradaria.D.Log("침묵의 저주 발동");
        }
        
        public override void ActiveShine()
        {
            Dradaria.D.Log("집중의 축복 발동");
            MMSingleton<HeroManager>.Instance.Hero.runtimeStats.SetModifier(Constant.HeroStat.ABILITY_HASTE_DEF_ID,
                CurseType.CurseOfSilence.ToString(), OperatorType.MultiplyAdd, 0.25f);
        }
    }
    
    /// <summary>
    /// Attack power gets -0.5 on curse and +0.25 on shine, both under the key "CurseOfWeaken".
    /// </summary>
    public class CurseOfWeakenDecorator : BaseCurseActorDecorator
    {
        public CurseOfWeakenDecorator(CurseActor actor) : base(actor)
        {
            
        }
        
        public override void ActiveCurse()
        {
            Dradaria.D.Log("약화의 저주 발동");
            
            
            MMSingleton<HeroManager>.Instance.Hero.runtimeStats.SetModifier(Constant.HeroStat.ATTACK_POWER_DEF_ID,
                CurseType.CurseOfWeaken.ToString(), OperatorType.MultiplyAdd, -0.5f);
        }
        
        public override void ActiveShine()
        {
            Dradaria.D.Log("강화의 축복 발동");
            
            MMSingleton<HeroManager>.Instance.Hero.runtimeStats.SetModifier(Constant.HeroStat.ATTACK_POWER_DEF_ID,
                CurseType.CurseOfWeaken.ToString(), OperatorType.MultiplyAdd, 0.25f);
        }
    }

    /// <summary>
    /// Movement speed gets -0.3 on curse and +0.1 on shine, both under the key "CurseOfWither".
    /// </summary>
    public class CurseOfWitherDecorator : BaseCurseActorDecorator
    {
        public CurseOfWitherDecorator(CurseActor actor) : base(actor)
        {
            
        }
        
        public override void ActiveCurse()
        {
            Dradaria.D.Log("쇠약의 저주 발동");
            
            MMSingleton<HeroManager>.Instance.Hero.runtimeStats.SetModifier(Constant.HeroStat.MOVEMENT_SPEED_DEF_ID,
                CurseType.CurseOfWither.ToString(), OperatorType.MultiplyAdd, -0.3f);
        }
        
        public override void ActiveShine()
        {
            Dradaria.D.Log("신속의 축복 발동");
            
            MMSingleton<HeroManager>.Instance.Hero.runtimeStats.SetModifier(Constant.HeroStat.MOVEMENT_SPEED_DEF_ID,
                CurseType.CurseOfWither.ToString(), OperatorType.MultiplyAdd, 0.1f);
        }
    }
}
