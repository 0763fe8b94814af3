/*
 * A game-over screen: a GameScreen whose menu shows a "Game Over!" title and a single "Press
 * Start" button.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ElementalGame
{
    class GameOverScreen : GameScreen
    {
        public GameOverScreen()
        {
            menu = new GameMenu("Game Over!", 100, 100);

            menu.AddMenuButton("Press Start");
        }
    }
}
