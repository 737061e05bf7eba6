// Stand-in for the Unity engine (not Unity itself): there is no sound. An audio source logs
// what it plays; a clip that does not loop stops after its length.
namespace UnityEngine
{
    /// <summary>A silent placeholder with a name and a length.</summary>
    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        int startFrame = -1;

        public bool isPlaying => startFrame >= 0 && clip != null && (loop || Engine.Frame - startFrame < clip.length * 60);

        public void Play()
        {
            startFrame = Engine.Frame;
            Engine.Log($"bgm {clip?.name} vol {Format(volume)}");
        }

        public void Stop()
        {
            startFrame = -1;
            Engine.Log("bgm stop");
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale) => Engine.Log($"se {oneShot?.name} vol {Format(volumeScale)}");

        static string Format(float v) => v.ToString("0.####", System.Globalization.CultureInfo.InvariantCulture);
    }
}
