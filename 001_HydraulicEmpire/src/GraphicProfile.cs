namespace Hydraulic_Empire
{
    /// <summary>
    /// Values of Globals.graphicQuality: 0 loads the 256 textures, 1 the 512 ones, 2 the full ones.
    /// </summary>
    public enum GraphicProfile
    {
        Redneck = 0,
        Ghetto = 1,
    }
}
