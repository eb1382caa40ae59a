/*
 * Draws a collector's cash as a vertical stack of tinted coins with the amount printed beneath it.
 * The cash is split greedily into coins, starting from the last COIN_VALUES entry, and each coin
 * becomes one layer of the stack. AddToCoinCollector repeats the same split after each delivered
 * coin, lifting collectionPoint by one COIN_HEIGHT per coin so that arriving coins aim at the
 * current top.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace AlembicTest
{
    class CoinStack : CoinCollector
    {
        public static int LENGTH_OF_STACK = 360;
        public static int COIN_HEIGHT = 4;
        

        private float collectionPointBase;
        private MySpriteFont font;

        public CoinStack( MySpriteMap coins, Vector2 offset, MySpriteFont font, Dictionary<string, SoundEffect> soundDict )
            : base(coins, offset, soundDict )
        {
            // Example with a 32-pixel-wide sprite at offset (10, 20): the base is 20 + 360 + 16 +
            // 2 = 398 and the first target is (28, 396). After each delivered coin the target Y is
            // measured from 398.
            this.collectionPointBase = offset.Y + LENGTH_OF_STACK + coins.sprite_width / 2 + 2;
            this.collectionPoint = new Vector2(offset.X + coins.sprite_width / 2 + 2, 
                offset.Y + LENGTH_OF_STACK + coins.sprite_width / 2);
            this.font = font;
        }

        public override void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            int c = cash;
            int height = 0;
            int coinTypeRef = COIN_COLORS.Length - 1;

            while ( coinTypeRef >= 0 )
            {
                // Each pass takes off one coin of this value and draws it one COIN_HEIGHT above
                // the last. Any remainder that fits no value is not drawn.
                while ( c >= COIN_VALUES[coinTypeRef] )
                {
                    c -= COIN_VALUES[coinTypeRef];
                    Vector2 pos = ( offset + 
                        new Vector2( 0, LENGTH_OF_STACK - height * COIN_HEIGHT ) + 
                        new Vector2( coinSprite.sprite_width / 2, coinSprite.sprite_width / 2 ) );// corrected for origin of sprite ( offset + vector2(width/2, width/2) )
                    // The source region is the sprite sheet's third row, tinted with the coin
                    // type's color.
                    spriteBatch.Draw(coinSprite.texture2D, new Rectangle( 
                        (int)pos.X,
                        (int)pos.Y,
                        coinSprite.sprite_width,
                        coinSprite.sprite_height
                    ), new Rectangle( 
                        0, 
                        2 * coinSprite.sprite_height,
                        coinSprite.sprite_width,
                        coinSprite.sprite_height
                    ), COIN_COLORS[coinTypeRef] );
                    height++;
                }
                coinTypeRef--;
            }    
            spriteBatch.End();
            // The amount is right-aligned so its text ends 10 pixels right of the collection
            // point, 14 pixels below the stack base.
            font.DrawString(spriteBatch, "" + cash, 
                new Vector2(
                    this.collectionPoint.X - font.TextWidth("" + cash) + 10,
                    this.collectionPointBase + 14
                ),
                Color.White
            );
            base.Draw(spriteBatch);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        public override void AddToCoinCollector(AnimatedSprite coin)
        {
            base.AddToCoinCollector(coin);
            this.collectionPoint.Y = collectionPointBase;
            // Each coin in the split raises the target one layer, so 3 coins put it 12 pixels
            // above the base.
            int c = cash;
            int coinRefType = COIN_COLORS.Length - 1;
            while ( coinRefType >= 0 )
            {
                while ( c >= COIN_VALUES[coinRefType] )
                {
                    c -= COIN_VALUES[coinRefType];
                    this.collectionPoint.Y -= COIN_HEIGHT;
                }
                coinRefType--;
            }
        }   
    }
}
