/*
 * Holds a sprite-sheet reference, a screen position and a tint, and draws one frame of the sheet
 * per call. Frames are stacked vertically, so frame n is the cell starting at y = n ×
 * sprite_height. Subclasses choose the frame in Update, which does nothing here. Draw opens and
 * closes its own batch, so it must not be called while the caller's SpriteBatch is already begun.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace AlembicTest {
    class AnimatedSprite
    {
        /// <summary>
        /// Amount of movement per step in pixels.
        /// </summary>
        public static float SPEED = 0.2f;

        /// <summary>
        /// Row index into the vertical strip of frames; stays 0 until a subclass sets it.
        /// </summary>
        protected int frame;

        protected MySpriteMap sprite;

        /// <summary>
        /// Pixel Position in screen of the Sprite.
        /// </summary>
        public Vector2 position;

        public Color color;

        protected bool trashed;

        public bool isTrashed {
            get { return trashed; }
            set { trashed = value; }
        }

        public AnimatedSprite(MySpriteMap sprite,
                                Vector2 position, 
                                Color color)
        {
            this.sprite = sprite;
            this.position = new Vector2(position.X, position.Y);
            this.color = color;
            this.trashed = false;
        }

        public override string ToString()
        {
            return "animated sprite at " + position;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // Immediate sorting draws each call as it is made, and NonPremultiplied blending
            // treats the texture's colours as straight alpha.
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
            // Example: with 16×24 cells and frame 3, the source rectangle is (0, 72, 16, 24) and
            // the destination is a 16×24 box at the truncated position, so nothing is scaled.
            spriteBatch.Draw(
                this.sprite.texture2D,
                new Rectangle((int)position.X,
                            (int)position.Y,
                            sprite.sprite_width,
                            sprite.sprite_height),
                new Rectangle(0,
                                frame*sprite.sprite_height,
                                sprite.sprite_width,
                                sprite.sprite_height),
                this.color
               );
            spriteBatch.End();
            
        }

        /// <summary>
        /// Empty by default; animated subclasses override it to advance frame.
        /// </summary>
        public virtual void Update(GameTime gameTime)
        {
        
        }
    }
}
