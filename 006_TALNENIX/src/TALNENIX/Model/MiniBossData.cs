/*
 * Empty BossData subclass, so mini bosses carry all boss and enemy data.
 */
using UnityEngine;

namespace TALNENIX.Model {
    public class MiniBossData : BossData {
    }
}
