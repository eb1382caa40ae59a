/*
 * Shows a popup that counts down ten seconds of game time and draws "Continue?" with the whole
 * seconds left beneath it. Update must run each frame to drain the countdown. The countdown is
 * clamped at zero so that timeExpired can test for exact equality. Draw paints the base panel
 * first, then both strings, each centered horizontally at a fixed offset below the panel's top
 * edge.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AlembicTest
{
    class ContinuePanel : PopupPanel
    {
        private IControlDevice controller;
        private AlembicGame gameRef;
        private MySpriteFont solsticeFont;
        private TimeSpan timeLeft = new TimeSpan(0,0,10);

        public ContinuePanel(IControlDevice controller, int width, int height, AlembicGame gameRef) : base(width, height, gameRef)
        {
            this.controller = controller;
            this.gameRef = gameRef;
            this.solsticeFont = gameRef.solsticeFont;
        }

        internal void Update( GameTime gameTime )
        {
            timeLeft -= gameTime.ElapsedGameTime;
            if ( timeLeft < TimeSpan.Zero )
            {
                timeLeft = TimeSpan.Zero;
            }
        }

        internal bool timeExpired()
        {
            return timeLeft == TimeSpan.Zero;
        }

        /// <summary>
        /// Declared with new, so this method hides the base Draw: a call through a PopupPanel
        /// reference runs only the base panel drawing.
        /// </summary>
        public new void Draw( SpriteBatch spriteBatch )
        {
            base.Draw(spriteBatch);
            string text = "Continue?";
            // Rounds down, so 9.4 seconds left shows "9" and the last second before expiry shows
            // "0".
            string timeText = "" + (int)Math.Floor(timeLeft.TotalSeconds);
            Vector2 textPos = gameRef.CenterPosition(solsticeFont.TextWidth(text), 0);
            Vector2 timePos = gameRef.CenterPosition(solsticeFont.TextWidth(timeText), 0);
            solsticeFont.DrawString( 
                spriteBatch, 
                text, 
                new Vector2((int)textPos.X, (int)this.position.Y+14), 
                Color.White 
            );
            solsticeFont.DrawString(
                spriteBatch,
                timeText,
                new Vector2((int)timePos.X, (int)this.position.Y + 38),
                Color.White
            );
        }
    }
}
