using System;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace AlembicTest {
    /// <summary>
    /// A Potion is an item in the inventory. Different potions
    /// can be combined to give even more Potions.
    /// </summary>
    abstract class Potion : InventoryItem {
        /// <summary>
        /// The sprite of the potion.
        /// </summary>
        protected MySpriteMap potionSprite;

        /// <summary>
        /// What subset of the sprite should be drawn. Depends on the
        /// subclass of potions and the size of the sprite.
        /// </summary>
        protected Rectangle spriteToUse;
        /// <summary>
        /// To check if we have already counted this potion when combining.
        /// </summary>
        public bool counted = false;

        /// <summary>
        /// Each subclass returns a new potion of its own kind at the same position.
        /// </summary>
        abstract internal Potion clone();

        /// <summary>
        /// The number of sets you get from this potion the normal way.
        /// Allows for MiraclePotions.
        /// </summary>
        public int setSize = 4;
        /// <summary>
        /// Every potion falls and can be moved or mixed. Subclasses must still set spriteToUse,
        /// which the base leaves empty.
        /// </summary>
        public Potion(Inventory invRef,
            Color color,
            MySpriteMap potionSprite,
            int x,
            int y)
            : base(invRef, new FallableBehavior(), new MoveOrMixBehavior(), x, y)
        {
            this.potionSprite = potionSprite;
            this.color = color;
        }

        /// <summary>
        /// Potions never take another item falling into them.
        /// </summary>
        public override bool canbeFallenInto()
        {
            return false;
        }
        public override bool canBeShattered()
        {
            return true;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // Begins and ends its own batch, so it must not be called inside another Begin.
            spriteBatch.Begin();
            Vector2 offsettedCoords = offsetBySpriteDim(invRef.convertCoords(position));
            spriteBatch.Draw(
                potionSprite.texture2D,
                new Rectangle((int)offsettedCoords.X,
                            (int)offsettedCoords.Y,
                            potionSprite.sprite_width,
                            potionSprite.sprite_height),
                spriteToUse,
                 color
               );
            spriteBatch.End();
        }

        /// <summary>
        /// Centres the potion sprite in a square cell, as in OtherItem. A 16-wide square and a
        /// 9-wide sprite give an offset of 3 on each axis.
        /// </summary>
        protected Vector2 offsetBySpriteDim(Vector2 coords) {
            return new Vector2(
                    coords.X 
                        + (int) Math.Floor((double) (invRef.spriteDict["square"].sprite_width 
                                                    - potionSprite.sprite_width) / 2),
                    coords.Y 
                        + (int) Math.Floor((double) (invRef.spriteDict["square"].sprite_width 
                                                    - potionSprite.sprite_height) / 2)
                );
        }

        public override string ToString()
        {
            return color + " potion at " + position + " with behavior "
                + updateBehavior.ToString();
        }

        /// <summary>
        /// Both colours must be set colours and equal. A potion with a non-set colour never
        /// matches, not even a copy of itself.
        /// </summary>
        internal bool sameSetAs(Potion target)
        {
            return
                ItemCombiner.IsASetColor(color)
                && ItemCombiner.IsASetColor(target.color)
                && color == target.color;
        }
    }
}
