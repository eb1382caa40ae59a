/*
 * Makes a random inventory item at a given position by a uniform draw that picks a primary potion,
 * secondary potion or stone colored from ItemCombiner.COLOR_ARR.
 */
using System;
using System.Collections.Generic;

namespace AlembicTest {
    class RandomPotionOrStoneEmitter : ItemEmitter {
        private Random random;

        private Dictionary<String, MySpriteMap> spriteDict;

        public RandomPotionOrStoneEmitter(Dictionary<String, MySpriteMap> spriteDict) {
            this.random = new Random();
            this.spriteDict = spriteDict;
        }

        override public InventoryItem CreateItem(int x, int y, Inventory invRef) {
            int numItems = ItemCombiner.COLOR_ARR.GetLength(0) - 2;
            // The draw is 0 to numItems - 1; any value of 10 or more reaches the exception below.
            int itemNum = (int)Math.Floor(random.NextDouble() * numItems);
            if (itemNum < 6) {
                // Values 0-5 map to color rows 0,0,1,1,2,2 (e.g. 5 gives floor(2.5) = 2), so each
                // primary color is twice as likely as each secondary.
                return new PrimaryPotion(invRef, ItemCombiner.COLOR_ARR[(int)Math.Floor(itemNum / 2.0)], spriteDict["potions"], x, y);
            } else if (itemNum < 9) {
                // Values 6-8 map to color rows 3-5.
                return new SecondaryPotion(invRef, ItemCombiner.COLOR_ARR[itemNum - 3], spriteDict["potions"], x, y);
            } else if (itemNum < 10) {
                return new Stone(invRef, ItemCombiner.COLOR_STONE, spriteDict["items"], x, y);
            } else {
                throw new System.NotImplementedException();
            }
        }


    }
}
