/*
 * Collects screen entries of three kinds and draws them in one pass: images, text labels, and
 * labels followed by a number. Each Add method appends to its own list and returns the new entry's
 * index, which callers keep as a handle for UpdateText or UpdateValue. Indices of different kinds
 * are unrelated, and because nothing is removed a handle stays valid. Draw renders all images
 * first, so text appears on top of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using ZalleLor;

namespace ElementalGame
{
    public class HeadsUpDisplay
    {
        private class TextDisplay
        {
            public string text;
            public Vector2 position = new Vector2(0,0);
            public int width, height;
            public Color color;
        }

        /// <summary>
        /// A label followed by a number; the number is drawn just to the right of the label's
        /// measured width.
        /// </summary>
        private class ValueDisplay
        {
            public string text;
            public float value;
            public Vector2 position = new Vector2(0, 0);
            public int width, height;
            public Color color;
        }

        private class ImageDisplay
        {
            public Texture2D image;
            public Vector2 position = new Vector2(0, 0);
            public int width, height;
            public Color color;
        }

        private List<TextDisplay> textDisplays = new List<TextDisplay>();
        private List<ValueDisplay> valueDisplays = new List<ValueDisplay>();
        private List<ImageDisplay> imageDisplays = new List<ImageDisplay>();

        public HeadsUpDisplay()
        {
        }

        public int AddTextDisplay( string text,Vector2 position,int width,int height,Color color )
        {
            TextDisplay td = new TextDisplay();
            td.text = text;
            td.position = position;
            td.width = width;
            td.height = height;
            td.color = color;
            textDisplays.Add( td );

            // The returned index is the entry's position in the text list and counts only text
            // entries.
            return textDisplays.Count - 1;
        }

        public int AddValueDisplay( string text, float value,Vector2 position, int width, int height, Color color )
        {
            ValueDisplay vd = new ValueDisplay();
            vd.text = text;
            vd.value = value;
            vd.position = position;
            vd.width = width;
            vd.height = height;
            vd.color = color;
            valueDisplays.Add( vd );

            return valueDisplays.Count - 1;
        }

        public int AddImageDisplay( Texture2D image,Vector2 position, int width, int height, Color color)
        {
            ImageDisplay id = new ImageDisplay();
            id.image = image;
            id.position = position;
            id.width = width;
            id.height = height;
            id.color = color;
            imageDisplays.Add( id );

            return imageDisplays.Count - 1;
        }

        /// <summary>
        /// An index outside the text list is ignored without error, as UpdateValue does for values.
        /// </summary>
        public void UpdateText( int index,string newText )
        {
            if (index<0 || index>=textDisplays.Count)
            {
                return;
            }

            textDisplays[index].text = newText;
        }

        public void UpdateValue( int index, float newValue )
        {
            if (index < 0 || index >= valueDisplays.Count)
            {
                return;
            }

            valueDisplays[index].value = newValue;
        }

        public void Draw( SpriteBatch spriteBatch )
        {
            Draw( spriteBatch, 0, 0 );
        }

        /// <summary>
        /// The offsets shift every entry together, so the whole display can be drawn at another
        /// screen position.
        /// </summary>
        public void Draw( SpriteBatch spriteBatch ,int xoffset, int yoffset)
        {
            foreach (ImageDisplay id in imageDisplays)
            {
                // Each image is stretched to fill its width and height at its position and is
                // tinted by its color.
                spriteBatch.Draw( id.image, new Rectangle( (int)id.position.X + xoffset, (int)id.position.Y + yoffset, id.width, id.height ), id.color );
            }

            foreach (TextDisplay td in textDisplays)
            {
                TextWriter.Arial.Draw(td.position.X + xoffset, td.position.Y + yoffset, td.text, Alignment.Left, td.color);
            }

            foreach (ValueDisplay vd in valueDisplays)
            {
                TextWriter.Ogilvie14.Draw( vd.position.X+xoffset, vd.position.Y+yoffset, vd.text, Alignment.Left, vd.color);
                // The label is measured in the same Ogilvie14 font it is drawn in, so the number
                // starts where the label ends. A label 60 pixels wide at X 10 puts the number at X
                // 70.
                int offset = TextWriter.Ogilvie14.TextWidth( vd.text );
                // Concatenating with an empty string turns the float into text using default
                // formatting.
                TextWriter.Arial.Draw( vd.position.X + offset + xoffset, vd.position.Y + yoffset, "" + vd.value, Alignment.Left, vd.color );
            }
        }
    }
}
