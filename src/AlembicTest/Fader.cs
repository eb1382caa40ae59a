/*
 * Fades from one screen to another through black over timeSpan. The constructor disables the
 * outgoing screen. Update raises the overlay alpha from 0 to 1 during the first half of timeSpan,
 * swaps which screen is visible at the midpoint, lowers alpha back to 0 over the second half, and
 * then enables the incoming screen. Draw covers whatever was drawn before it in the frame.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AlembicTest
{
    class Fader
    {
        private DrawableGameComponent fromScreen, toScreen;
        private TimeSpan timeSpan;
        private bool done;
        private float alpha;
        private MySpriteMap sprite;
        private SpriteBatch spriteBatch;
        private bool increasing = true;
        private TimeSpan progress = TimeSpan.Zero;

        public Fader(SpriteBatch spriteBatch, MySpriteMap sprite, DrawableGameComponent fromScreen, DrawableGameComponent toScreen, TimeSpan timeSpan)
        {
            this.fromScreen = fromScreen;
            this.toScreen = toScreen;
            this.timeSpan = timeSpan;
            this.sprite = sprite;
            this.spriteBatch = spriteBatch;

            fromScreen.Enabled = false;
        }

        internal void Draw( GameTime gameTime )
        {
            spriteBatch.Begin();
            // A region of the sprite's second row is stretched over the whole screen, and black
            // scaled by alpha makes it translucent.
            spriteBatch.Draw( 
                sprite.texture2D, 
                new Rectangle( 
                    0, 
                    0, 
                    AlembicGame.SCREEN_WIDTH, 
                    AlembicGame.SCREEN_HEIGHT
                ), 
                new Rectangle( 
                    0, 
                    sprite.sprite_height, 
                    sprite.sprite_width, 
                    sprite.sprite_height
                ), 
                Color.Black * alpha
            );
            spriteBatch.End();
        }

        internal void Update( GameTime gameTime )
        {
            if (!done)
            {
                if (increasing)
                {
                    // Alpha is computed before progress advances, so it trails by one frame. With
                    // a 1000 ms span and progress at 250 ms, alpha is 0.5.
                    alpha = (float)progress.TotalMilliseconds / (float)(timeSpan.TotalMilliseconds / 2);
                }
                else
                {
                    alpha = 1 - (float)progress.TotalMilliseconds / (float)(timeSpan.TotalMilliseconds / 2);
                }
                progress += gameTime.ElapsedGameTime;
                // When a half-span is exceeded, progress restarts at zero for the next phase.
                // After the fading-out half, done freezes alpha at its last computed value, which
                // may be slightly above 0.
                if (progress.TotalMilliseconds > timeSpan.TotalMilliseconds / 2)
                {
                    progress = TimeSpan.Zero;
                    if (increasing)
                    {
                        this.increasing = false;
                        this.fromScreen.Visible = false;
                        this.toScreen.Visible = true;
                    }
                    else
                    { 
                        this.toScreen.Enabled = true;                    
                        done = true;
                    }
                    return;
                }
            }
        }
    }
}
