/*
 * Moves coins toward a collection point and adds their value to a cash total. spawnCoins splits an
 * amount into coins, largest value first, and puts them in a waiting queue. Update moves one
 * waiting coin into flight every COIN_DELAY_MS, updates every flying coin, and drops the ones
 * marked trashed. AddToCoinCollector plays a sound and adds a coin's value by matching its color.
 * COIN_COLORS and COIN_VALUES are parallel arrays, so an index into one must mean the same coin
 * type in the other.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace AlembicTest
{
    abstract class CoinCollector : MyOverlayComponent
    {
        protected Vector2 offset;
        public Vector2 collectionPoint;

        /// <summary>
        /// Coins in flight, which are updated and drawn; newFlyingCoins holds coins that are
        /// waiting to be released.
        /// </summary>
        protected List<AnimatedSprite> flyingCoins;
        protected List<AnimatedSprite> newFlyingCoins;
        protected MySpriteMap coinSprite;
        public static int COIN_DELAY_MS = 100;
        private TimeSpan lastCoinTime;

        public static Color[] COIN_COLORS = {Color.SandyBrown, Color.Silver, Color.Gold};
        public static int[] COIN_VALUES = { 1, 10, 500 };
        public int cash;
        private Dictionary<String, SoundEffect> soundDict;

        public CoinCollector(MySpriteMap coins, Vector2 offset, Dictionary<String, SoundEffect> soundDict)
        {
            coinSprite = coins;
            this.offset = offset;
            lastCoinTime = new TimeSpan(0);
            cash = 0;
            // completely keep track of them here
            flyingCoins = new List<AnimatedSprite>();
            newFlyingCoins = new List<AnimatedSprite>();
            this.soundDict = soundDict;
        }


        public override void Draw(SpriteBatch spriteBatch)
        {
            foreach (AnimatedSprite coin in flyingCoins)
            {
                coin.Draw(spriteBatch);
            }
        }

        public override void Update(GameTime gameTime)
        {
            // Releases at most one coin per update, so coins leave in a stream. Because
            // lastCoinTime starts at zero, the first coin can leave once game time passes
            // COIN_DELAY_MS.
            if ((newFlyingCoins.Count > 0) && (gameTime.TotalGameTime - lastCoinTime > new TimeSpan(0, 0, 0, 0, COIN_DELAY_MS)))
            {
                flyingCoins.Add(newFlyingCoins[0]);
                lastCoinTime = gameTime.TotalGameTime;

                // remove the twinkle animation of the coins here
                (newFlyingCoins[0] as RotatingCoin).twinkle.isTrashed = true;
                // Removed only after index 0 has been added and its twinkle trashed, because both
                // steps read that same element.
                newFlyingCoins.RemoveAt(0);
            }
            // Each element is cast to RotatingCoin to reach its collection-point update.
            foreach (RotatingCoin coin in flyingCoins)
            {
                coin.Update(gameTime);
                coin.Update(collectionPoint, this);
            }
            // Trashed coins are removed after the loop, because removing them inside the foreach
            // would break the enumeration.
            flyingCoins.RemoveAll(item => item.isTrashed);
        }

        public virtual void spawnCoins(int amount, Vector2 pos, TwinkleAnimation twinkle)// pos in coordinates
        {
            int currentColor = COIN_VALUES.Length - 1;

            while (currentColor >= 0)
            {
                // Greedy split. For example, 1021 gives two gold coins (1000), then two silver
                // (20), then one sandy brown (1), so five coins in all. An amount below 1 adds no
                // coins.
                while (amount >= COIN_VALUES[currentColor])
                {
                    amount -= COIN_VALUES[currentColor];
                    newFlyingCoins.Add(new RotatingCoin(coinSprite, pos, COIN_COLORS[currentColor], twinkle));
                }
                currentColor--;
            }
        }

        public virtual void AddToCoinCollector(AnimatedSprite coin)
        {
            soundDict["coin"].Play(AlembicGame.SE_SOUND_LEVEL / 2, 0, 0);
            // look the color up in the order and assign the value
            for (int i = COIN_COLORS.Length - 1; i >= 0; i--)
            {
                // The loop does not stop at a match. A color found in none of the entries adds
                // nothing.
                if (coin.color == COIN_COLORS[i])
                    cash += COIN_VALUES[i];
            }
        }
    }
}
