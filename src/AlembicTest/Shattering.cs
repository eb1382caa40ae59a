/*
 * One-shot shatter animation that advances one frame each time more than 50 ms of game time has
 * passed, and trashes itself after its last frame.
 */
using System;
using Microsoft.Xna.Framework;

namespace AlembicTest
{
    class Shattering : AnimatedSprite
    {
        public static int SPRITE_WIDTH = 32;
        public static int SPRITE_HEIGHT = 32;

        private static int ANIMATION_DELAY_MS = 50;

        public static int NO_OF_FRAMES = 8;

        public TimeSpan lastUpdateTime = TimeSpan.Zero;

        /// <summary>
        /// The color argument is not used, and the base receives white.
        /// </summary>
        public Shattering(MySpriteMap shatterSprite, Vector2 pos, Color color)
            : base(shatterSprite, pos, Color.White)
        { }

        public override void Update(GameTime gameTime)
        {
            if (gameTime.TotalGameTime - lastUpdateTime > new TimeSpan(0, 0, 0, 0, ANIMATION_DELAY_MS))
            {
                frame++;
                // On reaching frame 8 it steps back to 7, the last valid frame, before being
                // trashed.
                if ( frame == NO_OF_FRAMES )
                {
                    frame--;
                    this.trashed = true;
                }
                lastUpdateTime = gameTime.TotalGameTime;
            }
        }

    }
}
