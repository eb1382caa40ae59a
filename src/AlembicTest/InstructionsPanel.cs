/*
 * Draws the how-to-play popup. After the base panel is drawn, a centred title, the controller's
 * direction graphic labelled Move, its action-button graphic labelled Mix and three lines of rules
 * are laid out at fixed offsets from the panel's top. The buttons shown come from the
 * IControlDevice passed in, so the panel serves whichever control device the caller supplies.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace AlembicTest
{
    class InstructionsPanel : PopupPanel
    {
        private IControlDevice controller;
        private AlembicGame gameRef;
        private MySpriteFont solsticeFont;

        public InstructionsPanel(IControlDevice controller,
           int width,
           int height, 
           AlembicGame gameRef) :
           base(width, height, gameRef)
        {
            this.controller = controller;
            this.gameRef = gameRef;
            // Reads the game's font once, at construction.
            this.solsticeFont = gameRef.solsticeFont;
        }

        /// <summary>
        /// Declared without override, so it hides the base Draw; a call through a PopupPanel
        /// reference draws only the frame, not this content.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);

            string title = "How To Play";
            Vector2 title_Pos = gameRef.CenterPosition(solsticeFont.TextWidth(title),
                0);
            solsticeFont.DrawString(spriteBatch,
                title,
                new Vector2(
                    (int)title_Pos.X,
                    (int)this.position.Y + 10),
               Color.White);
            // CenterPosition(100, 0) centres a 100-pixel block; the graphics start 30 pixels left
            // of that block and the labels 60 pixels right of its start.
            Vector2 arrows_pos = gameRef.CenterPosition(100, 0);
            controller.DrawDirections(spriteBatch, new Vector2(
                (int)arrows_pos.X - 30,
                (int)this.position.Y + 28));
            solsticeFont.DrawString(spriteBatch,
                "Move",
                new Vector2(
                    (int)arrows_pos.X + 60,
                    (int)this.position.Y + 32),
               Color.White);

            Vector2 moveinstr = gameRef.CenterPosition(100, 0);
            controller.DrawInstructions(
                new Vector2(
                    (int)moveinstr.X - 30,
                    (int)this.position.Y + 50),
                spriteBatch, solsticeFont, -16, false, false);
            solsticeFont.DrawString(spriteBatch,
                "Mix",
                new Vector2(
                    (int)moveinstr.X + 60,
                    (int)this.position.Y + 54),
               Color.White);

            // x_offset is added to Y here: the rule text starts 76 pixels below the panel top, and
            // each line sits y_offset (16) pixels lower.
            int x_offset = 76;
            int y_offset = 16;
            solsticeFont.DrawString(spriteBatch,
                "Move and Mix potions",
                new Vector2(
                    (int)this.position.X + 8,
                    this.position.Y + x_offset + 0),
               Color.White);
            solsticeFont.DrawString(spriteBatch,
                "to form groups of 4",
                new Vector2(
                    (int)this.position.X + 8,
                    this.position.Y + x_offset + y_offset),
               Color.White);
            solsticeFont.DrawString(spriteBatch,
                "or more.",
                new Vector2(
                    (int)this.position.X + 8,
                    this.position.Y + x_offset + 2 * y_offset),
               Color.White);
        }
    }
}
