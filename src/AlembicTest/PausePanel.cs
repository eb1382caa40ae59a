/*
 * Draws the pause popup: a centred title, then two rows for continuing and for exiting to the
 * title, each made of a controller button graphic followed by its label. Each row is centred as a
 * whole by adding the button width, taken from the IControlDevice, to the text width. The label is
 * then drawn that many pixels to the right of the button.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace AlembicTest
{
    class PausePanel : PopupPanel
    {
        private MySpriteFont solsticeFont;
        private IControlDevice controller;
        private AlembicGame gameRef;

        public PausePanel(IControlDevice controller,
            int width,
            int height,
            AlembicGame gameRef) :
            base(width, height, gameRef) {
            this.controller = controller;
            this.gameRef = gameRef;
            this.solsticeFont = gameRef.solsticeFont;
        }

        /// <summary>
        /// Declared without override, so it hides the base Draw and runs only when called through a
        /// PausePanel reference.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);

            string gamePaused = "Game Paused";
            // The leading spaces pad the gap between the button graphic and the label text.
            string myContinue = "  Continue";
            string myReset = "  Exit to title";
            Vector2 pause_Pos = gameRef.CenterPosition(solsticeFont.TextWidth(gamePaused),
                0);
            // Example: a 60-pixel label and a 16-pixel button are centred as one 76-pixel row.
            Vector2 continue_Pos = gameRef.CenterPosition(
                    solsticeFont.TextWidth(myContinue) + controller.SelectWidth(),
                    0);
            Vector2 reset_Pos = gameRef.CenterPosition(
                solsticeFont.TextWidth(myReset) + controller.RestockWidth(),
                0);
            solsticeFont.DrawString(spriteBatch,
                gamePaused,
                new Vector2(
                    (int)pause_Pos.X,
                    (int)this.position.Y + 10),
               Color.White);
            controller.DrawSelect(spriteBatch,
                new Vector2(
                (int)continue_Pos.X,
                    (int)this.position.Y + 24));
            solsticeFont.DrawString(spriteBatch,
                myContinue,
                new Vector2(
                    (int)continue_Pos.X + controller.SelectWidth(),
                    (int)this.position.Y + 24),
               Color.White);
            controller.DrawRestock(spriteBatch,
                new Vector2(
                (int)reset_Pos.X,
                    (int)this.position.Y + 38));
            solsticeFont.DrawString(spriteBatch,
                myReset,
                new Vector2(
                    (int)reset_Pos.X + controller.RestockWidth(),
                    (int)this.position.Y + 38),
               Color.White);
        }
    }
}
