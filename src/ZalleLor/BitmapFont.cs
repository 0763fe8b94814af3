using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;

namespace ZalleLor
{
    /// <summary>
    /// Draws text from a glyph image of 16x16 equal cells, character c in cell (c % 16, c / 16),
    /// with the width of each character in pixels read from a 256-byte data file.
    /// </summary>
    public class BitmapFont
    {
        public SpriteBlendMode BlendMode;
        public string DataFilename;
        public string ImageFilename;

        private GraphicsDevice device;
        private ContentManager content;
        private SpriteBatch spriteBatch;
        private Texture2D glyphs;
        private byte[] widths;

        public BitmapFont(GraphicsDevice device, ContentManager content)
        {
            this.device = device;
            this.content = content;
        }

        /// <summary>
        /// Reads the width table and loads the glyph image; DataFilename and ImageFilename must be set.
        /// </summary>
        public void Start()
        {
            widths = File.ReadAllBytes(Path.Combine(StorageContainer.TitleLocation, DataFilename));
            glyphs = content.Load<Texture2D>(ImageFilename);
            spriteBatch = new SpriteBatch(device);
        }

        /// <summary>
        /// x is the left edge, the middle or the right edge of the text, as the alignment says.
        /// </summary>
        public void Draw(float x, float y, string text, Alignment alignment, Color color)
        {
            if (alignment == Alignment.Center)
            {
                x -= TextWidth(text) / 2;
            }
            else if (alignment == Alignment.Right)
            {
                x -= TextWidth(text);
            }

            int cellWidth = glyphs.Width / 16;
            int cellHeight = glyphs.Height / 16;

            spriteBatch.Begin(BlendMode);
            foreach (char c in text)
            {
                spriteBatch.Draw(glyphs, new Vector2(x, y), new Rectangle(c % 16 * cellWidth, c / 16 * cellHeight, cellWidth, cellHeight), color);
                x += widths[c];
            }
            spriteBatch.End();
        }

        public int TextWidth(string text)
        {
            int width = 0;
            foreach (char c in text)
            {
                width += widths[c];
            }
            return width;
        }
    }
}
