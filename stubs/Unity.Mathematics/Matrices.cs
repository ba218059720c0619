// Stand-in for Unity.Mathematics quaternion and float4x4 (column-major): rotations about the axes,
// Euler angles in radians (ZXY order), and conversions from and to UnityEngine.Quaternion/Matrix4x4.
using System;
using UnityEngine;

namespace Unity.Mathematics
{
    [Serializable]
    public partial struct quaternion
    {
        public float4 value;

        public static readonly quaternion identity = new quaternion(0f, 0f, 0f, 1f);

        public quaternion(float x, float y, float z, float w) { value = new float4(x, y, z, w); }
        public quaternion(float4 value) { this.value = value; }

        public static quaternion RotateX(float angle) => new quaternion(MathF.Sin(angle * 0.5f), 0f, 0f, MathF.Cos(angle * 0.5f));
        public static quaternion RotateY(float angle) => new quaternion(0f, MathF.Sin(angle * 0.5f), 0f, MathF.Cos(angle * 0.5f));
        public static quaternion RotateZ(float angle) => new quaternion(0f, 0f, MathF.Sin(angle * 0.5f), MathF.Cos(angle * 0.5f));

        /// <summary>Angles in radians, applied about z, then x, then y (as UnityEngine.Quaternion.Euler does in degrees).</summary>
        public static quaternion Euler(float x, float y, float z) => math.mul(RotateY(y), math.mul(RotateX(x), RotateZ(z)));

        public static implicit operator quaternion(Quaternion q) => new quaternion(q.x, q.y, q.z, q.w);
        public static implicit operator Quaternion(quaternion q) => new Quaternion(q.value.x, q.value.y, q.value.z, q.value.w);
    }

    [Serializable]
    public partial struct float4x4
    {
        public float4 c0;
        public float4 c1;
        public float4 c2;
        public float4 c3;

        public float4x4(float4 c0, float4 c1, float4 c2, float4 c3) { this.c0 = c0; this.c1 = c1; this.c2 = c2; this.c3 = c3; }

        internal float this[int row, int column]
        {
            get { var c = Column(column); return row == 0 ? c.x : row == 1 ? c.y : row == 2 ? c.z : c.w; }
        }

        float4 Column(int i) => i == 0 ? c0 : i == 1 ? c1 : i == 2 ? c2 : c3;

        public static implicit operator float4x4(Matrix4x4 m) => new float4x4(
            new float4(m.m00, m.m10, m.m20, m.m30), new float4(m.m01, m.m11, m.m21, m.m31),
            new float4(m.m02, m.m12, m.m22, m.m32), new float4(m.m03, m.m13, m.m23, m.m33));
    }
}
