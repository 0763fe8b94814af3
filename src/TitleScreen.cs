/*
 * Sets up the title screen: a GameMenu titled EleMental! at position 100,100 with a single Press
 * Start button and no other options.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ElementalGame
{
    public class TitleScreen : GameScreen
    {
        public TitleScreen()
        {
            menu = new GameMenu("EleMental!", 100, 100);
            menu.AddMenuButton("Press Start");
        }
    }
}
