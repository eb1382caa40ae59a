/*
 * Base for non-potion items that draw one source rectangle from a sprite map, centred in the grid
 * square. ToString returns the type label and the position.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using AlembicTest;

namespace AlembicTest
{
    abstract class OtherItem : InventoryItem
    {
        private string type;
        protected MySpriteMap sprite;

        public OtherItem(Inventory invRef, UpdateBehavior update, MoveIntoBehavior move, int x, int y, Rectangle spriteToUse, string type)
            : base(invRef, update, move, x, y)
        {
            this.spriteToUse = spriteToUse;
            this.type = type;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            // The screen position comes from the inventory's coordinate conversion and is then
            // shifted to centre the sprite. The sprite field must be set by a subclass before
            // drawing, because this class never assigns it.
            Vector2 vec = offsetBySpriteDim(this.invRef.convertCoords(this.position));
            spriteBatch.Draw(sprite.texture2D, new Rectangle((int)vec.X, (int)vec.Y, sprite.sprite_width, sprite.sprite_height), spriteToUse, Color.White);
            spriteBatch.End();
        }


        private Rectangle spriteToUse;

        public override string ToString()
        {
            return type + " at " + base.position;
        }

        protected Vector2 offsetBySpriteDim(Vector2 coords)
        {
            // Both offsets use the square's width, so centring assumes a square cell. Square width
            // 30 and a 24-pixel sprite give a 3-pixel offset.
            return new Vector2(coords.X + (int)Math.Floor((this.invRef.spriteDict["square"].sprite_width - this.sprite.sprite_width) / 2.0), coords.Y + (int)Math.Floor((this.invRef.spriteDict["square"].sprite_width - this.sprite.sprite_height) / 2.0));  
        }
    }
}
