/*
 * Creates a random potion for a grid cell from a seed in [0, colorCount), where colorCount is the
 * first dimension of COLOR_ARR minus 3.
 */
using System;
using System.Collections.Generic;

namespace AlembicTest
{
    class RandomPotionEmitter : ItemEmitter
    {
        private Random random;
        private Dictionary<String, MySpriteMap> spriteDict;

        public RandomPotionEmitter(Dictionary<String, MySpriteMap> spriteDict)
        {
            this.random = new Random();
            this.spriteDict = spriteDict;
        }


        public override InventoryItem CreateItem(int x, int y, Inventory invRef)
        {
            int colorCount = ItemCombiner.COLOR_ARR.GetLength(0) - 3;

            int seed = (int)Math.Floor(random.NextDouble() * colorCount);

            // Seeds 0-5 map two to one onto COLOR_ARR[0..2] (seed 5 gives index 2), and seeds 6-8
            // map onto COLOR_ARR[3..5] (seed 7 gives index 4); any higher seed throws
            // NotImplementedException.
            if (seed < 6)
            {
                return new PrimaryPotion(invRef, ItemCombiner.COLOR_ARR[(int)Math.Floor(seed / 2.0)], spriteDict["potions"], x, y);
            }
            else if (seed < 9)
            {
                return new SecondaryPotion(invRef, ItemCombiner.COLOR_ARR[seed - 3], spriteDict["potions"], x, y);
            }
            else
            {
                throw new NotImplementedException();
            }
        }
    }
}
