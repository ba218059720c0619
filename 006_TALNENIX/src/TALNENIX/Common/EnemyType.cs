/*
 * Enemy ranks Normal, MiniBoss and Boss, plus ETC, valued 0 to 3.
 */
namespace TALNENIX.Common
{
    public enum EnemyType
    {
        Normal, MiniBoss, Boss, ETC
    }
}
