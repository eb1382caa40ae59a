/*
 * Drives the multiplayer screens through the shared fixture: the setup screen's joining and
 * settings, and the control devices it builds when game pads are present. It also plays stones
 * bought and sent in a running match up to the results, and the results screen returning to the
 * title. Setup swaps the setup screen's first two control devices for scripted ones, so a test can
 * press buttons for each player by passing a device to Press. GameFixture.Get reads private fields
 * such as inventories and stats to check state the screens do not expose.
 */
using System;
using System.Collections.Generic;
using AlembicTest;
using Microsoft.Xna.Framework;
using Xunit;

namespace Alembic.Tests
{
    [Collection("game")]
    public class MultiplayerTests
    {
        private readonly GameFixture f;
        public MultiplayerTests(GameFixture f) { this.f = f; }

        // The setup screen, with scripted devices in place of its left and right keyboards.
        private MultiplayerSetup Setup(out ScriptedDevice a, out ScriptedDevice b)
        {
            f.Reset();
            f.Game.TransferToMultiplayerSetup();
            // Shown uses Single, so after this step exactly one setup screen must be both visible
            // and enabled or it throws.
            f.Step(1.1);
            MultiplayerSetup setup = f.Shown<MultiplayerSetup>();
            // Entries 0 and 1 of the screen's own list are replaced in place, so from here on the
            // scripted devices stand where the left and right keyboards were.
            List<IControlDevice> devices = GameFixture.Get<List<IControlDevice>>(setup, "controlDevices");
            devices[0] = a = new ScriptedDevice { playerIndex = 0 };
            devices[1] = b = new ScriptedDevice { playerIndex = 1 };
            return setup;
        }

        [Fact]
        public void PlayersJoinChooseSettingsAndStartWithTwoOrGoBack()
        {
            f.Run(() =>
            {
                MultiplayerSetup setup = Setup(out ScriptedDevice a, out ScriptedDevice b);
                f.Press(p => p.Select = true, a);    // joins
                Assert.Equal(new IControlDevice[] { a }, setup.joinedDevices);
                f.Press(p => p.Select = true, a);    // Start Game with one player: no go
                f.Step(2.1);
                // Assert.Same shows that the one-player start press left the very same setup
                // screen up after the transition time.
                Assert.Same(setup, f.Shown<MultiplayerSetup>());
                f.Press(p => p.Up = true, a);        // to the cost of stones
                f.Press(p => p.Select = true, a);
                f.Press(p => p.Up = true, a);        // to the starting layout
                f.Press(p => p.Select = true, a);
                f.Press(p => p.Select = true, a);
                // The presses on the stone cost and the starting layout are expected to leave map
                // 4 and a stone cost of 3.
                Assert.Equal(4, setup.settings.currentMap);
                Assert.Equal(3, setup.settings.stoneCostCurrent);
                f.Press(p => p.Select = true, b);
                Assert.Equal(new IControlDevice[] { a, b }, setup.joinedDevices);
                f.Press(p => p.Select = true, b);    // two joined: the match starts
                f.Step(2.1);
                MultiplayerMode mode = f.Shown<MultiplayerMode>();
                // The match receives the same settings object the setup screen edited, and one
                // inventory for each of the two joined devices.
                Assert.Same(setup.settings, GameFixture.Get<MultiplayerSettings>(mode, "settings"));
                Assert.Equal(2, GameFixture.Get<List<Inventory>>(mode, "inventories").Count);

                // A fresh setup screen with fresh scripted devices; the earlier a and b are
                // overwritten through the out parameters.
                setup = Setup(out a, out b);
                f.Press(p => p.Select = true, a);
                f.Press(p => p.Left = true, a);      // to Back
                f.Press(p => p.Select = true, a);
                f.Step(1.1);
                f.Shown<TitleScreen>();
            });
        }

        [Fact]
        public void ThreePadsAndBothKeyboardsMakeFourPlayers()
        {
            f.Run(() =>
            {
                f.Reset();
                for (int i = 0; i < 3; i++)   // as DetectControllers makes them
                    f.Game.gamePads.Add(new GamePadDevice(AlembicGame.playerIndexes[i], f.Game.solsticeFont, f.Game.SpriteDict["buttons"], f.Game.SpriteDict["leftthumbstick"]));
                // The finally clears the added pads even when an assert fails, because every test
                // in the collection shares the fixture's one game.
                try
                {
                    f.Game.TransferToMultiplayerSetup();
                    f.Step(1.1);
                    List<IControlDevice> devices = GameFixture.Get<List<IControlDevice>>(f.Shown<MultiplayerSetup>(), "controlDevices");
                    // The three pads take player indexes 0 to 2, so the one keyboard slot left is
                    // index 3, and it must be the right-hand keyboard.
                    Assert.Equal(new[] { 0, 1, 2, 3 }, devices.ConvertAll(d => d.playerIndex));
                    Assert.IsType<RightKeyboardDevice>(devices[3]);
                }
                finally { f.Game.gamePads.Clear(); }
            });
        }

