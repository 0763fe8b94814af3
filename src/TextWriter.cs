/*
 * Loads two bitmap fonts into static fields for the whole game. initFont must run once, with a
 * device and a content manager, before either field is used, since both stay null until then. Each
 * font gets alpha blending and its data and image file paths before Start is called.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ZalleLor;

namespace ElementalGame
{
    internal static class TextWriter
    {
        public static ZalleLor.BitmapFont Arial;
        public static ZalleLor.BitmapFont Ogilvie14;

        public static void initFont(GraphicsDevice device, ContentManager content)
        {
             // Instantiate BitmapFont and set the image and font data filenames
             Arial = new ZalleLor.BitmapFont(device, content);
             Arial.BlendMode = SpriteBlendMode.AlphaBlend;
             Arial.DataFilename = "_fonts/Arial.dat";
             Arial.ImageFilename = "_fonts/Arial";
            

             // Start is called only after every property above has been set.
             Arial.Start();


             // Instantiate BitmapFont and set the image and font data filenames
             Ogilvie14 = new ZalleLor.BitmapFont(device, content);
             Ogilvie14.BlendMode = SpriteBlendMode.AlphaBlend;
             Ogilvie14.DataFilename = "_fonts/Ogilvie14.dat";
             Ogilvie14.ImageFilename = "_fonts/Ogilvie14";

             Ogilvie14.Start();
        }
    }
}
