/*
 * Game modes: Gameplay at 0, the default, or DialogueMoment at 1.
 */
namespace TALNENIX.Manager
{
    public enum GameMode
    {
        Gameplay, DialogueMoment
    }
}
