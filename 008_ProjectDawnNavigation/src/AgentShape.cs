using Unity.Entities;
using Unity.Mathematics;

namespace ProjectDawn.Navigation
{
    /// <summary>
    /// Specifies agent shape.
    /// </summary>
    public struct AgentShape : IComponentData
    {
        /// <inheritdoc cref="ShapeType.Cylinder"/>
        public float Radius;
        /// <inheritdoc cref="ShapeType.Cylinder"/>
        public float Height;
        public ShapeType Type;

        /// <summary>
        /// Gets the shape's up direction.
        /// </summary>
        /// <remarks>
        /// Cylinders are oriented upwards, circles are oriented forwards.
        /// </remarks>
        public float3 GetUp()
        {
            // Any type other than Cylinder is treated as a circle, the same split the separation
            // system uses.
            if (Type == ShapeType.Cylinder)
                return math.up();
            else
                return math.forward();
        }

        static quaternion CylinderRotation = quaternion.identity;
        static quaternion CircleRotation = UnityEngine.Quaternion.Euler(-90, 0, 0);
    }
}
