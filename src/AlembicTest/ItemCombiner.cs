/*
 * Decides what comes of combining two inventory items. A table indexed by colour pair holds
 * template potions; every pair defaults to sludge and is set in both orders, and the miracle and
 * bomb results exist only when the constructor flags allow them. combine puts the higher-ranked
 * item first, then handles miracle, bomb, stone, colour-mix or lock-and-key cases. Each case
 * places its result into the inventory and updates the inventory's statistics. CreatePotion builds
 * the potion class that matches a colour at a given position.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
namespace AlembicTest
{
    class ItemCombiner
    {
        /// <summary>
        /// Colours identify item kinds. Their order in COLOR_ARR gives each colour its matrix index
        /// through colorDict.
        /// </summary>
        public static Color COLOR_BLUE = Color.CornflowerBlue;
        public static Color COLOR_YELLOW = Color.Yellow;
        public static Color COLOR_RED = Color.Red;
        public static Color COLOR_PURPLE = Color.BlueViolet;
        public static Color COLOR_ORANGE = Color.Orange;
        public static Color COLOR_GREEN = Color.Green;
        public static Color COLOR_SLUDGE = Color.Gray;
        public static Color COLOR_MIRACLE = Color.White;
        public static Color COLOR_BOMB = Color.SaddleBrown;
        public static Color COLOR_STONE = Color.LightGray;
        public static Color COLOR_KEY = Color.Gold;
        public static Color COLOR_LOCK = Color.Goldenrod;

        public static Color[] COLOR_ARR = new Color[]{COLOR_BLUE, COLOR_YELLOW, COLOR_RED, COLOR_GREEN, COLOR_PURPLE, 
                                                COLOR_ORANGE, COLOR_SLUDGE, COLOR_MIRACLE, COLOR_BOMB, COLOR_STONE, COLOR_KEY, COLOR_LOCK};


        /// <summary>
        /// True for the three primary colours, the three secondary colours and sludge; false for
        /// miracle, bomb, stone, key and lock.
        /// </summary>
        internal static bool IsASetColor(Color color)
        {
            return color == COLOR_BLUE
                  || color == COLOR_RED
                  || color == COLOR_YELLOW
                  || color == COLOR_PURPLE
                  || color == COLOR_ORANGE
                  || color == COLOR_GREEN
                  || color == COLOR_SLUDGE;
        }

        private MySpriteMap potionSprite;
        private Inventory invRef;
        private System.Random random;

        /// <summary>
        /// matrix[i, j] is the template potion made by mixing colour i with colour j. Templates
        /// have position -1, -1 and are cloned before they are placed.
        /// </summary>
        private Potion[,] matrix;
        private bool miracle;
        private bool bomb;
        public Dictionary<Color, int> colorDict = new Dictionary<Color, int>();

        public ItemCombiner(Inventory invRef, System.Random random, bool miracle, bool bomb)
        {
            // Dictionary.Add throws on a duplicate key, so every colour in COLOR_ARR must be
            // distinct.
            for (int i = 0; i < COLOR_ARR.Length; i++)
            {
                colorDict.Add(COLOR_ARR[i], i);
            }

            this.potionSprite = invRef.spriteDict["potions"];
            this.invRef = invRef;
            this.random = random;
            this.miracle = miracle;
            this.bomb = bomb;
            matrix = new Potion[COLOR_ARR.Length, COLOR_ARR.Length];

            // Every pair defaults to sludge; the combinations below overwrite specific cells.
            for (int i = 0; i < COLOR_ARR.Length; i++)
                for (int j = 0; j < COLOR_ARR.Length; j++)
                    matrix[i, j] = new SludgePotion(invRef, COLOR_SLUDGE, potionSprite, -1, -1);

            // Blue plus yellow gives green, yellow plus red gives orange, and red plus blue gives
            // purple.
            AddCombination(COLOR_BLUE, COLOR_YELLOW, new SecondaryPotion(invRef, COLOR_GREEN, potionSprite, -1, -1));
            AddCombination(COLOR_YELLOW, COLOR_RED, new SecondaryPotion(invRef, COLOR_ORANGE, potionSprite, -1, -1));
            AddCombination(COLOR_RED, COLOR_BLUE, new SecondaryPotion(invRef, COLOR_PURPLE, potionSprite, -1, -1));
            // Orange plus purple gives a miracle only when the flag is set; otherwise the cell is
            // set to sludge explicitly.
            if (miracle)
            {
                AddCombination(COLOR_ORANGE, COLOR_PURPLE, new MiraclePotion(invRef, COLOR_MIRACLE, potionSprite, -1, -1));
            }
            else
            {
                AddCombination(COLOR_ORANGE, COLOR_PURPLE, new SludgePotion(invRef, COLOR_SLUDGE, potionSprite, -1, -1));
            }
            if (bomb)
            {
                AddCombination(COLOR_ORANGE, COLOR_GREEN, new BombPotion(invRef, COLOR_BOMB, potionSprite, -1, -1));
            }
            else
            {
                AddCombination(COLOR_ORANGE, COLOR_GREEN, new SludgePotion(invRef, COLOR_SLUDGE, potionSprite, -1, -1));
            }
            // A pair of the same colour gives that colour back. Any pair not listed, such as green
            // plus red, stays sludge.
            AddCombination(COLOR_BLUE, COLOR_BLUE, new PrimaryPotion(invRef, COLOR_BLUE, potionSprite, -1, -1));
            AddCombination(COLOR_RED, COLOR_RED, new PrimaryPotion(invRef, COLOR_RED, potionSprite, -1, -1));
            AddCombination(COLOR_YELLOW, COLOR_YELLOW, new PrimaryPotion(invRef, COLOR_YELLOW, potionSprite, -1, -1));
            AddCombination(COLOR_GREEN, COLOR_GREEN, new SecondaryPotion(invRef, COLOR_GREEN, potionSprite, -1, -1));
            AddCombination(COLOR_ORANGE, COLOR_ORANGE, new SecondaryPotion(invRef, COLOR_ORANGE, potionSprite, -1, -1));
            AddCombination(COLOR_PURPLE, COLOR_PURPLE, new SecondaryPotion(invRef, COLOR_PURPLE, potionSprite, -1, -1));
        }

        private Potion colorCombine(Color color, Color color2)
        {
            // Cloning keeps the templates out of play. A colour missing from colorDict throws
            // KeyNotFoundException.
            return matrix[colorDict[color], colorDict[color2]].clone();
        }

        private void AddCombination(Color color, Color color2, Potion potion)
        {
            matrix[colorDict[color], colorDict[color2]] = potion;
            // The mirrored cell gets its own clone, so cells (a, b) and (b, a) never share an
            // instance.
            matrix[colorDict[color2], colorDict[color]] = potion.clone();
        }

        /// <summary>
        /// Stone, key, lock and any unlisted colour fall through to the throw.
        /// </summary>
        internal Potion CreatePotion(Color color, Vector2 pos)
        {
            if (color == COLOR_BLUE || color == COLOR_RED || color == COLOR_YELLOW)
                return new PrimaryPotion(invRef, color, potionSprite, (int)pos.X, (int)pos.Y);
            if (color == COLOR_ORANGE || color == COLOR_PURPLE || color == COLOR_GREEN)
                return new SecondaryPotion(invRef, color, potionSprite, (int)pos.X, (int)pos.Y);
            if (color == COLOR_SLUDGE)
                return new SludgePotion(invRef, COLOR_SLUDGE, potionSprite, (int)pos.X, (int)pos.Y);
            if (color == COLOR_MIRACLE)
                return new MiraclePotion(invRef, color, potionSprite, (int)pos.X, (int)pos.Y);
            if (color == COLOR_BOMB)
                return new BombPotion(invRef, color, potionSprite, (int)pos.X, (int)pos.Y);
            throw new System.NotImplementedException();
        }

        internal void combine(Inventory inventory, InventoryItem first, InventoryItem second, Vector2 toIndex)
        {
            // Swaps the pair so the higher rank comes first; equal ranks keep their order. For
            // example, a primary (rank 0) with a miracle (rank 5) runs with the miracle first.
            if (GetRank(first) < GetRank(second))
            {
                combine(inventory, second, first, toIndex);
                return;
            }

            AlembicGame.Log("combining a " + first + " with a " + second);

            if (first is MiraclePotion)
            {
                if (second is MiraclePotion)
                {
                    // Two miracles cancel out into sludge at the target cell.
                    Potion p = CreatePotion(COLOR_SLUDGE, new Vector2(toIndex.X, toIndex.Y));
                    AlembicGame.Log("pos = " + toIndex);
                    p.position = new Vector2(toIndex.X, toIndex.Y);
                    inventory.AddItem(p, toIndex);
                }
                else
                {
                    // The miracle is placed, fixed in place, at the target before it acts on the
                    // other item.
                    first.position = new Vector2(toIndex.X,toIndex.Y);
                    first.updateBehavior = new ImmobileBehavior();
                    inventory.AddItem(first, toIndex);
                    (first as MiraclePotion).PerformMiracle(inventory, second, toIndex);
                }
            }
            else if (first is BombPotion)
            {
                // The bomb explodes against the other item and is then added back at the target
                // cell.
                first.position = new Vector2((int)toIndex.X, (int)toIndex.Y);
                AlembicGame.Log("do explode");
                (first as BombPotion).PerformExplosion(inventory, second, toIndex);
                inventory.AddItem(first, first.position);
            }
            else if (first is Stone)
            {

                // A bomb ranks below a stone, so it arrives here as the second item and is
                // exploded.
                if (second is BombPotion)
                {
                    second.position = new Vector2((int)toIndex.X, (int)toIndex.Y);
                    (second as BombPotion).PerformExplosion(inventory, second, toIndex);
                    inventory.AddItem(second, first.position);
                    return;
                }
                // Any other item dropped on a stone shatters: it is counted, animated at the
                // stone's screen coordinates, and no item is added.
                AlembicGame.Log("smashed potion against stone!");
                inventory.stat.shatteredByMoving++;
                inventory.AddShatterAnimation(inventory.convertCoords(first.position));
            }
            else if (first is SludgePotion || (first is PrimaryPotion || first is SecondaryPotion) &&
                                             (second is PrimaryPotion || second is SecondaryPotion))
            {
                inventory.stat.mixed++;
                // mixedNoSludge counts only non-sludge results; miraclesCreated counts mixes that
                // yield a miracle.
                Potion p = colorCombine(first.color, second.color).clone();
                if (!(p is SludgePotion))
                    inventory.stat.mixedNoSludge++;

                if (p is MiraclePotion)
                    inventory.stat.miraclesCreated++;

                AlembicGame.Log("pos = " + toIndex);
                p.position = new Vector2(toIndex.X, toIndex.Y);
                inventory.AddItem(p, toIndex);
            }
            else if (first is Lock && second is Key)
            {
                // A key used on a lock clears the cell to a blank item and spawns coins at the
                // key's screen coordinates.
                inventory.AddItemToMatrix(new BlankItem(inventory, (int)toIndex.X, (int)toIndex.Y), toIndex);
                inventory.spawnCoins(999, inventory.convertCoords(second.position));
            }
            else
            {
                // Any remaining pair, such as a key with a potion, throws.
                AlembicGame.Log("I don't know how to combine a " + first.ToString() + " with a " + second.ToString());
                throw new System.NotImplementedException();
            }

        }

        /// <summary>
        /// Ranks fix which item leads in combine. No item has rank 2, and any unlisted type throws.
        /// </summary>
        private int GetRank(InventoryItem item)
        {
            if (item is PrimaryPotion)
                return 0;
            if (item is SecondaryPotion)
                return 1;
            if (item is SludgePotion)
                return 3;
            if (item is BombPotion)
                return 4;
            if (item is MiraclePotion)
                return 5;
            if (item is Stone)
                return 6;
            if (item is Key)
                return 7;
            if (item is Lock)
                return 8;
            throw new System.NotImplementedException();
        }
    }
}
