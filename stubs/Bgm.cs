// Stand-in for the console's music API (Sce.PlayStation.Core.Audio). The console's music output is a
// device this host does not have: a player plays nothing, keeps its state, and prints one line on Play
// and on Stop naming the track's file, so a run shows which music is on.
using System;
using System.IO;

namespace Sce.PlayStation.Core.Audio
{
    public class Bgm
    {
        internal readonly string FileName;

        public Bgm(string path)
        {
            FileName = Path.GetFileName(path);
        }

        public BgmPlayer CreatePlayer()
        {
            return new BgmPlayer(this);
        }
    }

    public class BgmPlayer : IDisposable
    {
        readonly Bgm bgm;
        bool playing;

        public bool Loop { get; set; }

        internal BgmPlayer(Bgm bgm)
        {
            this.bgm = bgm;
        }

        public void Play()
        {
            playing = true;
            Console.WriteLine("Music: playing " + bgm.FileName + (Loop ? " (loop)" : ""));
        }

        public void Stop()
        {
            playing = false;
            Console.WriteLine("Music: stopped " + bgm.FileName);
        }

        /// <summary>Releases the player; a second call does nothing more.</summary>
        public void Dispose()
        {
            playing = false;
        }
    }
}
