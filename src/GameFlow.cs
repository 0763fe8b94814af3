/*
 * Ties the game objects to collision and rendering. The constructor builds the object library from
 * human, bot and prop counts. LoadContent loads that library and only then creates the collision
 * handler over it. Update and Draw hand the same library on to collision and to the renderer.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ElementalGame
{
    public class GameFlow
    {
        public Collision collision;
        public ObjectLibrary objectLibrary;
        public Renderer renderer = new Renderer();

        public GameFlow(int numHumans, int numBots, int numProps)
        {
            objectLibrary = new ObjectLibrary(numHumans, numBots, numProps);
        }

        public void LoadContent(GraphicsDeviceManager graphics, ContentManager content)
        {
            objectLibrary.LoadContent(graphics, content);
            // Built after the library's content is loaded; until LoadContent runs this field is
            // null, so calling Update first would fail.
            collision = new Collision(objectLibrary);
        }
        
        public void Update()
        {
            collision.Update(objectLibrary);
            
        }

        public void Draw(GraphicsDevice graphicsDevice, SpriteBatch spriteBatch, List<Viewport> viewportList, int numberPlayers)
        {
            renderer.Draw(graphicsDevice, spriteBatch, objectLibrary, viewportList, numberPlayers);
        }
    }
}
