/*
 * Defines the contract each input device implements: button state queries, drawing of button
 * labels and an arrow image, their sizes, a name and a control delay. Devices are ordered by
 * playerIndex through CompareTo. DrawInstructions is the one shared routine, and it combines the
 * abstract draw and width calls into a single row reading arrows, a plus sign, then either the
 * select or the restock label.
 */
using System;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace AlembicTest
{
    //for writing a device driver for new input methods (e.g. special keyboards, joysticks etc)
    public abstract class IControlDevice : IComparable
    {
        public int playerIndex;

        public abstract bool IsPauseButtonUp();
        public abstract bool IsPauseButtonDown();
        public abstract bool IsSelectButtonUp();
        public abstract bool IsSelectButtonDown();

        public abstract bool IsRightButtonDown();
        public abstract bool IsLeftButtonDown();
        public abstract bool IsDownButtonDown();
        public abstract bool IsUpButtonDown();
        public abstract bool IsRestockButtonDown();

        public abstract void DrawPause(SpriteBatch spriteBatch, Vector2 position);
        public abstract void DrawSelect(SpriteBatch spriteBatch, Vector2 position);
        public abstract void DrawRestock(SpriteBatch spriteBatch, Vector2 position);

        //arrow buttons image
        public abstract void DrawDirections(SpriteBatch spriteBatch, Vector2 position);

        public abstract int PauseWidth();
        public abstract int SelectWidth();
        public abstract int RestockWidth();
        public abstract int DirectionsWidth(); 
        public abstract int DirectionsHeight(); 

        public abstract string ControlDeviceName();
        public abstract int getControlDelay();
        public abstract bool IsRestockButtonUp();


        public int CompareTo(object other)
        {
            // Only playerIndex is compared. If the argument is null or not a device, the cast
            // yields null and the member access throws a NullReferenceException.
            return this.playerIndex.CompareTo((other as IControlDevice).playerIndex);
        }

        public void DrawInstructions(Vector2 position, SpriteBatch spriteBatch, MySpriteFont solsticeFont, int yoff, bool drawrestock, bool centered)
        {
            // The total row width is measured first so that centered mode can start half of it
            // left of position.X. For example, a 40-wide arrow image, a 10-wide plus and a 30-wide
            // label give a length of 80 and xbegin = X - 40.
            int length = DirectionsWidth() + solsticeFont.TextWidth("+") + ((drawrestock) ? RestockWidth() : SelectWidth());
            int heightDiff = 24;
            int xbegin;

            if (centered)
            {
                xbegin = (int)position.X - (length / 2);
            }
            else
            {
                xbegin = (int)position.X;
            }
            // The arrow image is placed so its vertical middle sits 24 pixels below position.Y +
            // yoff, while the text is drawn at a fixed offset of 20 pixels.
            DrawDirections(spriteBatch, new Vector2(xbegin, (int)position.Y + yoff + (heightDiff - DirectionsHeight() / 2)));
            solsticeFont.DrawString(spriteBatch, "+", new Vector2(xbegin + DirectionsWidth(), (int)position.Y + yoff + 20), Color.White);
            if (!drawrestock)
            {
                DrawSelect(spriteBatch, new Vector2(xbegin + DirectionsWidth() + solsticeFont.TextWidth("+"), (int)position.Y + yoff + 20));
            }
            else 
            {
                DrawRestock(spriteBatch, new Vector2(xbegin + DirectionsWidth() + solsticeFont.TextWidth("+"), (int)position.Y + yoff + 20));
            }
        }
    }
}
