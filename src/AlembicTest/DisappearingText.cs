/*
 * Shows a text that stays hidden at first, then appears, plays its sound once, fades out while
 * rising, and marks itself trashed when its lifetime runs out. Call Update and Draw each frame.
 * The owner removes the text once isTrashed is set.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace AlembicTest
{
    class DisappearingText
    {
        public static int LIFETIME_MS = 2400;
        Vector2 pos;
         SpriteFont comboFont;
        public bool isTrashed;
        TimeSpan lifeLeft;
        String text;
        Color color;
        SoundEffect comboSound;
        float pitch;
        private static float speed = .6f;

        public DisappearingText(String text, Vector2 pos, SpriteFont comboFont, Color color, SoundEffect comboSound, float pitch)
        {
            this.text = text;
            this.pos = pos;
            this.comboFont = comboFont;
            this.isTrashed = false;
            this.color = color;
            this.comboSound = comboSound;
            this.pitch = pitch;
            this.lifeLeft = new TimeSpan(0,0,0,0,LIFETIME_MS);
        }
        bool firstTime = true;

        internal void Update(GameTime gameTime)
        {
            if (lifeLeft < new TimeSpan(0L))
            {
                this.isTrashed = true;
                return;
            }
            // The text is visible only during the last LIFETIME_MS minus TIME_UNTIL_DISAPPEAR_MS
            // milliseconds of its life.
            if (lifeLeft < new TimeSpan(0, 0, 0, 0, LIFETIME_MS - DisappearingBehavior.TIME_UNTIL_DISAPPEAR_MS))
            {
             
                // Alpha falls in proportion to the time left in that window. With half the window
                // left, i is about 127.
                int i = (int)(lifeLeft.TotalMilliseconds * (Byte.MaxValue) / (LIFETIME_MS - DisappearingBehavior.TIME_UNTIL_DISAPPEAR_MS));
                color.A = (Byte)i;
                // The text rises a fixed 0.6 pixels per update, so its speed depends on the frame
                // rate.
                pos.Y -= speed; 
            }
            // The time is subtracted after the checks, so the text is trashed on the first update
            // after lifeLeft goes below zero.
            lifeLeft -= gameTime.ElapsedGameTime;
        }

        internal void Draw(SpriteBatch spriteBatch)
        {
            if (lifeLeft < new TimeSpan(0, 0, 0, 0, LIFETIME_MS - DisappearingBehavior.TIME_UNTIL_DISAPPEAR_MS))
            {
                // Makes the sound play only on the first draw after the text becomes visible.
                if (firstTime)
                {
                    if (comboSound != null)
                        comboSound.Play(AlembicGame.SE_SOUND_LEVEL, pitch, 0f);
                    firstTime = false;
                }
                // Uses its own Begin/End pair with non-premultiplied blending so the straight
                // alpha fade shows. Call Draw only when this batch has no Begin still open.
                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
                spriteBatch.DrawString(comboFont, text, pos, color);
                spriteBatch.End();
            }
        }
    }
}
