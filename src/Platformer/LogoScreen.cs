using Microsoft.Xna.Framework.Content;

namespace Platformer
{
    /// <summary>
    /// The first screen, active from its creation: the logo fades in and out by itself, then the
    /// title screen takes over.
    /// </summary>
    public class LogoScreen : PictureScreen
    {
        public LogoScreen(ContentManager _content, PlatformerGame _p)
            : base(_content, _p, "Overlays\\logo")
        {
            IsActive = true;
        }

        protected override void FadedIn()
        {
            Fade(1f, 0f, 1.5f, t => goToNextScreen());
        }

        private void goToNextScreen()
        {
            IsActive = false;
            p.PressStartScreen.IsActive = true;
        }
    }
}
