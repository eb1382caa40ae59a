using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace AlembicTest {
    /// <summary>
    /// Potion that cycles through COLOR_ARR while drawn and can recolour nearby potions through
    /// PerformMiracle.
    /// </summary>
    class MiraclePotion : Potion {

        /// <summary>
        /// Probability that an affected potion will be transformed
        /// when a miracle is performed.
        /// </summary>
        private static double RAND_THRESHOLD = 0.6;
        /// <summary>
        /// Give a random number since we need it to control the miracle
        /// behavior.
        /// </summary>
        private static Random random = new Random();
        /// <summary>
        /// Index of the next color to flux to.
        /// </summary>
        private int color_count = 0;
        /// <summary>
        /// Colors to flux between
        /// </summary>
        public static Color[] COLOR_ARR = { 
            Color.LightPink,
            Color.LightYellow, 
            Color.Lime, 
            Color.Magenta, 
            Color.SkyBlue, 
        };
        /// <summary>
        /// Shortest time between flux changes
        /// </summary>
        public static int COLOR_FLUX_PERIOD_MS = 50;
        /// <summary>
        /// Last time we fluxed
        /// </summary>
        private TimeSpan lastFluxTime = TimeSpan.Zero;
        /// <summary>
        /// Gap between fluxes
        /// </summary>
        private TimeSpan period = new TimeSpan(0,0,0,0,COLOR_FLUX_PERIOD_MS);

        /// <summary>
        /// The copy takes the colour currently shown, which changes as the potion fluxes, and
        /// truncates the position to whole pixels.
        /// </summary>
        internal override Potion clone()
        {
            return new MiraclePotion(invRef, color, potionSprite,
                (int) position.X, (int) position.Y);
        }

        /// <summary>
        /// This potion has the same members as a regular potion, but
        /// fluxes between the colors in the color array and gives
        /// 999 sets.
        /// </summary>
        /// <param name="invRef"></param>
        /// <param name="color"></param>
        /// <param name="potionSprite"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public MiraclePotion(Inventory invRef,
            Color color,
            MySpriteMap potionSprite,
            int x,
            int y)
            : base(invRef, color, potionSprite, x, y)
        {
            // Uses the third row of the potion sprite sheet, where PrimaryPotion uses the first.
            this.setSize = 999;
            this.price = 12;
            this.spriteToUse = new Rectangle(
                0,
                (2) * potionSprite.sprite_height,
                potionSprite.sprite_width,
                potionSprite.sprite_height);
        }

        public override string ToString()
        {
            return "Miracle Potion at " + position + " with behavior "
                + updateBehavior.ToString();
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // The colour changes only when more than period has passed since the last change,
            // measured on lastUpdatedAt. Drawing more often than updating therefore does not speed
            // up the cycle. With five colours and 50 ms, one full cycle takes a little over 250
            // ms.
            if (lastUpdatedAt - lastFluxTime > period) {
                this.color = COLOR_ARR[color_count++ % COLOR_ARR.Length];
                lastFluxTime = lastUpdatedAt;
            }
            base.Draw(spriteBatch);
        }

        /// <summary>
        /// Performs the miracle. Looks through the adjacent and big cross
        /// items around toIndex; potions there are, by chance (and always
        /// the one at toIndex), transformed into potions of the color
        /// of second.
        /// </summary>
        /// <param name="inventory"></param>
        /// <param name="second"></param>
        /// <param name="toIndex"></param>
        public void PerformMiracle(Inventory inventory,
                InventoryItem second,
                Vector2 toIndex)
        {
            List<InventoryItem> affected = inventory.getAdjacentAndBigCross(
                toIndex);
            // The sound plays once per miracle even if no potion is affected.
            inventory.soundDict["miracle"].Play(AlembicGame.SE_SOUND_LEVEL, 0, 0);
            foreach (InventoryItem item in affected)
            {
                if (item is Potion
                    && item.updateBehavior.isMiracleble())
                {
                    // Each eligible neighbour is transformed with probability 0.6; the potion at
                    // toIndex always is.
                    if (random.NextDouble() < RAND_THRESHOLD
                        || item == inventory.GetItemAt(toIndex))
                    {
                        // The new potion takes the colour of second and the position of the item
                        // it replaces.
                        Potion newPotion = inventory.combiner.CreatePotion(second.color,
                            new Vector2(item.position.X, item.position.Y));
                        // For the potion at toIndex, the MiraclingBehavior goes into
                        // previousBehavior and its current updateBehavior stays in place. Other
                        // potions have their updateBehavior replaced.
                        if (item == inventory.GetItemAt(toIndex)) {
                            item.updateBehavior.previousBehavior
                                = new MiraclingBehavior(newPotion);
                            AlembicGame.Log("Found myself " + item);
                        } else {
                            item.updateBehavior
                                = new MiraclingBehavior(newPotion);
                            AlembicGame.Log("miracling!");
                        }
                    }
                }
            }
        }
    }
}
