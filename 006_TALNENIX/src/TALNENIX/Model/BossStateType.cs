/*
 * Boss phases None, Intro, Pattern and Outro, valued 0 to 3.
 */
namespace TALNENIX.Model
{
    public enum BossStateType
    {
        None, Intro, Pattern, Outro
    }
}
