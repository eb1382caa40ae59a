/*
 * Maps the abstract control-device contract onto single keyboard keys and text labels, leaving
 * subclasses to fill the key, label and name fields in their constructors. Every button query
 * takes a fresh keyboard snapshot, so up and down states reflect the moment of the call rather
 * than a stored frame. The label-drawing and width methods share one font, and the arrow image and
 * its size come from one sprite map, so IControlDevice.DrawInstructions can lay out an arrow
 * image, a plus sign and a button label in a row.
 */
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace AlembicTest
{
    class AbstractKeyboardDevice : IControlDevice
    {
        /// <summary>
        /// These key and label fields keep their defaults (Keys.None and null) until a subclass
        /// constructor assigns them, because the base constructor stores only the font and the
        /// direction sprite.
        /// </summary>
        protected Keys PAUSE_BUTTON;
        protected string PAUSE_STRING;
        protected Keys SELECT_BUTTON;
        public string SELECT_STRING;
        protected Keys RESTOCK_BUTTON;
        protected string RESTOCK_STRING;

        protected Keys UP_BUTTON;
        protected Keys DOWN_BUTTON;
        protected Keys LEFT_BUTTON;
        protected Keys RIGHT_BUTTON;
        protected MySpriteFont font;
        protected MySpriteMap directionSprite;

        protected string deviceName;

        public AbstractKeyboardDevice(MySpriteFont spriteFont, MySpriteMap directionSprite)
        {
            font = spriteFont;
            this.directionSprite = directionSprite;
        }

        /// <summary>
        /// Returns the same 120 for every keyboard subclass that does not override it.
        /// </summary>
        public override int getControlDelay()
        {
            return 120;
        }

        public override bool IsPauseButtonUp()
        {
            return Keyboard.GetState().IsKeyUp(PAUSE_BUTTON);
        }

        public override bool IsPauseButtonDown()
        {
            return Keyboard.GetState().IsKeyDown(PAUSE_BUTTON);
        }

        public override bool IsSelectButtonUp()
        {
            return Keyboard.GetState().IsKeyUp(SELECT_BUTTON);
        }

        public override bool IsSelectButtonDown()
        {
            return Keyboard.GetState().IsKeyDown(SELECT_BUTTON);
        }
        public override bool IsRestockButtonDown()
        {
            return Keyboard.GetState().IsKeyDown(RESTOCK_BUTTON);
        }
        public override bool IsRestockButtonUp()
        {
            return Keyboard.GetState().IsKeyUp(RESTOCK_BUTTON);
        }

        public override bool IsRightButtonDown()
        {
            return Keyboard.GetState().IsKeyDown(RIGHT_BUTTON);
        }

        public override bool IsLeftButtonDown()
        {
            return Keyboard.GetState().IsKeyDown(LEFT_BUTTON);
        }

        public override bool IsDownButtonDown()
        {
            return Keyboard.GetState().IsKeyDown(DOWN_BUTTON);
        }

        public override bool IsUpButtonDown()
        {
            return Keyboard.GetState().IsKeyDown(UP_BUTTON);
        }

        public override void DrawPause(SpriteBatch spriteBatch, Vector2 position)
        {
            font.DrawString(spriteBatch, PAUSE_STRING, position, Color.White);
        }
        public override void DrawRestock(SpriteBatch spriteBatch, Vector2 position)
        {
            font.DrawString(spriteBatch, RESTOCK_STRING, position, Color.White);
        }

        public override void DrawSelect(SpriteBatch spriteBatch, Vector2 position)
        {
            font.DrawString(spriteBatch, SELECT_STRING, position, Color.White);
        }

        /// <summary>
        /// Begins and ends the batch itself, so the batch must not already be inside a Begin block
        /// when this is called. No source rectangle is given, so the whole texture is scaled into
        /// one sprite_width by sprite_height box.
        /// </summary>
        public override void DrawDirections(SpriteBatch spriteBatch, Vector2 position)
        {
            spriteBatch.Begin();
            spriteBatch.Draw(directionSprite.texture2D, new Rectangle((int)position.X, (int)position.Y,
                                                                       directionSprite.sprite_width, directionSprite.sprite_height), Color.White);
            spriteBatch.End();
        }

        public override int DirectionsWidth()
        {
            return directionSprite.sprite_width;
        }

        public override int DirectionsHeight()
        {
            return directionSprite.sprite_height;
        }

        /// <summary>
        /// Label widths come from the font measuring the label text, so a subclass that picks a
        /// longer label gets a wider instruction row.
        /// </summary>
        public override int PauseWidth()
        {
            return font.TextWidth(PAUSE_STRING);
        }
        public override int RestockWidth()
        {
            return font.TextWidth(RESTOCK_STRING);
        }

        public override int SelectWidth()
        {
            return font.TextWidth(SELECT_STRING);
        }

        public override string ControlDeviceName()
        {
            return deviceName;
        }
    }
}
