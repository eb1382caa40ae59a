/*
 * Sets up the left-hand keyboard player with WASD for movement, M to select, N to restock and
 * Pause to pause, plus the labels the base device shows for select, restock and pause.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace AlembicTest
{
    class LeftKeyboardDevice : AbstractKeyboardDevice
    {
        public LeftKeyboardDevice(MySpriteFont spriteFont, MySpriteMap directionSprite)
            : base(spriteFont, directionSprite)
        {
            PAUSE_BUTTON = Keys.Pause;
            PAUSE_STRING = "PAUSE";
            SELECT_BUTTON = Keys.M;
            SELECT_STRING = "M";
            RESTOCK_BUTTON = Keys.N;
            RESTOCK_STRING = "N";
            UP_BUTTON = Keys.W;
            DOWN_BUTTON = Keys.S;
            LEFT_BUTTON = Keys.A;
            RIGHT_BUTTON = Keys.D;

            deviceName = "Left Keyboard";
        }
    }
}
