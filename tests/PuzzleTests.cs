/*
 * Exercises the inventory's puzzle rules on Board instances laid out by hand. It covers moves,
 * falls and mixes, the full colour recipe table, combo payouts, bombs, miracles, stones, keys and
 * locks, and that every named map gets built. Most tests place items by cell, drive the cursor
 * with Board.Cursor and Board.Move, let time pass with Board.Play, then read cells back with At.
 * Row 39 lies below row 38, so an item moved over a blank cell in row 39 falls into it.
 */
using System;
using AlembicTest;
using Microsoft.Xna.Framework;
using Xunit;

namespace Alembic.Tests
{
    [Collection("game")]
    public class PuzzleTests
    {
        /// <summary>
        /// Short names for the six mixable colours keep the recipe table and the layouts compact.
        /// </summary>
        private static readonly Color R = ItemCombiner.COLOR_RED, Y = ItemCombiner.COLOR_YELLOW, B = ItemCombiner.COLOR_BLUE,
            O = ItemCombiner.COLOR_ORANGE, P = ItemCombiner.COLOR_PURPLE, G = ItemCombiner.COLOR_GREEN;
        private readonly GameFixture f;
        public PuzzleTests(GameFixture f) { this.f = f; }

        private static bool Blank(InventoryItem item) { return item is BlankItem; }

        [Fact]
        public void MovesMixAndFallSetsOfFourSellAndEveryFourthMoveDropsNewItems()
        {
            f.Run(() =>
            {
                f.Reset();
                Board b = new Board(f);
                b.Potion(B, 0, 39);
                b.Potion(B, 1, 39);
                b.Potion(B, 2, 39);
                b.Potion(R, 3, 39);
                b.Potion(Y, 4, 39);
                // The moved blue is kept so that Assert.Same can follow it after it falls.
                Potion mover = b.Potion(B, 4, 38);
                // A short play lets the fresh board settle before the cursor is driven.
                b.Play(0.2);

                b.Move(p => p.Right = true);       // the cursor starts on the red: red into yellow
                Assert.IsType<SecondaryPotion>(b.At(4, 39));
                Assert.Equal(O, b.At(4, 39).color);
                Assert.True(Blank(b.At(3, 39)));

                // Right to the new orange at (4,39), up to the blue at (4,38), then left into the
                // blank at (3,38).
                b.Cursor(p => p.Right = true);
                b.Cursor(p => p.Up = true);
                b.Move(p => p.Left = true);        // into the blank beside it, and down it falls
                Assert.Same(mover, b.At(3, 39));
                Assert.True(Blank(b.At(3, 38)) && Blank(b.At(4, 38)));

                b.Play(3);                         // four blues in a row blink away, a coin each
                // Four coins for four blues means one coin per item in a single set; the orange is
                // all that remains.
                Assert.Equal(4, b.Coins.cash);
                Assert.Equal(1, b.Count(i => !Blank(i)));

                b.Cursor(p => p.Down = true);
                b.Move(p => p.Left = true);        // the third move, along the bottom row
                // The orange moved from (4,39) to (3,39) with nothing to mix into, so one item
                // remains.
                Assert.Equal(O, b.At(3, 39).color);
                Assert.Equal(1, b.Count(i => !Blank(i)));
                b.Cursor(p => p.Left = true);
                b.Move(p => p.Right = true);       // the fourth move drops new items in
                // At least eleven new items appear beside the orange; the exact number dropped is
                // left open.
                Assert.True(b.Count(i => !Blank(i)) >= 1 + 11);
            });
        }

