/*
 * Covers an inclusive band of inventory rows with one red flashing square per cell, and fans each
 * start, stop, draw and update call out to every square so the band behaves as one unit.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace AlembicTest
{
    class FlashingRows : List<FlashingSquare>
    {
        public FlashingRows(Inventory invRef, int startRow, int endRow)
            : base()
        {
            for (int i = startRow; i <= endRow; i++)
                for (int j = 0; j < invRef.noOfColumns; j++)
                    this.Add(new FlashingSquare(invRef.spriteDict["square"], invRef.convertCoords(new Vector2(j, i)), Color.Red));
        }

        internal void StartFlashing()
        {
            ForEach(f => f.StartFlashing());
        }
        internal void StopFlashing()
        {
            ForEach(f => f.StopFlashing());
        }

        internal void Draw(SpriteBatch spriteBatch)
        {
            ForEach(f => f.Draw(spriteBatch));
        }

        internal void Update(GameTime gameTime)
        {
            ForEach(f => f.Update(gameTime));
        }

        public bool isFlashing()
        {
            // Reads only the first square, since all squares are started and stopped together; the
            // list must be non-empty, so startRow must not exceed endRow.
            return this[0].isFlashing();
        }
    }
}
