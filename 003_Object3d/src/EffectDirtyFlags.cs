/*
 * Each flag is its own bit, so flags combine and test with bitwise operations; All is -1, setting
 * every bit.
 */
#region Using Directives
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace Object3d
{
    /// <summary>
    /// Flags marking which effect parameters need to be recomputed.
    /// </summary>
    [Flags]
    public enum EffectDirtyFlags
    {
        WorldViewProj = 1 << 0,
        World = 1 << 1,
        EyePosition = 1 << 2,
        MaterialColor = 1 << 3,
        Fog = 1 << 4,
        FogEnable = 1 << 5,
        AlphaTest = 1 << 6,
        ShaderIndex = 1 << 7,
        All = -1,

    }
}