        [Fact]
        public void MixingFollowsTheRecipesAndAnythingElseIsSludge()
        {
            Color[] colors = { R, Y, B, O, P, G };
            f.Run(() =>
            {
                f.Reset();
                // The whole table runs twice, with miracle and bomb recipes on and then off. With
                // them off, orange with purple and orange with green fall back to sludge.
                foreach (bool enabled in new[] { true, false })
                {
                    Board b = new Board(f, enabled, enabled);
                    foreach (Color first in colors)
                        foreach (Color second in colors)
                        {
                            // Same colour stays itself, the three primary pairs make the
                            // secondaries, and all else is sludge. Example: R with O is neither
                            // equal nor a listed pair, so it gives sludge.
                            Color expected = first == second ? first : ItemCombiner.COLOR_SLUDGE;
                            if (Pair(first, second, R, Y)) expected = O;
                            if (Pair(first, second, R, B)) expected = P;
                            if (Pair(first, second, Y, B)) expected = G;
                            if (Pair(first, second, O, P) && enabled) expected = ItemCombiner.COLOR_MIRACLE;
                            if (Pair(first, second, O, G) && enabled) expected = ItemCombiner.COLOR_BOMB;
                            // combine is called directly, bypassing the cursor and time, and the
                            // mixed result must take the target's cell.
                            Potion moved = b.Potion(first, 3, 38);
                            Potion target = b.Potion(second, 3, 39);
                            b.Inv.combiner.combine(b.Inv, moved, target, target.position);
                            InventoryItem mixed = b.At(3, 39);
                            Assert.Equal(expected, mixed.color);
                            Assert.Equal(new Vector2(3, 39), mixed.position);
                            // The item's type follows its colour: miracle, bomb and sludge have
                            // their own types, R, Y and B are primary, and the rest are secondary.
                            Type type = expected == ItemCombiner.COLOR_MIRACLE ? typeof(MiraclePotion)
                                : expected == ItemCombiner.COLOR_BOMB ? typeof(BombPotion)
                                : expected == ItemCombiner.COLOR_SLUDGE ? typeof(SludgePotion)
                                : expected == R || expected == Y || expected == B ? typeof(PrimaryPotion) : typeof(SecondaryPotion);
                            Assert.IsType(type, mixed);
                            Assert.Equal(mixed.ToString() + mixed.updateBehavior.ToString(), "" + mixed + mixed.updateBehavior);  // as the log writes them
                        }
                }
            });
        }

        /// <summary>
        /// Order-free pair test: true when a and b are x and y in either order.
        /// </summary>
        private static bool Pair(Color a, Color b, Color x, Color y) { return a == x && b == y || a == y && b == x; }

        [Fact]
        public void SetsSoldTogetherPayPriceTimesARisingCombo()
        {
            f.Run(() =>
            {
                f.Reset();
                Board b = new Board(f);
                for (int x = 0; x < 4; x++) b.Potion(R, x, 39);
                for (int x = 0; x < 4; x++) b.Potion(G, x, 38);
                // The two rows touch along their length but differ in colour, so exactly two sets
                // are expected.
                Assert.Equal(2, GameFixture.Get<InventoryMatrix>(b.Inv, "matrix").findAllAdjoiningSets().Count);  // each set once
                b.Play(4);
                // The first set sold pays at combo 1 and the second at combo 2: 4·1 + 4·2 = 12
                // coins, and maxCombo records 2.
                Assert.Equal(4 * 1 + 4 * 2, b.Coins.cash);
                Assert.Equal(2, b.Inv.stat.maxCombo);
                Assert.Equal(0, b.Count(i => !Blank(i)));
            });
        }

        [Fact]
        public void ABombShattersAroundItSetsOffBombsAndSparesKeysAndLocksOrGoesOffAloneAfterFiveSeconds()
        {
            f.Run(() =>
            {
                f.Reset();
                Board b = new Board(f);
                MySpriteMap items = b.Sprite("items");
                // Key and lock sit in column 0 beside the first bomb, and both must come through
                // the blasts unchanged.
                Key key = b.Put(new Key(b.Inv, ItemCombiner.COLOR_KEY, items, 0, 38), 0, 38);
                Lock lck = b.Put(new Lock(b.Inv, ItemCombiner.COLOR_LOCK, items, 0, 39), 0, 39);
                b.Potion(R, 1, 38);
                b.Potion(ItemCombiner.COLOR_BOMB, 1, 39);
                b.Potion(ItemCombiner.COLOR_SLUDGE, 2, 38);
                b.Potion(ItemCombiner.COLOR_BOMB, 2, 39);
                b.Put(new Stone(b.Inv, ItemCombiner.COLOR_STONE, items, 3, 39), 3, 39);  // next to the second bomb only
                b.Play(0.2);
                b.Cursor(p => p.Left = true);
                b.Cursor(p => p.Left = true);
                b.Cursor(p => p.Up = true);
                b.Move(p => p.Down = true);        // the red into the first bomb
                // Once the bombs have gone off, only the key and the lock are left on the board.
                b.Play(0.5);
                Assert.Same(key, b.At(0, 38));
                Assert.Same(lck, b.At(0, 39));
                Assert.Equal(2, b.Count(i => !Blank(i)));
                Assert.Equal(2, b.Inv.stat.itemsShatteredByBomb);
                Assert.Equal(1, b.Inv.stat.stonesShattered);
                Assert.Equal(1, b.Inv.stat.sludgeShatterdByBomb);

                // A lone bomb with nothing mixed in is still there at 4.8 seconds, and it is gone
                // with its yellow neighbour by 5.3.
                b.Potion(ItemCombiner.COLOR_BOMB, 5, 39);
                b.Potion(Y, 6, 39);
                b.Play(4.8);
                Assert.IsType<BombPotion>(b.At(5, 39));
                b.Play(0.5);
                Assert.True(Blank(b.At(5, 39)) && Blank(b.At(6, 39)));
            });
        }

