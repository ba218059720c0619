/*
 * Boss health bar events Show, Update and Hide, valued 0 to 2.
 */
namespace TALNENIX.UI
{
    public enum BossHealthBarEventTypes
    {
        Show, Update, Hide
    }
}
