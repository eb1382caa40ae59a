/*
 * Animates a walking figure that faces one of four directions. Each direction maps to a four-step
 * frame cycle. Update advances one step whenever more than ANIMATION_DELAY_MS has passed since the
 * last step, setting the inherited frame that Draw uses.
 */
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace AlembicTest
{
    class WalkingShadax : AnimatedSprite
    {
        private static int ANIMATION_DELAY_MS = 200;
        private int index;
        private string direction;
        private int[] walkingFramesSW = {1, 2, 1, 0};
        private int[] walkingFramesNW = { 9, 10, 9, 8 };
        private int[] walkingFramesNE = { 7, 8, 7, 6 };
        private int[] walkingFramesSE = { 4, 5, 4, 3 };
        private TimeSpan lastUpdate = TimeSpan.Zero;
        /// <summary>
        /// Keyed by "SW", "NW", "SE" and "NE"; any other direction makes the constructor throw
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<string, int[]> walkingFrames
                = new Dictionary<string, int[]>();

        public WalkingShadax(MySpriteMap shadaxSprite,
                            Vector2 cursorPos,
                            Color color,
                            string direction) 
            : base(shadaxSprite, cursorPos, color)
        {
            this.direction = direction;
            walkingFrames.Add("SW", walkingFramesSW);
            walkingFrames.Add("NW", walkingFramesNW);
            walkingFrames.Add("SE", walkingFramesSE);
            walkingFrames.Add("NE", walkingFramesNE);
            // index is still 0 here, so the figure starts on the first frame of its cycle, which
            // is 1 for SW.
            frame = walkingFrames[direction][index];
        }

        public override void Update(GameTime gameTime)
        {
            // Compares total game time, so with a 200 ms delay at 60 fps a step happens about
            // every 13th frame.
            if (gameTime.TotalGameTime - lastUpdate > new TimeSpan(0,0,0,0,ANIMATION_DELAY_MS)) {
                // Wraps after four steps, so SW cycles through frames 1, 2, 1, 0 and back to 1.
                index = (index + 1) % 4;
                frame = walkingFrames[direction][index];
                lastUpdate = gameTime.TotalGameTime;
            }
        }
    }
}
