/*
 * Draws a bordered rectangular panel from tiles stacked vertically in one sprite map. Draw places
 * corner, edge and fill tiles on a grid of (width + 2) by (height + 2) cells that starts at
 * position. width and height count inner cells only. getWidth and getHeight add the two border
 * cells and convert to pixels, so callers can size or centre the panel.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace AlembicTest
{
    class GreenPanel
    {
        private MySpriteMap mySpriteMap;
        /// <summary>
        /// Top-left pixel of the outer border; public so owners can move the panel between draws.
        /// </summary>
        public Vector2 position;
        /// <summary>
        /// Inner columns, not counting the two border columns.
        /// </summary>
        private int width;
        private int height;

        public GreenPanel(MySpriteMap mySpriteMap, Vector2 position, int width, int height)
        {
            this.mySpriteMap = mySpriteMap;
            this.position = position;
            this.width = width;
            this.height = height;
        }

        public int getHeight() {
            // Example: height 3 with 8-pixel tiles gives (3 + 2) × 8 = 40 pixels.
            return (height + 2) * mySpriteMap.sprite_height;
        }

        public int getWidth()
        {
            return (width + 2) * mySpriteMap.sprite_width;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // Default Begin, so the caller's batch must not already be begun.
            spriteBatch.Begin();

            // Top-left corner: tile row 0 of the strip, drawn at the panel origin.
            spriteBatch.Draw(mySpriteMap.texture2D,
                        new Rectangle((int)position.X, (int)position.Y,
                            mySpriteMap.sprite_width, mySpriteMap.sprite_height),
                        new Rectangle(0,0,
                            mySpriteMap.sprite_width, mySpriteMap.sprite_height),
                        Color.White);
            // Top edge: tile row 6, repeated for inner columns 1 to width. With width 0 this loop
            // draws nothing and the two corners meet.
            for (int i = 1; i <= width; i++)
            {
                spriteBatch.Draw(mySpriteMap.texture2D,
                    new Rectangle(i * mySpriteMap.sprite_height + (int)position.X, 
                            (int)position.Y,
                            mySpriteMap.sprite_width, mySpriteMap.sprite_height),
                    new Rectangle(0, 6*mySpriteMap.sprite_height,
                    mySpriteMap.sprite_width, mySpriteMap.sprite_height),
                    Color.White);
            }
            // Top-right corner, tile row 3, in column width + 1.
            spriteBatch.Draw(mySpriteMap.texture2D,
                        new Rectangle((width + 1)*mySpriteMap.sprite_height + (int)position.X, 
                                    (int)position.Y,
                            mySpriteMap.sprite_width, mySpriteMap.sprite_height),
                        new Rectangle(0, 3 * mySpriteMap.sprite_height,
                            mySpriteMap.sprite_width, mySpriteMap.sprite_height),
                        Color.White);

            // Each inner row holds a left edge (tile row 1), width fill tiles (tile row 7) and a
            // right edge (tile row 4). Example: width 2 and height 1 give a 4×3 grid with two fill
            // tiles.
            for (int i = 1; i <= height; i++) {
                spriteBatch.Draw(mySpriteMap.texture2D,
                    new Rectangle((int)position.X,
                        i * mySpriteMap.sprite_height + (int)position.Y,
                        mySpriteMap.sprite_width, mySpriteMap.sprite_height),
                    new Rectangle(0,mySpriteMap.sprite_height,
                    mySpriteMap.sprite_width, mySpriteMap.sprite_height),
                    Color.White);
                for (int j = 1; j <= width; j++) {
                spriteBatch.Draw(mySpriteMap.texture2D,
                    new Rectangle(j * mySpriteMap.sprite_height + (int)position.X,
                        i * mySpriteMap.sprite_height + (int)position.Y,
                        mySpriteMap.sprite_width, mySpriteMap.sprite_height),
                    new Rectangle(0,7*mySpriteMap.sprite_height,
                    mySpriteMap.sprite_width, mySpriteMap.sprite_height),
                    Color.White);
                }
                spriteBatch.Draw(mySpriteMap.texture2D,
                        new Rectangle((width+1)*mySpriteMap.sprite_height + (int)position.X, 
                                        i*mySpriteMap.sprite_height + (int)position.Y,
                            mySpriteMap.sprite_width, mySpriteMap.sprite_height),
                        new Rectangle(0, 4 * mySpriteMap.sprite_height,
                            mySpriteMap.sprite_width, mySpriteMap.sprite_height),
                        Color.White);
            }
            // Bottom row, in grid row height + 1: corner tile row 2, then edge tile row 8 across,
            // then corner tile row 5.
            spriteBatch.Draw(mySpriteMap.texture2D,
                        new Rectangle((int)position.X, (height + 1)*mySpriteMap.sprite_height + (int)position.Y,
                            mySpriteMap.sprite_width, mySpriteMap.sprite_height),
                        new Rectangle(0, 2 * mySpriteMap.sprite_height,
                            mySpriteMap.sprite_width, mySpriteMap.sprite_height),
                        Color.White);
            for (int i = 1; i <= width; i++) {
                spriteBatch.Draw(mySpriteMap.texture2D,
                    new Rectangle(i * mySpriteMap.sprite_height + (int)position.X, 
                                    (height + 1)*mySpriteMap.sprite_height + (int)position.Y,
                        mySpriteMap.sprite_width, mySpriteMap.sprite_height),
                    new Rectangle(0, 8*mySpriteMap.sprite_height,
                    mySpriteMap.sprite_width, mySpriteMap.sprite_height),
                    Color.White);
            }
            spriteBatch.Draw(mySpriteMap.texture2D,
                        new Rectangle((width + 1)*mySpriteMap.sprite_height + (int)position.X, 
                                    (height + 1)*mySpriteMap.sprite_height + (int)position.Y,
                            mySpriteMap.sprite_width, mySpriteMap.sprite_height),
                        new Rectangle(0, 5 * mySpriteMap.sprite_height,
                            mySpriteMap.sprite_width, mySpriteMap.sprite_height),
                        Color.White);

            spriteBatch.End();
        }
    }
}
