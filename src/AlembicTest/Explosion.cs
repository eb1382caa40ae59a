/*
 * Steps an animated sprite forward one frame every 70 ms of game time. When it runs past the last
 * frame, it holds the final frame and marks itself trashed.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AlembicTest
{
    class Explosion : AnimatedSprite
    {
        public Explosion(MySpriteMap explosionSprite, Vector2 pos, Color color) : base(explosionSprite,pos,color)
        {
        }

        private static int ANIMATION_DELAY_MS = 70;
        public TimeSpan lastUpdateTime = TimeSpan.Zero;

        public override void Update(GameTime gameTime)
        {
            // lastUpdateTime starts at zero, so the first step comes once total game time passes
            // 70 ms; each later step is timed from the one before.
            if (gameTime.TotalGameTime - lastUpdateTime > new TimeSpan(0,0,0,0,ANIMATION_DELAY_MS))
            {
                frame++;
                if (frame == sprite.no_of_frames)
                {
                    frame--;
                    trashed = true;
                }
                lastUpdateTime = gameTime.TotalGameTime;
            }
        }
    }
}