        [Fact]
        public void AMiracleTakesTheColourOfWhatItMixesWithAndMaySpreadItButTwoMiraclesMakeSludge()
        {
            f.Run(() =>
            {
                f.Reset();
                Board b = new Board(f);
                // The far red must stay untouched, while each near red may either stay as it was
                // or turn blue.
                Potion far = b.Potion(R, 0, 39);
                Potion[] near = { b.Potion(R, 1, 39), b.Potion(R, 4, 39), b.Potion(R, 5, 39) };
                b.Potion(ItemCombiner.COLOR_MIRACLE, 2, 39);
                b.Potion(B, 3, 39);
                b.Play(0.2);
                b.Cursor(p => p.Left = true);
                b.Move(p => p.Right = true);       // the miracle into the blue
                b.Play(0.5);
                // The miracle takes the blue's colour and becomes a plain primary potion in the
                // target cell.
                Assert.IsType<PrimaryPotion>(b.At(3, 39));
                Assert.Equal(B, b.At(3, 39).color);
                Assert.Same(far, b.At(0, 39));
                foreach (Potion potion in near)
                {
                    InventoryItem now = b.At((int)potion.position.X, 39);
                    Assert.True(now == potion || now.color == B);
                }

                // No cursor moves are needed: as the first test shows, the cursor starts at
                // (3,39), on the first miracle.
                b = new Board(f);
                b.Potion(ItemCombiner.COLOR_MIRACLE, 3, 39);
                b.Potion(ItemCombiner.COLOR_MIRACLE, 4, 39);
                b.Move(p => p.Right = true);
                Assert.IsType<SludgePotion>(b.At(4, 39));
            });
        }

        [Fact]
        public void APotionMovedIntoAStoneShattersAndAKeyMovedIntoALockOpensItFor999()
        {
            f.Run(() =>
            {
                f.Reset();
                Board b = new Board(f);
                MySpriteMap items = b.Sprite("items");
                b.Potion(R, 3, 39);
                Stone stone = b.Put(new Stone(b.Inv, ItemCombiner.COLOR_STONE, items, 4, 39), 4, 39);
                b.Play(0.2);
                b.Move(p => p.Right = true);
                Assert.True(Blank(b.At(3, 39)));
                Assert.Same(stone, b.At(4, 39));
                // Moving a potion into a stone breaks the potion, not the stone, and counts once
                // in shatteredByMoving.
                Assert.Equal(1, b.Inv.stat.shatteredByMoving);

                b.Put(new Key(b.Inv, ItemCombiner.COLOR_KEY, items, 2, 39), 2, 39);
                b.Put(new Lock(b.Inv, ItemCombiner.COLOR_LOCK, items, 3, 39), 3, 39);
                b.Cursor(p => p.Left = true);
                b.Move(p => p.Right = true);
                // A key moved into a lock clears both cells. Eight seconds later the cash is
                // exactly 999.
                Assert.True(Blank(b.At(2, 39)) && Blank(b.At(3, 39)));
                b.Play(8);
                Assert.Equal(999, b.Coins.cash);
            });
        }

        [Fact]
        public void EveryMapTheGameAsksForIsBuilt()
        {
            f.Run(() =>
            {
                // Each name must come back built: column 0 holds an item at row
                // NO_OF_VIRTUAL_ROWS, and the bottom cell of column 6 is blank.
                foreach (string name in new[] { "default", "random", "stage1", "stage2", "stage3", "stage4", "stage5",
                    "stage6", "stage7", "stage8", "stage9", "stage10", "stage11" })
                {
                    InventoryMatrix map = MapRegister.Instance().GetMap(name);
                    Assert.False(map.GetItemAt(new Vector2(0, InventoryMatrix.NO_OF_VIRTUAL_ROWS)) is BlankItem);
                    Assert.True(map.GetItemAt(new Vector2(6, InventoryMatrix.NO_OF_ROWS - 1)) is BlankItem);
                }
            });
        }
    }
}
