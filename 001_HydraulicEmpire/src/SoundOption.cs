/*
 * Pairs a sound asset path with the volume it plays at.
 */
namespace Hydraulic_Empire
{
    public class SoundOption
    {
        public string path;
        public float volume;
        public SoundOption(string PATH, float VOLUME)
        {
            path = PATH;
            volume = VOLUME;
        }
    }
}
