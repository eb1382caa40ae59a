/*
 * Stores the inventory grid as a column-by-row array of items. The top NO_OF_VIRTUAL_ROWS rows lie
 * above the visible area and are left out of item counting and the minimap. Every cell starts as a
 * BlankItem, and this class's removals write a fresh BlankItem back. Matching groups are found by
 * a recursive flood fill that marks potions as counted and clears the marks only at the end.
 * FillWithRandomNoCombos uses that same search to refill cleared cells until no full set remains.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlembicTest;
using Microsoft.Xna.Framework;

namespace AlembicTest
{
    class InventoryMatrix
    {
        /// <summary>
        /// Total rows, virtual ones included. With the defaults, rows 20 through 39 are the real
        /// area, and the minimap draws row 20 at its top.
        /// </summary>
        public static int NO_OF_ROWS = 40;

        /// <summary>
        /// Rows below this index are virtual. NoOfItemsInReal and DrawMiniMap start counting at
        /// this row.
        /// </summary>
        public static int NO_OF_VIRTUAL_ROWS = 20;
        
        public static int NO_OF_COLUMNS = 7;




        InventoryItem[,] matrix;

        Inventory invRef;

        public InventoryMatrix(Inventory inventory)
        {
            invRef = inventory;
            // Indexed [column, row], i.e. [x, y], matching Vector2 X and Y in AddItemAt and
            // GetItemAt.
            matrix = new InventoryItem[NO_OF_COLUMNS, NO_OF_ROWS];
            // Every cell gets an item before any use, so scans that read updateBehavior or color
            // do not meet an unset cell.
            clearMatrix();
            
        }


        internal void AddItemAt(InventoryItem item, Vector2 position)
        {
            // The position is truncated to int. A position outside the 7 by 40 array throws
            // IndexOutOfRangeException.
            matrix[(int)position.X, (int)position.Y] = item;
        }

        internal InventoryItem GetItemAt(Vector2 position)
        {
            return matrix[(int)position.X, (int)position.Y];
        }



        private void clearMatrix()
        {
            for (int y = NO_OF_ROWS-1; y >= 0; y--)
            {
                for (int x = NO_OF_COLUMNS-1; x >= 0; x--)
                {
                    // Each blank gets its own cell coordinates, so blanks carry a position like
                    // any other item.
                    matrix[x, y] = new BlankItem(invRef, x, y);
                }
            }
        }



        internal List<List<Potion>> findAllAdjoiningSets()
        {
            List<List<Potion>> allPotions = new List<List<Potion>>();

            for (int y = NO_OF_ROWS - 1; y >= 0; y--)
            {
                for (int x = 0; x < NO_OF_COLUMNS; x++)
                {
                    InventoryItem potTarget = GetItemAt(new Vector2(x, y));
       
                    List<Potion> pots = new List<Potion>();
                    // Disappearing potions are skipped as start points. A potion already counted
                    // by an earlier fill produces an empty list, which is dropped below, so no
                    // potion appears in two sets.
                    if (!(potTarget.updateBehavior is DisappearingBehavior) && potTarget is Potion)
                    {
                        findAdjoiningPotions((Potion)potTarget, new Vector2(x, y), pots);
                    }

                    if (pots.Count > 0)
                    {
                        allPotions.Add(pots);
                    }
                }
            }
            // Counted marks are reset only after all sets are gathered. Resetting sooner would let
            // each member of a group start the same group again.
            foreach (List<Potion> pots in allPotions)
            {
                foreach (Potion pot in pots)
                {
                    pot.counted = false;
                }
            }
            return allPotions;
        }

        /// <summary>
        /// Depth-first flood fill. It adds the potion at pos if that potion is uncounted and in the
        /// same set as target, marks it, then recurses into the orthogonal neighbours within
        /// bounds. Every neighbour is compared with target, the starting potion, not with the cell
        /// it was reached from.
        /// </summary>
        private List<Potion> findAdjoiningPotions(Potion target, Vector2 pos, List<Potion> adjoining)
        {
            InventoryItem item = GetItemAt(pos);
            if (item is Potion)
            {
                Potion toSearch = (Potion)item;
                if (!toSearch.counted && toSearch.sameSetAs(target))
                {

                    toSearch.counted = true;
                    adjoining.Add(toSearch);

                    if (pos.X > 0)
                    {
                        findAdjoiningPotions(target, pos + (new Vector2(-1, 0)), adjoining);
                        

                    }
                    if (pos.X < NO_OF_COLUMNS - 1)
                    {
                        findAdjoiningPotions(target, pos + (new Vector2(1, 0)), adjoining);
                    }
                    // From a real row, the fill moves up no further than row NO_OF_VIRTUAL_ROWS. A
                    // fill that starts in a virtual row can still move sideways and down through
                    // virtual rows.
                    if (pos.Y > NO_OF_VIRTUAL_ROWS)
                    {
                        findAdjoiningPotions(target, pos + (new Vector2(0, -1)), adjoining);
                    }
                    if (pos.Y < NO_OF_ROWS - 1)
                    {
                        findAdjoiningPotions(target, pos + (new Vector2(0, 1)), adjoining);
                    }



                }
                
                
            }
            return adjoining;
        }

        /// <summary>
        /// Returns up to eight surrounding cells of the 3 by 3 block, clipped at the edges and
        /// excluding the centre. At (0,0) it returns three items.
        /// </summary>
        internal List<InventoryItem> GetAllAdjacent(Vector2 index)
        {
            List<InventoryItem> items = new List<InventoryItem>();
            for (int i = (int)Math.Max(index.Y - 1, 0); i <= (int)Math.Min(index.Y + 1, NO_OF_ROWS - 1); i++)
            {
                for (int j = (int)Math.Max(index.X - 1, 0); j <= (int)Math.Min(index.X + 1, NO_OF_COLUMNS - 1); j++)
                {
                    if (!(index.X == j && index.Y == i))
                    {
                        items.Add(matrix[j, i]);
                    }
                }
            }
            return items;
        }

        /// <summary>
        /// Returns cells within Manhattan distance 2, centre included: 13 cells in open space and
        /// fewer at the edges. At (0,0) it returns six: (0,0), (1,0), (2,0), (0,1), (1,1) and
        /// (0,2).
        /// </summary>
        internal List<InventoryItem> GetAdjacentAndBigCross(Vector2 index)
        {
            List<InventoryItem> items = new List<InventoryItem>();
            for (int i = (int)Math.Max(index.Y - 2, 0); i <= (int)Math.Min(index.Y + 2, NO_OF_ROWS - 1); i++)
            {
                for (int j = (int)Math.Max(index.X - 2, 0); j <= (int)Math.Min(index.X + 2, NO_OF_COLUMNS - 1); j++)
                {
                    if (Math.Abs(index.Y - i) + Math.Abs(index.X - j) < 3)
                    {
                        items.Add(matrix[j, i]);
                    }
                }
            }
            return items;
        }

        /// <summary>
        /// Returns only cells at Manhattan distance exactly 1, so diagonals and the centre are
        /// excluded. A corner yields two cells.
        /// </summary>
        internal List<InventoryItem> getAllOrthoAdjacent(Vector2 index)
        {
            List<InventoryItem> items = new List<InventoryItem>();
            for (int i = (int)Math.Max(index.Y - 1, 0); i <= (int)Math.Min(index.Y + 1, NO_OF_ROWS - 1); i++)
            {
                for (int j = (int)Math.Max(index.X - 1, 0); j <= (int)Math.Min(index.X + 1, NO_OF_COLUMNS - 1); j++)
                {
                    if (Math.Abs(index.X - j) + Math.Abs(index.Y - i) == 1)
                    {
                        items.Add(matrix[j, i]);
                    }
                }
            }
            return items;
        }


        /// <summary>
        /// Counts non-blank cells in the real rows only; items in virtual rows are ignored.
        /// </summary>
        internal int NoOfItemsInReal()
        {
            int count = 0;
            for (int i = NO_OF_VIRTUAL_ROWS; i < NO_OF_ROWS; i++)
            {
                for (int j = 0; j < NO_OF_COLUMNS; j++)
                {
                    if (matrix[j, i] is BlankItem == false)
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        /**
         * Returns true if there are non-falling items in row
         **/
        internal bool nonFallingItemsInRow(int row)
        {
            for (int i = 0; i < NO_OF_COLUMNS; i++)
            {
                // A cell counts if it is neither blank nor currently falling. The scan exits at
                // the first such cell of the row.
                if (!(matrix[i, row] is BlankItem) && !(matrix[i, row].updateBehavior is FallingBehavior))
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// The first pass fills blank cells in rows from NO_OF_ROWS-1 up to NO_OF_VIRTUAL_ROWS+2
        /// with emitter items. Any set whose size reaches setSize is then cleared to blank, and
        /// later passes refill those holes from stoneEmitter. This repeats until no full set
        /// remains. Rows NO_OF_VIRTUAL_ROWS and NO_OF_VIRTUAL_ROWS+1 are not filled.
        /// </summary>
        internal void FillWithRandomNoCombos(ItemEmitter emitter, ItemEmitter stoneEmitter)
        {

            int iteration = 0;
            bool noComboFound;
            
            do
            {
                for (int y = NO_OF_ROWS - 1; y > NO_OF_VIRTUAL_ROWS + 1; y--)
                {
                    for (int x = NO_OF_COLUMNS - 1; x >= 0; x--)
                    {

                        if (matrix[x, y] is BlankItem)
                        {
                            if (iteration == 0)
                            {
                                matrix[x, y] = emitter.CreateItem(x, y, invRef);
                            }
                            else
                            {
                                matrix[x, y] = stoneEmitter.CreateItem(x, y, invRef);
                            }
                        }

                    }
                }
                iteration++;
                List<List<Potion>> pots = findAllAdjoiningSets();
                noComboFound = true;
                foreach (List<Potion> pot in pots)
                {
                    // pot[0] always exists because findAllAdjoiningSets returns only non-empty
                    // lists. For example, a group of 3 with setSize 3 is cleared.
                    if (pot.Count >= pot[0].setSize)
                    {
                        noComboFound = false;
                        foreach (Potion item in pot)
                        {
                            matrix[(int)item.position.X, (int)item.position.Y] =
                                new BlankItem(invRef, (int)item.position.X, (int)item.position.Y);
                        }
                    }
                }
            } while (!noComboFound);
        }

        /// <summary>
        /// Pixel size of one minimap cell.
        /// </summary>
        private static int MINIMAP_SIZE = 3;

        /// <summary>
        /// Writes the filled rows to the console as one letter per listed color, columns right to
        /// left. A color not listed prints nothing, which shifts the rest of that row left.
        /// </summary>
        private void PrintMatrix()
        {
            for (int y = NO_OF_ROWS - 1; y > NO_OF_VIRTUAL_ROWS + 1; y--)
            {
                for (int x = NO_OF_COLUMNS - 1; x >= 0; x--)
                {
                    if (matrix[x, y] is BlankItem)
                    {
                        Console.Write(' ');
                    }
                    else if (matrix[x, y].color == ItemCombiner.COLOR_RED)
                    {
                        Console.Write('R');
                    }
                    else if (matrix[x, y].color == ItemCombiner.COLOR_BLUE)
                    {
                        Console.Write('B');
                    }
                    else if (matrix[x, y].color == ItemCombiner.COLOR_YELLOW)
                    {
                        Console.Write('Y');
                    }
                    else if (matrix[x, y].color == ItemCombiner.COLOR_GREEN)
                    {
                        Console.Write('G');
                    }
                    else if (matrix[x, y].color == ItemCombiner.COLOR_PURPLE)
                    {
                        Console.Write('P');
                    }
                    else if (matrix[x, y].color == ItemCombiner.COLOR_ORANGE)
                    {
                        Console.Write('O');
                    }

                }
                Console.WriteLine(' ');
            }
            Console.WriteLine("------------------------------------");
        }

        /// <summary>
        /// Draws each real-row cell as a MINIMAP_SIZE square tinted with the item's color, using
        /// the sprite map's second frame row as the source. With 7 by 20 real cells at 3 pixels,
        /// the map is 21 by 60 pixels.
        /// </summary>
        public void DrawMiniMap(Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch, Vector2 pos, MySpriteMap square)
        {
            spriteBatch.Begin();
            for (int y = NO_OF_VIRTUAL_ROWS; y < NO_OF_ROWS; y++)
            {
                for (int x = 0; x < NO_OF_COLUMNS; x++)
                {
                    spriteBatch.Draw(square.texture2D, new Rectangle((int)pos.X + MINIMAP_SIZE * x, (int)pos.Y + MINIMAP_SIZE * (y - NO_OF_VIRTUAL_ROWS), MINIMAP_SIZE, MINIMAP_SIZE),
                        new Rectangle(0, square.sprite_height, square.sprite_width, square.sprite_height), matrix[x, y].color);
                }
            }
            spriteBatch.End();
        }
    }
}
