/*
 * Empty EnemyData subclass that gives bosses their own data type.
 */
using UnityEngine;

namespace TALNENIX.Model {
    public class BossData : EnemyData {
    }
}
