/*
 * A screen whose constructor adds nothing, so unlike the title and game setup screens it builds no
 * menu of its own.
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
    public class ControlsSetup : GameScreen
    {
        public ControlsSetup()
        {

        }
    }
}
