/*
 * Implements GameFlow and exposes four settable state properties matching ProductionMode's. Only
 * the human list and the Renderer get values at construction, while Collision and ObjectLibrary
 * stay null until a caller assigns them through their setters.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;

using System.Xml.Serialization;

namespace ElementalGame
{
    public class DevelopmentMode : GameFlow
    {
		/// <summary>
		/// The capacity of 4 only presizes the backing store; the list itself starts with zero
		/// humans.
		/// </summary>
		private	List<Human> _humans = new List<Human>(4);
		private Collision _collision;
		/// <summary>
		/// Created along with the object, so the renderer property is non-null from the start,
		/// unlike collision and objectLibrary.
		/// </summary>
		private Renderer _renderer = new Renderer();
		private ObjectLibrary _objectLibrary;

		/// <summary>
		/// The setter replaces the whole reference, so a caller still holding the old list will not
		/// see the new one.
		/// </summary>
		public List<Human> humans
		{
			get { return _humans; }
			set { _humans = value; }
		}
		public Collision collision
		{
			get { return _collision; }
			set { _collision = value; }
		}
		public Renderer renderer
		{
			get { return _renderer; }
			set { _renderer = value; }
		}
		public ObjectLibrary objectLibrary
		{
			get { return _objectLibrary; }
			set { _objectLibrary = value; }
		}

        #region Constructor

        public DevelopmentMode(int numHumans, int numBots, int numProps)
        {
            
        }

        #endregion
        #region Methods

        public void LoadContent(GraphicsDeviceManager graphics, ContentManager content, bool loadAllContent, LevelInfoStruct currentLevelInfo)
        {
		}

        public void Update(float dt)
        {
        }

        public void UpdateCollision(float dt)
        {
        }

        public void UpdateController(float dt)
        {
        }

        public void Draw(GraphicsDevice graphicsDevice, SpriteBatch spriteBatch, List<Viewport> viewportList, int numberPlayers)
        {
        }

        public void UnLoadContent()
        {
            
        }

        public void SaveContent()
        {          
        }

        public void Deconstructor()
        {
            
        }

        #endregion
        #region Macros
		#endregion
    }
}
