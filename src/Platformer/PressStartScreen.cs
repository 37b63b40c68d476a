/*
 * The title picture screen: a press closes it, opens the story screen and swaps the shared
 * background music for the story track, set to loop.
 */
using Microsoft.Xna.Framework.Content;

namespace Platformer
{
    /// <summary>
    /// The title: a press starts the story and its music.
    /// </summary>
    public class PressStartScreen : PictureScreen
    {
        public PressStartScreen(ContentManager _content, PlatformerGame _p)
            : base(_content, _p, "Overlays\\title")
        {
        }

        protected override void Pressed()
        {
            IsActive = false;
            p.StoryScreen.IsActive = true;

            // Disposes the previous shared player before the field is overwritten and that player
            // can no longer be reached.
            if (PlatformerGame.BGMPlayer != null)
                PlatformerGame.BGMPlayer.Dispose();
            PlatformerGame.BGMPlayer = PlatformerGame.StoryBGM.CreatePlayer();
            PlatformerGame.BGMPlayer.Loop = true;
            PlatformerGame.BGMPlayer.Play();
        }
    }
}
