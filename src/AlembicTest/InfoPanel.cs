/*
 * Extends the scroll panel to print a "Target" label with the target number and a "Time" label
 * with the time below it, both values right-aligned to a fixed width. Update hides and shows the
 * time in turn once StartBlinkingTime has set the blink flag. No member here clears that flag, so
 * the blinking goes on once started.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace AlembicTest
{
    // I am an info panel showing the target and the time
    class InfoPanel : MyScrollPanel
    {
        /// <summary>
        /// Vertical gap in pixels between the label and value rows; Draw adds it to the offset
        /// after each row.
        /// </summary>
        private static int LINE_SPACING = 12;
        /// <summary>
        /// Right edge for the values: x = left margin + 70 - text width, so a value 20 pixels wide
        /// starts 50 pixels right of the margin.
        /// </summary>
        private static int TARGET_FIELD_WIDTH = 70;
        private static int BLINK_TIME_MS = 250;
        private MySpriteFont font;

        public int target = 0;
        public TimeSpan time = TimeSpan.Zero;

        private bool hideTime;
        private bool blink;
        private TimeSpan lastUpdate;

        public InfoPanel(Dictionary<string, MySpriteMap> spriteDict, MySpriteFont font, Vector2 position, int segments) : base(spriteDict, position, segments)
        {
            this.font = font;
            this.hideTime = false;
        }

        /// <summary>
        /// The base scroll is drawn first so the text lands on top of it.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch) {
            Vector2 offset = new Vector2(0,0);
            base.Draw(spriteBatch);
            font.DrawString(spriteBatch, "Target", position + LeftJustifyOffset() + offset, TEXT_COLOR);
            offset.Y += LINE_SPACING;

            font.DrawString(spriteBatch, "" + target, position + LeftJustifyOffset() + offset +
                new Vector2(TARGET_FIELD_WIDTH - font.TextWidth("" + target), 0), TEXT_COLOR);
            offset.Y += LINE_SPACING;
            font.DrawString(spriteBatch, "Time", position + LeftJustifyOffset() + offset, TEXT_COLOR);
            offset.Y += LINE_SPACING;
            if (!hideTime) {
                // The colons are escaped for the custom format, and ff gives hundredths, so 1
                // minute 5.25 seconds shows as "01:05:25"; any hours are dropped.
                string str = time.ToString("mm\\:ss\\:ff");
                font.DrawString(spriteBatch, str,
                        position + LeftJustifyOffset() + offset +
                        new Vector2(TARGET_FIELD_WIDTH - font.TextWidth(str), 0)
                        , TEXT_COLOR);
            }
        }
        
        public void Update(GameTime gameTime)
        {
            if (blink)
            {
                // lastUpdate starts at zero, so the first toggle comes as soon as total game time
                // passes 250 ms.
                if (gameTime.TotalGameTime - lastUpdate > new TimeSpan(0, 0, 0, 0, BLINK_TIME_MS))
                {
                    hideTime = !hideTime;
                    lastUpdate = gameTime.TotalGameTime;
                }
            }
            else
            {
                // While not blinking, the time is always visible.
                hideTime = false;
            }
        }

        internal void StartBlinkingTime()
        {
            blink = true;
        }

        public bool IsBlinking()
        {
            return blink;
        }
    }
}
