/*
 * Builds the setup screen's menu, titled Game Setup and placed at 100,100, from option rows that
 * each pair a label with an array of choices; the invert row offers Yes or No.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ElementalGame
{
    public class GameSetup : GameScreen
    {
        public GameSetup()
        {

            menu = new GameMenu("Game Setup", 100, 100);

            menu.AddMenuOption
            (
                "Invert controls",
                new String[] { "Yes", "No" }
            );

            // Only one game type is offered, so this row has a single choice.
            menu.AddMenuOption
            (
                "Game type",
                new String[] { "Last man standing" }
            );
        }
    }
}
