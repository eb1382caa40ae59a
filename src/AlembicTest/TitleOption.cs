/*
 * One menu entry: it draws its text and runs the supplied delegate on PerformAction. While
 * selected, it blinks by toggling visibility whenever more than 200 ms of total game time have
 * passed since the last toggle.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AlembicTest
{
    class TitleOption
    {
        static int BLINK_PERIOD_MS = 200;

        public Vector2 position;
        private String text;
        private MySpriteFont font;

        private bool hide = false;
        private bool selected = false;

        /// <summary>
        /// Starts at zero, so the first toggle comes on the first update after selection once total
        /// game time is over 200 ms.
        /// </summary>
        private TimeSpan lastUpdate = TimeSpan.Zero;

        private MyDelegate del;

        public TitleOption(Vector2 position, String text, MySpriteFont font, MyDelegate del)
        {
            this.position = position;
            this.text = text;
            this.font = font;
            this.del = del;
        }

        public delegate void MyDelegate();

        public void Draw(SpriteBatch spriteBatch)
        {
            if (!hide)
            {
                font.DrawString(spriteBatch, text, position, Color.White);
            }
        }

        public void Update(GameTime gameTime)
        {
            if (selected)
            {
                if (gameTime.TotalGameTime - lastUpdate > new TimeSpan(0, 0, 0, 0, BLINK_PERIOD_MS))
                {
                    hide = !hide;
                    lastUpdate = gameTime.TotalGameTime;
                }
            }
            else
            {
                // Unselected entries are always shown.
                hide = false;
            }
        }

        public void Select()
        {
            selected = true;
        }

        public void PerformAction()
        {
            // Invokes the delegate directly; a null delegate throws NullReferenceException.
            del();
        }
    }
}
