/*
 * Draws one recipe row, "first + second = result", as three copies of the top-left frame of one
 * sprite map tinted with the three colors. When qmark is set, a "?" takes the place of the result.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AlembicTest
{
    class Recipe
    {
            private MySpriteMap mySpriteMap;
            private Color color1;
            private Color color2;
            private Color color3;
            private Vector2 pos;
            private bool qmark;
            private MySpriteFont font;
            /// <summary>
            /// Shared yellow for the "+", "=" and "?" glyphs.
            /// </summary>
            private static Color TEXT_COLOR = Color.Yellow;


            public Recipe(MySpriteMap mySpriteMap, Color color1, Color color2, Color color3, Vector2 pos, bool qmark, MySpriteFont font)
            {
                this.mySpriteMap = mySpriteMap;
                this.color1 = color1;
                this.color2 = color2;
                this.color3 = color3;
                this.pos = pos;
                this.qmark = qmark;
                this.font = font;
            }

            /// <summary>
            /// Each sprite is drawn in its own Begin/End pair, with the font text drawn between the
            /// pairs; all text sits 5 pixels below pos.Y.
            /// </summary>
            internal void Draw(SpriteBatch spriteBatch)
            {
                spriteBatch.Begin();
                MySpriteMap sprite = mySpriteMap;
                spriteBatch.Draw(sprite.texture2D, new Rectangle((int)pos.X, (int)pos.Y, sprite.sprite_width, sprite.sprite_height), new Rectangle(0, 0, sprite.sprite_width, sprite.sprite_height), color1);
                spriteBatch.End();

                // X offsets from pos, with sprite width 32 and both symbols 10 wide: "+" at 32,
                // second sprite at 42, "=" at 74, result at 84, "?" at 88.
                font.DrawString(spriteBatch, "+", pos + new Vector2(sprite.sprite_width, 5), TEXT_COLOR);

                spriteBatch.Begin();
                spriteBatch.Draw(sprite.texture2D, new Rectangle((int)pos.X + font.TextWidth("+") + sprite.sprite_width, (int)pos.Y, sprite.sprite_width, sprite.sprite_height), new Rectangle(0, 0, sprite.sprite_width, sprite.sprite_height), color2);
                spriteBatch.End();

                font.DrawString(spriteBatch, "=", pos + new Vector2((sprite.sprite_width * 2) + font.TextWidth("="), 5), TEXT_COLOR);

                if (qmark)
                {
                    font.DrawString(spriteBatch, "?", pos + new Vector2(font.TextWidth("+") + 2 * sprite.sprite_width + font.TextWidth("=") + 4, 5), TEXT_COLOR);

                }
                else
                {

                    spriteBatch.Begin();
                    // The result sprite uses the same offset the "?" would, without its extra 4
                    // pixels.
                    spriteBatch.Draw(sprite.texture2D, new Rectangle((int)pos.X + font.TextWidth("+") + 2 * sprite.sprite_width + font.TextWidth("="), (int)pos.Y, sprite.sprite_width, sprite.sprite_height), new Rectangle(0, 0, sprite.sprite_width, sprite.sprite_height), color3);
                    spriteBatch.End();
                }
            }
    }

}
