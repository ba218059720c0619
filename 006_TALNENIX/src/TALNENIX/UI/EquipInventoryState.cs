namespace TALNENIX.UI
{
    /// <summary>
    /// 유물 장착화면인지, 장비 교체화면인지 구분한다.
    /// </summary>
    public enum EquipInventoryState
    {
        /// <summary>
        /// Tells whether the equip inventory is swapping equipment or equipping artifacts.
        /// </summary>
        EquipmentChangeMode,
        ArtifactEquipMode
    }
}
