/*
 * Owns every object in one match (the sky, terrain, element effects, human players, bots and
 * props) and gives each phase a single entry point. The caller runs LoadContent once, ApplyGravity
 * and Update each frame, and Draw once per viewport, since drawing uses the models and effects
 * that LoadContent loads. Humans receive the library itself in Update, so they can reach the
 * terrain and the element manager.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ElementalGame
{
    public class ObjectLibrary
    {

        public Terrain terrain;

        public GameScreen gameHUD = new GameScreen();

        public SkySphere skySphere;

        public List<Human> humans;
        public List<AI> bots;
        public ElementManager elementManager;


        public List<Prop> props;

        /// <summary>
        /// Human i is built with index i, matching the viewport index that Renderer and Draw use
        /// for that player.
        /// </summary>
        public ObjectLibrary(int numHumans, int numBots, int numProps)
        {
            skySphere = new SkySphere();
                   
            terrain = new Terrain();

            elementManager = new ElementManager();
 

            humans = new List<Human>(numHumans);
            for (int i = 0; i < numHumans; i++)
                humans.Add(new Human(i));
          
            props = new List<Prop>(numProps);

            for (int i = 0; i < numProps; i++)
                props.Add(new Prop());

            bots = new List<AI>();

            for (int i=0; i < numBots; i++)
                bots.Add(new AI());

        }



        public void LoadContent(GraphicsDeviceManager graphics, ContentManager content)
        {

            terrain.LoadContent(graphics, content);
            // Terrain loads first because the sky sphere is sized from terrain.collisionMapSize.
            skySphere.LoadContent(graphics, content, terrain.collisionMapSize);

            foreach (Human h in humans)
                h.LoadContent(graphics, content);

            foreach (AI b in bots)
                b.LoadContent(graphics, content);


            foreach (Prop p in props)
                p.LoadContent(graphics, content);

            elementManager.LoadContent(graphics, content);

        }

        /// <summary>
        /// Kept apart from Update; it pulls the sky, the element particles and each object's mass,
        /// and runs only when the caller invokes it.
        /// </summary>
        public void ApplyGravity()
        {
            skySphere.mass.ApplyGravity();
            elementManager.ApplyGravity();

            foreach (Human h in humans)
                h.mass.ApplyGravity();

            foreach (AI b in bots)
                b.mass.ApplyGravity();

            foreach (Prop p in props)
                p.mass.ApplyGravity();
        }

        public void Update()
        {
            
            skySphere.Update();
            terrain.Update();
            elementManager.Update();

            foreach (Human h in humans)
            {
                h.Update(this);
                // Health that a human's Update left below zero is clamped to 0.
                if (h.health <= 0)
                    h.health = 0;
            }



            foreach (AI b in bots)
                b.Update();

            foreach (Prop p in props)
                p.Update();
        }


        /// <summary>
        /// currentPlayerIndex names the viewer, whose own model is left out of its view.
        /// </summary>
        public void Draw(GraphicsDevice graphicsDevice, Matrix matrixModelView, Matrix matrixProjection, int currentPlayerIndex)
        {
            skySphere.Draw(graphicsDevice, matrixModelView, matrixProjection);
            terrain.Draw(graphicsDevice, matrixModelView, matrixProjection);
            elementManager.Draw(graphicsDevice, matrixModelView, matrixProjection);

            for (int i = 0; i < humans.Count; i++)
            {

                // A human is drawn only when its model is loaded, it is connected and it is not
                // the viewer; with viewer 1 and three connected humans, humans 0 and 2 appear.
                if (humans[i].model != null && currentPlayerIndex != i && humans[i].isConnected)
                    humans[i].Draw(graphicsDevice, matrixModelView, matrixProjection);
            }

            foreach (AI b in bots)
                if (b.model != null)
                    b.Draw(graphicsDevice, matrixModelView, matrixProjection);

            foreach (Prop p in props)
                p.Draw(graphicsDevice, matrixModelView, matrixProjection);

        }  
    }
}
