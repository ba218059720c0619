/*
 * Managed component linking a magnetic entity to its pickup and magnet scripts and recording the
 * last visibility that was applied.
 */
namespace TALNENIX.World {
    using Unity.Entities;
    public class MagneticVisual : IComponentData
    {
        public PickableDrop Pickable;
        public Magnetic MagneticScript;
        public bool LastVisibleState = true;
    }
}
