/*
 * Equipment events; None is 0, then equip, detach, enhance, mix, shred and status change.
 */
namespace TALNENIX.Model
{
    public enum EquipmentEventTypes
    {
        None,
        Equip,
        Detach,
        Enhance,
        Mix,
        Shred,
        NewStatusChanged,
    }
}