        [Fact]
        public void StonesBoughtDropOnTheChosenOpponentAndTheLastOneStandingEndsTheMatch()
        {
            f.Run(() =>
            {
                MultiplayerSetup setup = Setup(out ScriptedDevice a, out ScriptedDevice b);
                // Device c never presses anything; it only fills a third joined slot so that
                // player one has two opponents.
                ScriptedDevice c = new ScriptedDevice { playerIndex = 2 };
                setup.joinedDevices.AddRange(new IControlDevice[] { a, b, c });
                f.Game.TransferToMultiplayerMode(new MultiplayerSettings());
                f.Step(2.1);
                MultiplayerMode mode = f.Shown<MultiplayerMode>();
                List<Inventory> inventories = GameFixture.Get<List<Inventory>>(mode, "inventories");
                List<MultiplayerStats> stats = GameFixture.Get<List<MultiplayerStats>>(mode, "stats");
                f.Step(8);                         // the layouts fall in and sell what they sell
                int stones = Board.Count(inventories[2], i => i is Stone);
                inventories[0].coinCollector.cash = 50;   // two stones at 25
                // With Restock held, one frame of Right moves the stone cursor to the second
                // opponent. Over three seconds both affordable stones are bought, leaving cash at
                // 0.
                a.Restock = true;
                f.Step();
                a.Right = true;                    // the cursor from the first opponent to the second
                f.Step();
                a.Right = false;
                f.Step(3);
                Assert.Equal(2, stats[0].stonesbought);
                Assert.Equal(0, inventories[0].coinCollector.cash);
                // After Restock is released and half a second passes, only the third player has
                // received stones: exactly two, and its stone count rises by two.
                a.Restock = false;
                f.Step(0.5);
                Assert.Equal(new[] { 0, 0, 2 }, new[] { stats[0].stonesreceived, stats[1].stonesreceived, stats[2].stonesreceived });
                Assert.Equal(stones + 2, Board.Count(inventories[2], i => i is Stone));

                // Filling columns on players two and three leaves player one the last one
                // standing, which ends the match.
                Board.Overflow(inventories[1]);
                Board.Overflow(inventories[2]);
                f.Step(3);                         // GAME SET slides in, then a moment's pause
                // The match must still be running three seconds in; the next 0.6 and 2.1 seconds
                // cover the rest of the pause and the move to the results.
                Assert.True(mode.Enabled);
                f.Step(0.6);
                f.Step(2.1);
                MultiplayerResults results = f.Shown<MultiplayerResults>();
                // Same proves the results screen was handed the match's own stats list.
                Assert.Same(stats, GameFixture.Get<List<MultiplayerStats>>(results, "stats"));
            });
        }

        [Fact]
        public void TheResultsShowEveryPlayerAndSelectReturnsToTheTitle()
        {
            f.Run(() =>
            {
                f.Reset();
                // Two hand-made stat sets, one with win set false, give the screen nonzero values
                // to lay out.
                List<MultiplayerStats> stats = new List<MultiplayerStats>
                {
                    new MultiplayerStats(PlayerIndex.One) { totalScore = 120, mixedNoSludge = 3, shatteredByMoving = 1 },
                    new MultiplayerStats(PlayerIndex.Two) { win = false, itemsShatteredByBomb = 2, stonesShattered = 1 },
                };
                MultiplayerResults results = new MultiplayerResults(f.Game, f.Batch, f.Game.solsticeFont, f.Pad, stats) { Enabled = true, Visible = true };
                f.Game.Components.Add(results);
                // One Draw call lays out both players' stats, so an exception while drawing any
                // line surfaces here.
                results.Draw(new GameTime());
                // The results screen was built with f.Pad, so a select press on the pad leaves it
                // for the title.
                f.Press(p => p.Select = true);
                f.Step(1.1);
                f.Shown<TitleScreen>();
            });
        }
    }
}
