/*
 * Draws text from a bitmap font laid out as one row of 9x9 px glyphs that begins at the space
 * character. Text is measured as 9 px per character.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace AlembicTest
{
    public class MySpriteFont
    {
        public static int sprite_width = 9;
        public static int sprite_height = 9;

        Texture2D texture2D;

        public MySpriteFont(Texture2D texture2D)
        {
            this.texture2D = texture2D;
        }

        internal void DrawString(SpriteBatch spriteBatch, string text, Vector2 position, Color color)
        {
                // Each call opens and closes its own batch, so the caller must not already be
                // inside a Begin.
                spriteBatch.Begin();
                int i = 0;
                foreach (char c in text)
                {
                    // Glyph column is the character code minus 32: 'A' (65) gives column 33, so
                    // the source x is 297.
                    int font_code = c - 32;
                    spriteBatch.Draw(texture2D, new Rectangle((int)(position.X + i * sprite_width), (int)position.Y, 
                                        sprite_width, sprite_height), 
                                        new Rectangle(font_code * sprite_width, 0, 
                                        sprite_width, sprite_height),color);
                    i++;
                }
                spriteBatch.End();
        }

        internal int TextWidth(string text)
        {
            int width = 0;
            foreach (char c in text)
            {
                width += sprite_width;
            }
            return width;
        }
    }
}
