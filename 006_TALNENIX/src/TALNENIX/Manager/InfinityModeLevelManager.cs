using TALNENIX.UI;

namespace TALNENIX.Manager
{
    /// <summary>
    /// 무한 모드 전용 레벨 매니저
    /// </summary>
    public class InfinityModeLevelManager : DungeonLevelManager
    {
    }
}
