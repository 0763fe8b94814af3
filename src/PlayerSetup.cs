/*
 * Player-setup screen whose constructor fills the menu with two identical blocks, one per player:
 * a label, a character choice and red, green and blue value inputs, followed by a Done button.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ElementalGame
{
    public class PlayerSetup : GameScreen
    {
        /// <summary>
        /// These indexes follow the order of the Add calls below: five entries per player block
        /// place player 2's label at 5.
        /// </summary>
        public const int PLAYER1_LABEL = 0;
        public const int PLAYER2_LABEL = 5;

        public PlayerSetup()
        {
            menu = new GameMenu("Player Setup", 100, 100);

            menu.AddLabel("Player 1");
            menu.AddMenuOption("Character", new string[] { "Septasoul" });
            menu.AddValueInput("Color Red", 0, 255, 100, 50);
            menu.AddValueInput("Color Green", 0, 255, 100, 50);
            menu.AddValueInput("Color Blue", 0, 255, 100, 50);

            menu.AddLabel("Player 2");
            menu.AddMenuOption("Character", new string[] { "Septasoul" });
            menu.AddValueInput("Color Red", 0, 255, 100, 50);
            menu.AddValueInput("Color Green", 0, 255, 100, 50);
            menu.AddValueInput("Color Blue", 0, 255, 100, 50);

            menu.AddMenuButton("Done");
        }
    }
}
