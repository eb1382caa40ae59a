/*
 * Loops the twinkle sheet's frames, stepping one frame once more than 70 ms of game time have
 * passed since the last step. The base always gets white, whatever colour is passed in.
 */
using System;
using Microsoft.Xna.Framework;

namespace AlembicTest {
    class TwinkleAnimation : AnimatedSprite {
        public TimeSpan lastUpdateTime=TimeSpan.Zero;
        private static int ANIMATION_DELAY_MS = 70;

        public TwinkleAnimation(MySpriteMap twinkleSprite, Vector2 pos, Color color): base(twinkleSprite, pos, Color.White) {
        }
        public override void Update(GameTime gameTime) {
            if (gameTime.TotalGameTime-lastUpdateTime>new TimeSpan(0,0,0,0,ANIMATION_DELAY_MS)) {
                // After the last frame it wraps back to frame 0.
                frame = (frame+1)%sprite.no_of_frames;
                lastUpdateTime = gameTime.TotalGameTime;
            }
        }
    }
}
