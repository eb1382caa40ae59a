using System;
using System.Collections.Generic;
using AlembicTest;
using Microsoft.Xna.Framework;

namespace Alembic.Tests
{
    // An inventory with its coin stack, made and updated as the story stages make and update theirs,
    // on a blank board that a test lays out itself.
    internal class Board
    {
        private readonly GameFixture f;
        private readonly List<MyOverlayComponent> overlay = new List<MyOverlayComponent>();
        public readonly Inventory Inv;
        public readonly CoinCollector Coins;

        /// <summary>
        /// miracle and bomb go straight to the inventory. This emitter gives potions only, unlike
        /// time attack's potion-or-stone emitter.
        /// </summary>
        public Board(GameFixture f, bool miracle = true, bool bomb = true)
        {
            this.f = f;
            AlembicGame g = f.Game;
            // Buttons left held by an earlier test would otherwise act on the new board.
            f.Pad.Release();
            Inv = new Inventory(f.Pad, overlay, PlayerIndex.One, g.SpriteDict, g.FontDict, g.SoundDict, new Vector2(235, 30),
                null, new RandomPotionEmitter(g.SpriteDict), miracle, bomb, new MultiplayerStats(PlayerIndex.One));
            // The coins must be both the inventory's collector and in the overlay list, or Play
            // never updates them.
            Coins = new CoinStack(g.SpriteDict["coins"], new Vector2(235 + Inv.width + 5, 30), g.solsticeFont, g.SoundDict);
            Inv.coinCollector = Coins;
            overlay.Add(Coins);
        }

        public InventoryItem At(int x, int y) { return Inv.GetItemAt(new Vector2(x, y)); }

        public T Put<T>(T item, int x, int y) where T : InventoryItem
        {
            // The item's own position and the cell it is added at must agree.
            item.position = new Vector2(x, y);
            Inv.AddItem(item, item.position);
            return item;
        }

        /// <summary>
        /// The combiner places the potion at zero; Put then moves it to the given cell.
        /// </summary>
        public Potion Potion(Color color, int x, int y) { return Put(Inv.combiner.CreatePotion(color, Vector2.Zero), x, y); }

        public MySpriteMap Sprite(string name) { return f.Game.SpriteDict[name]; }

        public void Play(double seconds = 0)
        {
            f.Frames(t =>
            {
                FrameworkDispatcher.Update();    // as the game's frame does first: frees finished sounds
                // Overlays first, then the inventory, then its controller, the same order time
                // attack uses.
                foreach (MyOverlayComponent o in overlay) o.Update(t);
                Inv.Update(t);
                Inv.UpdateController(t);
            }, seconds);
        }

        // Moves the cursor one cell with the select button up.
        public void Cursor(Action<ScriptedDevice> direction)
        {
            // The direction is held for one frame with select up, then released for 0.1 s.
            direction(f.Pad);
            Play();
            f.Pad.Release();
            Play(0.1);
        }

        // Holds select, then select and a direction: moves or mixes the item under the cursor.
        public void Move(Action<ScriptedDevice> direction)
        {
            // Select is held a frame on its own before the direction joins it.
            f.Pad.Select = true;
            Play();
            direction(f.Pad);
            Play();
            f.Pad.Release();
            // 0.6 s of game time passes after release before the next step.
            Play(0.6);
        }

        public int Count(Func<InventoryItem, bool> which) { return Count(Inv, which); }

        /// <summary>
        /// Counts every row, virtual rows included.
        /// </summary>
        public static int Count(Inventory inv, Func<InventoryItem, bool> which)
        {
            int n = 0;
            for (int y = 0; y < inv.noOfRows; y++)
                for (int x = 0; x < inv.noOfColumns; x++)
                    if (which(inv.GetItemAt(new Vector2(x, y)))) n++;
            return n;
        }

        // Stacks stones in a column up to the top row, as an overflowing inventory does.
        public static void Overflow(Inventory inv, int x = 0)
        {
            // Fills blanks from the bottom row up to row noOfVirtualRows - 1. With 12 rows and 2
            // virtual rows, that is y = 11 down to 1.
            for (int y = inv.noOfRows - 1; y >= inv.noOfVirtualRows - 1; y--)
                if (inv.GetItemAt(new Vector2(x, y)) is BlankItem)
                    inv.AddItem(new Stone(inv, ItemCombiner.COLOR_STONE, inv.spriteDict["items"], x, y), new Vector2(x, y));
        }
    }
}
