/*
 * Character states; Idle is the zero value, so a default-initialized state is Idle.
 */
namespace TALNENIX.World
{
    public enum CharacterState
    {
        Idle,
        Walking,
        Attacking,
        Running
    }
    
}
