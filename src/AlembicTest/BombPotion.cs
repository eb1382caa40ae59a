/*
 * A potion that acts as a bomb: it cannot be shattered, has a setSize of 999 and a price of 0, and
 * draws from the third row of the sprite sheet. While its BombBehavior reports vibrating, Draw
 * jitters it sideways. PerformExplosion switches it to an ExplodeBehavior.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace AlembicTest {
    class BombPotion : Potion {
        private Vector3 orangeVec = new Vector3(ItemCombiner.COLOR_ORANGE.R, ItemCombiner.COLOR_ORANGE.G, ItemCombiner.COLOR_ORANGE.B);

        private Vector3 greenVec = new Vector3(ItemCombiner.COLOR_GREEN.R, ItemCombiner.COLOR_GREEN.G, ItemCombiner.COLOR_GREEN.B);

        public BombPotion(Inventory invRef, Color color, MySpriteMap sprite, int x, int y)
        : base(invRef, color, sprite, x, y) {
            this.setSize = 999;
            this.price = 0;
            updateBehavior = new BombBehavior();
            // The source rectangle starts at y = 2 * sprite_height, which selects row index 2 of
            // the sheet at the width of one frame.
            spriteToUse = new Rectangle(0, 2 * sprite.sprite_height, sprite.sprite_width, sprite.sprite_height);
        }

        override public bool canBeShattered() {
            return false;
        }

        override public void Draw(SpriteBatch spriteBatch) {
            int vibeOffset = 0;
            if (updateBehavior is BombBehavior && ((BombBehavior)updateBehavior).IsVibrating) {
                // Next(3) yields 0 to 2, so after subtracting 1 the horizontal offset is -1, 0 or
                // +1 pixel.
                vibeOffset = new System.Random().Next(3) - 1;
            }
            // Draw begins and ends its own batch, so the caller's SpriteBatch must not already be
            // between Begin and End.
            spriteBatch.Begin();
            Vector2 vec = offsetBySpriteDim(invRef.convertCoords(position));
            spriteBatch.Draw(potionSprite.texture2D, new Rectangle((int)vec.X + vibeOffset, (int)vec.Y, potionSprite.sprite_width,
                potionSprite.sprite_height), spriteToUse, color);
            spriteBatch.End();
        }

        /// <summary>
        /// The copy gets a fresh BombBehavior from the constructor rather than this potion's
        /// current behavior, and its position is truncated to whole numbers.
        /// </summary>
        override internal Potion clone() {
            return new BombPotion(invRef, color, potionSprite, (int)position.X, (int)position.Y);
        }

        internal void PerformExplosion(Inventory inventory, InventoryItem second, Vector2 toIndex) {
            AlembicGame.Log("changing prev to explode");
            // The outgoing behavior's previousBehavior is set to an ExplodeBehavior, and a
            // separate new ExplodeBehavior then becomes the current behavior.
            updateBehavior.previousBehavior = new ExplodeBehavior();
            updateBehavior = new ExplodeBehavior();
        }

        public override string ToString() {
            return "Bomb Potion at " + position;
        }

    }
}
