/*
 * Skill identifiers: base skills numbered from 0 with explicit jumps, and paired combo skills from
 * 10000 on.
 */
namespace TALNENIX.Common
{
    public enum HeroSkillType
    {
        None,
        YuriAttack,
        Occultist,
        Archer,
        Cleric,
        Starcaller,
        Merchant,
        Scout,
        Swordsman,
        Vagrant,
        /// <summary>
        /// Boomber jumps to 11, leaving 10 unnamed; members after an explicit value count up from
        /// it, so Poisoner is 28, Gunner 29 and SpellBlade 39.
        /// </summary>
        Boomber = 11,
        DualGunner = 15,
        Outlaw = 18,
        Sage = 20,
        Witch = 24,
        Assassin = 27,
        Poisoner,
        Gunner,
        Juggernaut = 36,
        Pyromancer = 38,
        SpellBlade,
        Highlander = 46,
        Thief = 50,
        YuriCastingSkill = 54,
        /// <summary>
        /// TEST follows at 55 and the run goes unbroken to MioCastingSkill at 78; Unity serializes
        /// enum fields by integer, so inserting a member here shifts every later value.
        /// </summary>
        TEST,
        LegendDefaultSkill,
        Water,
        Fire,
        Lightning,
        Shuriken,
        AkaneAttack,
        AkaneCastingSkill,
        Sniper,
        KoroAttack,
        KoroCastingSkill,
        ShiroAttack,
        ShiroCastingSkill,
        CloeAttack,
        CloeCastingSkill,
        LeoAttack,
        LeoCastingSkill,
        Dark,
        Light,
        EmerAttack,
        EmerCastingSkill,
        EmerBiteSkill,
        MioAttack,
        MioCastingSkill,

        // 보조 스킬 ======================

        // Dual combo (10000 ~)
        Witch_Cleric = 10000,
        /// <summary>
        /// Each combo has its own explicit number, so adding one at the end keeps existing values.
        /// </summary>
        Archer_DualGunner = 10001,
        Poisoner_Occultist = 10002,
        Thief_Merchant = 10003,
        Shuriken_Assassin = 10004,
        Pyromancer_Fire = 10005,
        Vagrant_Boomber = 10006,
        Gunner_Sniper = 10007,
        Scout_Assassin = 10008,
        Poisoner_Witch = 10009,
        Sage_Starcaller = 10010,
        Sage_Fire = 10011,
        SpellBlade_Water = 10012,
        SpellBlade_Highlander = 10013,
        Swordsman_Thief = 10014,
        Swordsman_Fire = 10015,
        Juggernaut_Vagrant = 10016,
        Juggernaut_Fire = 10017,
        Starcaller_Merchant = 10018,
    }


}
