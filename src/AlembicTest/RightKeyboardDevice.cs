/*
 * Binds the keyboard device to Pause, Page Up for select, Page Down for restock and the arrow
 * keys, with short labels for the on-screen instructions and the device name "Right Keyboard".
 */
using Microsoft.Xna.Framework.Input;

namespace AlembicTest
{
    class RightKeyboardDevice : AbstractKeyboardDevice
    {
        public RightKeyboardDevice(MySpriteFont spriteFont, MySpriteMap directionSprite)
            : base(spriteFont, directionSprite)
        {
            PAUSE_BUTTON = Keys.Pause;
            PAUSE_STRING = "PAUSE";
            SELECT_BUTTON = Keys.PageUp;
            SELECT_STRING = "PgUp";
            RESTOCK_BUTTON = Keys.PageDown;
            RESTOCK_STRING = "PgDwn";
            UP_BUTTON = Keys.Up;
            DOWN_BUTTON = Keys.Down;
            LEFT_BUTTON = Keys.Left;
            RIGHT_BUTTON = Keys.Right;
            deviceName = "Right Keyboard";
        }
    }
}
