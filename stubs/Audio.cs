// Stand-in for the XNA Framework's XACT audio (the real framework cannot be had here): the engine
// and banks open their files and play nothing; a cue knows its name and whether it is playing.
using System.IO;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.Audio
{
    public enum AudioStopOptions { AsAuthored }

    public class AudioEngine
    {
        public AudioEngine(string settingsFile)
        {
            Open(settingsFile);
        }

        internal static void Open(string file)
        {
            File.OpenRead(Path.Combine(StorageContainer.TitleLocation, file)).Dispose();
        }

        public void Update() { }
    }

    public class WaveBank
    {
        public WaveBank(AudioEngine audioEngine, string filename)
        {
            AudioEngine.Open(filename);
        }
    }

    public class SoundBank
    {
        public SoundBank(AudioEngine audioEngine, string filename)
        {
            AudioEngine.Open(filename);
        }

        public Cue GetCue(string name) { return new Cue(name); }

        public void PlayCue(string name) { GetCue(name).Play(); }
    }

    public class Cue
    {
        public string Name { get; private set; }
        public bool IsPlaying { get; private set; }

        internal Cue(string name) { Name = name; }

        public void Play() { IsPlaying = true; }
        public void Stop(AudioStopOptions options) { IsPlaying = false; }
    }
}
