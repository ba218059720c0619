/*
 * Sums a hit's base damage and its typed damages, passing each typed damage through the matching
 * resistances; unmatched types are kept or dropped according to IgnoreUnknownDamageTypes.
 */
using TALNENIX.Common;
using MoreMountains.TopDownEngine;
using System.Collections.Generic;
using UnityEngine;

namespace TALNENIX.World
{
    public class EnemyArmourProcessor : DamageResistanceProcessor
    {
        public override float ProcessDamage(float damage, List<TypedDamage> typedDamages, bool damageApplied)
        {
            float result = 0f;

            // With no resistances, base 10 plus typed 4 and 3 gives 17, or 10 when unknown types
            // are ignored; this branch returns without the minimum-damage clamp.
            if (DamageResistanceList.Count == 0)
            {
                result = damage;

                if (typedDamages != null)
                {
                    foreach (TypedDamage typedDamage in typedDamages)
                    {
                        result += typedDamage.DamageCaused;
                    }
                }

                if (IgnoreUnknownDamageTypes)
                {
                   result = damage;
                }

                return result;
            }

            // 첫 번째 기본 데미지 처리
            result = damage;

            // 일치하는 TypeResistance가 있는 데미지 처리
            if (typedDamages != null)
            {
                // Base damage is added with no resistance applied; each typed damage runs through
                // every matching resistance in turn, so base 10, fire 6 reduced to 2 and unmatched
                // poison 4 give 16, or 12 when unknown types are ignored.
                foreach (TypedDamage typedDamage in typedDamages)
                {
                    float tempDamage = typedDamage.DamageCaused;
                    bool found = false;
                    foreach (DamageResistance damageResistance in DamageResistanceList)
                    {
                        if (damageResistance.TypeResistance == typedDamage.AssociatedDamageType)
                        {
                            found = true;
                            tempDamage = damageResistance.ProcessDamage(tempDamage, typedDamage.AssociatedDamageType, damageApplied);
                        }
                    }

                    if (!IgnoreUnknownDamageTypes || found)
                    {
                        result += tempDamage;
                    }
                }
            }

            // 최소 데미지 보장
            result = Mathf.Max(Constant.Battle.MIN_DAMAGE, result);

            // The result has been raised to at least Constant.Battle.MIN_DAMAGE, so a fully
            // resisted hit still deals that minimum.
            return result;
        }
    }
}
