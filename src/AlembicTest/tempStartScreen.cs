/*
 * Controller-detection screen: it clears to black, draws the controller picture centred near the
 * top, then explains the input options based on how many gamepads the game found, and ends with a
 * full-screen hint. Pressing select on the given control device moves on through TransferToStart.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace AlembicTest
{
    class tempStartScreen : MyDrawableGameComponent
    {
        /// <summary>
        /// Vertical layout: picture top at 60, first text line at 300, then 20 pixels per line.
        /// </summary>
        private static int CONTROLLER_MARGIN_TOP = 60;
        private static int TEXT_MARGIN_TOP = 300;
        private static int LINE_HEIGHT = 20;
        SpriteBatch spriteBatch;
        AlembicGame gameRef;
        private MySpriteFont solsticeFont;
        IControlDevice controlDevice;

        public tempStartScreen(AlembicGame alembicGame, SpriteBatch spriteBatch, MySpriteFont solsticeFont, IControlDevice controlDevice)
            : base(alembicGame)
        {
            this.spriteBatch = spriteBatch;
            this.gameRef = alembicGame;
            this.solsticeFont = solsticeFont;
            this.controlDevice = controlDevice;
        }

        public override void Update(GameTime gameTime)
        {
            if (controlDevice.IsSelectButtonDown())
            {
                gameRef.TransferToStart(this);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // Clears to black first, since the screen otherwise draws only the picture and text.
            gameRef.GraphicsDevice.Clear(Color.Black);

            spriteBatch.Begin();
            MySpriteMap controller360sprite = gameRef.SpriteDict["xbox360"];
            Vector2 controller360pos = gameRef.CenterPosition(controller360sprite.sprite_width, 0);
            spriteBatch.Draw(controller360sprite.texture2D, new Rectangle((int)controller360pos.X, CONTROLLER_MARGIN_TOP, controller360sprite.sprite_width, controller360sprite.sprite_height), Color.White);
            spriteBatch.End();

            String line1;
            String line2;
            String line3;
            Vector2 lastLinePos;

            if (gameRef.gamePads.Count == 0)
            {
                line1 = "This game supports up to two Xbox 360 controllers.";
                line2 = "Please connect controllers and reset, ";
                // A keyboard device is built with null arguments only to read its SELECT_STRING
                // label.
                line3 = "or press " + new SinglePlayerKeyboardDevice(null, null).SELECT_STRING + " to play using the keyboard.";

                Vector2 line1Pos = gameRef.CenterPosition(solsticeFont.TextWidth(line1), 0);
                line1Pos.Y = TEXT_MARGIN_TOP;
                solsticeFont.DrawString(spriteBatch, line1, line1Pos, Color.White);

                Vector2 line2Pos = gameRef.CenterPosition(solsticeFont.TextWidth(line2), 0);
                line2Pos.Y = TEXT_MARGIN_TOP + LINE_HEIGHT;
                solsticeFont.DrawString(spriteBatch, line2, line2Pos, Color.White);

                Vector2 line3Pos = gameRef.CenterPosition(solsticeFont.TextWidth(line3), 0);
                line3Pos.Y = TEXT_MARGIN_TOP + 2 * LINE_HEIGHT;
                solsticeFont.DrawString(spriteBatch, line3, line3Pos, Color.White);

                lastLinePos = line3Pos;
            }
            else
            {
                // Indexed by Count - 1, so one pad reads "One Xbox 360 controller detected." and
                // two read "Two Xbox 360 controllers detected."
                String[] words = { "One", "Two", "Three", "Four" };
                line1 = words[gameRef.gamePads.Count - 1] + " Xbox 360 controller" + (gameRef.gamePads.Count > 1 ? "s" : "") + " detected.";

                line2 = "Please press ";
                line3 = " on controller one to continue.";

                Vector2 line1Pos = gameRef.CenterPosition(solsticeFont.TextWidth(line1), 0);
                line1Pos.Y = TEXT_MARGIN_TOP;
                solsticeFont.DrawString(spriteBatch, line1, line1Pos, Color.White);

                // The second line mixes text with the pad's select glyph, so it is centred on
                // their combined width and drawn piece by piece: with widths 100, 20 and 200 the
                // pieces start at x, x + 100 and x + 120.
                Vector2 line2Pos = gameRef.CenterPosition(solsticeFont.TextWidth(line2) + gameRef.gamePads[0].SelectWidth() + solsticeFont.TextWidth(line3), 0);
                line2Pos.Y = TEXT_MARGIN_TOP + LINE_HEIGHT;
                solsticeFont.DrawString(spriteBatch, line2, line2Pos, Color.White);

                line2Pos.X += solsticeFont.TextWidth(line2);
                gameRef.gamePads[0].DrawSelect(spriteBatch, line2Pos);

                line2Pos.X += gameRef.gamePads[0].SelectWidth();
                solsticeFont.DrawString(spriteBatch, line3, line2Pos, Color.White);

                // Here the last line is the second one, as the third text follows on the same row.
                lastLinePos = line2Pos;
            }

            String line4 = "Press F4 for full screen mode.";
            // Placed one line height plus 20 pixels below the last line: y 380 with no gamepads
            // (300 + 40 + 40) and 360 with one or more (300 + 20 + 40).
            int line4Y = (int)(lastLinePos.Y+LINE_HEIGHT)+20;
            Vector2 line4Pos = gameRef.CenterPosition(solsticeFont.TextWidth(line4), 0);
            line4Pos.Y = line4Y;
            solsticeFont.DrawString(spriteBatch, line4, line4Pos, Color.White);         

        }
    }
}
