// Stand-in for Unity.Mathematics: members the game calls that the vectors file lacks (float2.zero).
namespace Unity.Mathematics
{
    public partial struct float2
    {
        public static float2 zero => default;
    }
}
