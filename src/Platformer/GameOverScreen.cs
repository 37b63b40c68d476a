using Microsoft.Xna.Framework.Content;

namespace Platformer
{
    /// <summary>
    /// Shown when the tries run out: a press goes back to the title.
    /// </summary>
    public class GameOverScreen : PictureScreen
    {
        public GameOverScreen(ContentManager _content, PlatformerGame _p)
            : base(_content, _p, "Overlays\\gameover")
        {
        }

        protected override void Pressed()
        {
            IsActive = false;
            p.GoToTitleScreen();
        }
    }
}
