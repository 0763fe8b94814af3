using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ElementalGame
{
    /// <summary>
    /// Base for menu screens; subclasses must create menu before Draw, which calls menu without a
    /// null check.
    /// </summary>
    public class GameScreen
    {
        protected GameMenu menu;
        protected Texture2D backgroundTexture;

        public GameScreen()
        {

        }
        
        public void SetBackground(Texture2D backgroundTexture)
        {
            this.backgroundTexture = backgroundTexture;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if(backgroundTexture != null)
            {
                // Stretched to a fixed 800x600 area regardless of the real viewport size.
                spriteBatch.Draw(backgroundTexture, new Rectangle(0, 0, 800, 600), Color.White);
            }
            menu.Draw(spriteBatch);
        }

        public GameMenu GetMenu()
        {
            return menu;
        }
    }
}
