/*
 * Abstract base for overlay pieces: subclasses implement per-frame Update with GameTime and Draw
 * into a SpriteBatch that the caller supplies.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace AlembicTest
{
    abstract class MyOverlayComponent
    {
        public abstract void Draw(SpriteBatch spriteBatch);

        public abstract void Update(GameTime gameTime);
    }
}
