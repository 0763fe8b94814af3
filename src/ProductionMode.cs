/*
 * Runs a level through an ObjectLibrary built from the human, bot and prop counts. LoadContent
 * must come before Update, since it loads the library, turns on its gravity and only then creates
 * the Collision that UpdateCollision uses. Each frame, Update resolves collision and then
 * controllers, Draw hands the library to the Renderer, and UnLoadContent saves the level before
 * taking the library's humans. LevelInfoStruct carries per-level settings into LoadContent.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;

namespace ElementalGame
{
	public class ProductionMode : GameFlow
	{
		private	List<Human> _humans = new List<Human>(4);
		private Collision _collision;
		private Renderer _renderer = new Renderer();
		private ObjectLibrary _objectLibrary;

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
		public ProductionMode(int numHumans, int numBots, int numProps)
		{
			_objectLibrary = new ObjectLibrary(numHumans, numBots, numProps);
		}

		public void LoadContent(GraphicsDeviceManager graphics, ContentManager content, bool loadAllContent, LevelInfoStruct currentLevelInfo)
		{
			_objectLibrary.LoadContent(graphics, content, loadAllContent, currentLevelInfo);
			_objectLibrary.AddGravity();
			// Collision is built from the library after its content and gravity are in place.
			_collision = new Collision(_objectLibrary);
		}

		public void Update(float dt)
		{
			// Collision runs before controllers, so controller updates see positions after this
			// frame's collision pass.
			UpdateCollision(dt);
			UpdateController(dt);
		}

		public void UpdateCollision(float dt)
		{
			_collision.UpdateCollision(_objectLibrary, dt);
		}

		public void UpdateController(float dt)
		{
			// Passes this flow so the library's controller update can reach it.
			_objectLibrary.UpdateController(dt, this);
		}

		public void Draw(GraphicsDevice graphicsDevice, SpriteBatch spriteBatch, List<Viewport> viewportList, int numberPlayers)
		{
            _renderer.Draw(graphicsDevice, spriteBatch, _objectLibrary, viewportList, numberPlayers);
		}

		public void UnLoadContent()
		{
			//save players
			SaveContent();
			// Runs after SaveContent, so the humans property reflects the library's humans only
			// once the level has been saved.
			_humans = _objectLibrary.humans;
		}
		
		public void SaveContent()
		{
			_objectLibrary.SaveLevel();
		
		}

		public void Deconstructor()
		{
		}
	}

    /*
     * This will be used to contain related initilization content
     * that we want to store to disk. This is not necessarily specific
     * to the level.
     * 
     * This will be a parameter used in LoadContent in GameFlow.
     * 
     * This content will be used at the beginning of every game.
     */
    public struct LevelInfoStruct
    {
        public string levelName;
        public string terrainMapFileName;
        public string terrainTextureFileName;
        public string skyTexture;
        public Human[] humansInfo;
        public List<Prop> propsInfo;
        public float gravityConstant;
        public double frictionConstant;

        /// <summary>
        /// Resets to empty names and texture strings, four Humans indexed 0 to 3, an empty prop
        /// list and zero gravity.
        /// </summary>
        public void init()
        {
            levelName = "";
            terrainMapFileName = "";
            terrainTextureFileName = "";
            skyTexture = "";
            humansInfo = new Human[4];
            for (int i = 0; i < humansInfo.Length; i++)
            {
                humansInfo[i] = new Human(i);
            }
            propsInfo = new List<Prop>();
            gravityConstant = 0.0f;
        }

    }
}
