/*
 * Base screen that holds a menu and an optional background texture; subclasses build the menu in
 * their constructors, and Draw paints the background before the menu so the menu sits on top.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ElementalGame
{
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
                // Stretched to the fixed game window size regardless of the real viewport size.
                spriteBatch.Draw(backgroundTexture, new Rectangle(0, 0, ElementalGame.GAME_WINDOW_WIDTH, ElementalGame.GAME_WINDOW_HEIGHT), Color.White);
            }
            // The base constructor leaves menu null, so Draw fails for any screen whose
            // constructor never assigns it.
            menu.Draw(spriteBatch);
        }

        public GameMenu GetMenu()
        {
            return menu;
        }
    }
}
