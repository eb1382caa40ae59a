/*
 * Binds the single-player keyboard: Escape pauses, Space selects, Q restocks and the arrow keys
 * move. Only the first three bindings get display labels here.
 */
using Microsoft.Xna.Framework.Input;
namespace AlembicTest
{
    class SinglePlayerKeyboardDevice : AbstractKeyboardDevice
    {
        public SinglePlayerKeyboardDevice(MySpriteFont solsticeFont, MySpriteMap directionSprite)
            : base(solsticeFont,directionSprite)
        {
            PAUSE_BUTTON =  Keys.Escape;
            PAUSE_STRING = "ESC";
            SELECT_BUTTON = Keys.Space;
            SELECT_STRING = "SPACE";
            RESTOCK_BUTTON = Keys.Q;
            RESTOCK_STRING = "Q";
            UP_BUTTON = Keys.Up;
            DOWN_BUTTON = Keys.Down;
            LEFT_BUTTON = Keys.Left;
            RIGHT_BUTTON = Keys.Right;
            deviceName = "Single Pl. Keyboard";
        }
    }
}
