/*
 * Flags enum with one bit per particle-system module, from Main at bit 0 to Renderer at bit 20, so
 * any set of modules fits in one int.
 */
using System;

namespace TALNENIX.World
{
    /// <summary>
    /// Because of [Flags], ToString names combined bits: Main | Shape is 1 + 4 = 5 and prints
    /// "Main, Shape".
    /// </summary>
    [Flags]
    public enum ShurikenModuleMask
    {
        Main = 1 << 0,
        Emission = 1 << 1,
        Shape = 1 << 2,
        VelocityOverLifetime = 1 << 3,
        LimitVelocityOverLifetime = 1 << 4,
        InheritVelocity = 1 << 5,
        ForceOverLifetime = 1 << 6,
        ColorOverLifetime = 1 << 7,
        ColorBySpeed = 1 << 8,
        SizeOverLifetime = 1 << 9,
        SizeBySpeed = 1 << 10,
        RotationOverLifetime = 1 << 11,
        RotationBySpeed = 1 << 12,
        ExternalForces = 1 << 13,
        Noise = 1 << 14,
        Collision = 1 << 15,
        Trigger = 1 << 16,
        TextureSheetAnimation = 1 << 17,
        Lights = 1 << 18,
        Trail = 1 << 19,
        Renderer = 1 << 20,
    }
}
