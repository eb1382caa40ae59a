/*
 * Runs a match for two or more players, with one inventory per control device laid side by side in
 * 170-pixel columns. Each player also has a coin stack and a cursor aimed at one opponent's
 * column. Every frame it updates overlays and inventories, hands stones queued on a cursor to the
 * targeted opponent, and reads controls: holding restock switches a player from playing to
 * choosing a target and buying stones. When only one inventory is still alive, it slides in the
 * "gameset" sprite, waits, and then passes the stats to the results screen. Every per-player list
 * is indexed by the player's position in controlDevices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace AlembicTest
{
    class MultiplayerMode : MyDrawableGameComponent
    {
        /// <summary>
        /// Pixel width of one player's column; the columns are centered as one block of
        /// INV_AREA_SIZE × player count.
        /// </summary>
        private static int INV_AREA_SIZE = 170;
        private static int FINAL_DELAY_MS = 2000;
        private static int BUY_STONE_DELAY_MS = 500;
        private static int TOP_MARGIN = 20;

        AlembicGame gameRef;
        SpriteBatch spriteBatch;
        List<IControlDevice> controlDevices;
        List<Inventory> inventories = new List<Inventory>();
        List<CoinCollector> coinCollectors = new List<CoinCollector>();
        List<MyOverlayComponent> overlayComponents = new List<MyOverlayComponent>();
        List<int> cursorPositionIndices = new List<int>();
        /// <summary>
        /// For each player, the indices of every other player, which are the only columns that
        /// player's cursor can target; cursorPositionIndices holds each player's current index into
        /// its own list.
        /// </summary>
        List<List<int>> availCursorPositions = new List<List<int>>();
        List<MultiplayerCursor> cursors = new List<MultiplayerCursor>();
        List<TimeSpan> buyStonesDelays = new List<TimeSpan>();
        /// <summary>
        /// True while the player holds restock; stones queued on that player's cursor are held back
        /// and not delivered.
        /// </summary>
        List<bool> buttonPressed = new List<bool>();
        /// <summary>
        /// Time since that player's last accepted cursor move; while it is below the device's
        /// control delay, all of that player's input is ignored.
        /// </summary>
        List<TimeSpan> buttonDelays = new List<TimeSpan>();
        GreenPanel greenPanel;
        MultiplayerSettings settings;
        bool someoneHasWon;
        TimeSpan finalDelayElapsed = TimeSpan.Zero;
        AnimatedSprite gameSetSprite;
        MySpriteMap gameset;
        List<MultiplayerStats> stats = new List<MultiplayerStats>();

        public MultiplayerMode(AlembicGame alembicGame, SpriteBatch spriteBatch, List<IControlDevice> controlDevices, MultiplayerSettings settings)
            : base(alembicGame)
        {
            gameRef = alembicGame;
            this.spriteBatch = spriteBatch;
            this.controlDevices = controlDevices;
            this.settings = settings;
            int totalWidth = INV_AREA_SIZE * controlDevices.Count;
            Vector2 coords = gameRef.CenterPosition(totalWidth, 0);
            
            // The panel behind the inventories starts 15 pixels left of the first column, and its
            // width grows by 5 per player.
            greenPanel = new GreenPanel(gameRef.SpriteDict["green"], new Vector2((int)coords.X - 15, TOP_MARGIN), 5 * controlDevices.Count, 11);

            for (int i = 0; i < controlDevices.Count; ++i)
            {
                MultiplayerStats stat = new MultiplayerStats(AlembicGame.playerIndexes[controlDevices[i].playerIndex]);
                stats.Add(stat);
                inventories.Add(new Inventory(controlDevices[i], overlayComponents, AlembicGame.playerIndexes[i], gameRef.SpriteDict, gameRef.FontDict, gameRef.SoundDict, new Vector2((int)coords.X + (i * INV_AREA_SIZE), 30),null,new RandomPotionOrStoneEmitter(gameRef.SpriteDict),true,true, stat));
                CoinCollector collector = new CoinStack(gameRef.SpriteDict["coins"], new Vector2((int)coords.X + (INV_AREA_SIZE * i) + (inventories[i].width + 5), 30), gameRef.solsticeFont, gameRef.SoundDict);
                inventories[i].coinCollector = collector;
                // Every inventory is given the same map, the one currently selected in the
                // settings.
                inventories[i].setMap(MapRegister.Instance().GetMap(settings.realMapNames[settings.currentMap]));
                overlayComponents.Add(collector);
                cursors.Add(new MultiplayerCursor(gameRef.SpriteDict["coins"], gameRef.SpriteDict["cursor"], gameRef.SoundDict, gameRef.solsticeFont, AlembicGame.playerIndexes[controlDevices[i].playerIndex],settings.stonecosts[settings.stoneCostCurrent]));

                List<int> availPositions = new List<int>();
                for (int j = 0; j < controlDevices.Count; ++j)
                {
                    availPositions.Add(j);
                }

                // A player can never target themselves.
                availPositions.Remove(i);

                // Spreads the first targets across opponents: with three players the lists are
                // [1,2], [0,2] and [0,1], and i % 2 picks 1, 2 and 0. With only one device the
                // list is empty, so the modulo divides by zero.
                cursorPositionIndices.Add(i % availPositions.Count);
                
                availCursorPositions.Add(availPositions);
                // Both timers start already full, so the first purchase and the first input are
                // accepted at once.
                buyStonesDelays.Add(new System.TimeSpan(0, 0, 0, 0, BUY_STONE_DELAY_MS));
                buttonPressed.Add(false);
                buttonDelays.Add(new System.TimeSpan(0, 0, 0, 0, controlDevices[i].getControlDelay()));
            }

            setCursorPositionsByIndex();

            gameset = gameRef.SpriteDict["gameset"];
            ColorTools.MapColor(gameset, Color.Blue, Color.Brown);
            // The sprite starts at the x that centers a 2000-pixel width; after a win, Update
            // moves it right until it reaches the centered x for its real width.
            gameSetSprite = new AnimatedSprite(gameset, gameRef.CenterPosition(2000, gameset.sprite_height), Color.White);

            gameRef.jukebox.FadeToSong("river");
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // Overlays and inventories keep updating after a win, so running animations finish
            // while the game-set sequence plays.
            foreach (MyOverlayComponent overlay in overlayComponents)
            {
                overlay.Update(gameTime);
            }

            foreach (Inventory inv in inventories)
            {
                inv.Update(gameTime);
            }

            if (someoneHasWon)
            {
                // Each frame moves the sprite 10 pixels and returns, so the final delay only
                // starts counting once the sprite has arrived.
                if (gameSetSprite.position.X < gameRef.CenterPosition(gameset.sprite_width, 0).X)
                {
                    gameSetSprite.position.X += 10;
                    return;
                }

                // Checked before this frame's time is added; TransferToMultiplayerResults is
                // called on every later frame until this component stops being updated.
                if (finalDelayElapsed > new System.TimeSpan(0, 0, 0, 0, FINAL_DELAY_MS))
                {
                    gameRef.TransferToMultiplayerResults(stats);
                }

                finalDelayElapsed = finalDelayElapsed + gameTime.ElapsedGameTime;
                // Returning here skips all player input once someone has won.
                return;
            }
            else
            {
                for (int i = 0; i < controlDevices.Count; ++i)
                {
                    MultiplayerCursor element = cursors[i];
                    element.Update(gameTime);
                    if (element.queuedstones <= 0)
                    {
                        continue;
                    }

                    // buttonPressed still holds last frame's value, because UpdateControlDevices
                    // runs after this loop.
                    if (buttonPressed[i])
                    {
                        continue;
                    }
                    // The target is looked up as the cursor's index into that player's own list of
                    // opponents, and the stones are recorded in the stats of the player who
                    // receives them.
                    stats[availCursorPositions[i][cursorPositionIndices[i]]].stonesreceived += element.queuedstones;
                    Console.WriteLine(element.queuedstones);
                    inventories[availCursorPositions[i][cursorPositionIndices[i]]].DropStones(element.queuedstones);
                    element.queuedstones = 0;

                }
            }

            UpdateControlDevices(gameTime);

            someoneHasWon = checkIfSomeoneHasWon();

            if (someoneHasWon)
            {
                AlembicGame.Log("win win win");
            }
        }

        /// <summary>
        /// Counts the inventories not marked hasDied and reports a win only when exactly one is
        /// left. For example, with four players and three dead it returns true. If every player
        /// died in the same frame, the count is zero and no win is reported.
        /// </summary>
        private bool checkIfSomeoneHasWon()
        {
            int numhave = inventories.Count;
            for (int i = 0; i < inventories.Count; ++i)
            {
                if (inventories[i].hasDied)
                {
                    numhave--;
                }
            }

            return (numhave == 1);
        }

        private void UpdateControlDevices(GameTime gameTime)
        {
            for (int i = 0; i < this.controlDevices.Count; ++i)
            {
                IControlDevice gpad = controlDevices[i];
                // Dead players are skipped before their timers advance, so their input and delays
                // stay frozen.
                if (inventories[i].hasDied)
                {
                    continue;
                }
                if (this.buttonDelays[i] >= new System.TimeSpan(0, 0, 0, 0, gpad.getControlDelay()))
                {
                    // Holding restock is a separate mode: the inventory's own controls are not
                    // updated, and left or right moves the target cursor.
                    if (gpad.IsRestockButtonDown())
                    {
                        buttonPressed[i] = true;
                        if (gpad.IsLeftButtonDown())
                        {
                            this.buttonDelays[i] = TimeSpan.Zero;
                            // Moving left from the first entry wraps to the last one.
                            if (cursorPositionIndices[i] == 0)
                            {
                                cursorPositionIndices[i] = availCursorPositions[i].Count - 1;
                            }
                            else
                            {
                                cursorPositionIndices[i] = cursorPositionIndices[i] - 1;
                            }
                        }
                        else if (gpad.IsRightButtonDown())
                        {
                            this.buttonDelays[i] = TimeSpan.Zero;
                            // With four players each list has three entries, so moving right from
                            // index 2 wraps to 0.
                            cursorPositionIndices[i] = (cursorPositionIndices[i] + 1) % this.availCursorPositions[i].Count;
                        }
                        // While restock is held, a stone is bought at most once every 500 ms, for
                        // as long as the cash covers the current stone cost.
                        if (inventories[i].coinCollector.cash >= settings.stonecosts[settings.stoneCostCurrent] && this.buyStonesDelays[i] >= new System.TimeSpan(0, 0, 0, 0, BUY_STONE_DELAY_MS))
                        {
                            inventories[i].coinCollector.cash -= settings.stonecosts[settings.stoneCostCurrent];
                            stats[i].stonesbought++;
                            this.buyStonesDelays[i] = TimeSpan.Zero;
                            // Coin animation from this player's collection point; the stones end
                            // up on the cursor's queuedstones, which Update delivers once restock
                            // is released.
                            cursors[i].spawnCoins(settings.stonecosts[settings.stoneCostCurrent], inventories[i].coinCollector.collectionPoint, new TwinkleAnimation(gameRef.SpriteDict["twinkle"], inventories[i].coinCollector.collectionPoint, Color.White));
                        }
                    }
                    else
                    {
                        buttonPressed[i] = false;
                        // Only when restock is released does the player regain control of their
                        // own inventory.
                        inventories[i].UpdateController(gameTime);
                    }
                }
                buttonDelays[i] = buttonDelays[i] + gameTime.ElapsedGameTime;
                buyStonesDelays[i] = buyStonesDelays[i] + gameTime.ElapsedGameTime;
            }

            // Cursor positions are recalculated every frame, including after moves made during
            // this call.
            setCursorPositionsByIndex();
        }

        private void setCursorPositionsByIndex()
        {
            int totalWidth = INV_AREA_SIZE * controlDevices.Count;
            Vector2 coords = gameRef.CenterPosition(totalWidth, 0);
            for (int i = 0; i < cursors.Count; ++i)
            {
                // x = start of the column block + target column × 170 + 170/3 (56 in integer
                // division) + a per-player offset, so cursors aimed at the same column do not
                // overlap. For example, with the block starting at 100 and target column 2, x =
                // 100 + 340 + 56 + offset. The y coordinate is fixed at 10.
                cursors[i].position = new Vector2((int)(coords.X+(availCursorPositions[i][cursorPositionIndices[i]]*INV_AREA_SIZE)+ (INV_AREA_SIZE / 3)+cursors[i].GetCursorOffsetForPlayer()), 10);
            }
        }

        /// <summary>
        /// Layers are drawn back to front: backdrop, panel, recipes, inventories, control hints,
        /// cursors, overlays, and the game-set sprite last so it covers everything.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {

            spriteBatch.Begin();
            MySpriteMap backdrop = gameRef.SpriteDict["forest"];
            spriteBatch.Draw(backdrop.texture2D, new Rectangle(0, 0, backdrop.sprite_width, backdrop.sprite_height), Color.White);
            spriteBatch.End();

            greenPanel.Draw(spriteBatch);

            DrawRecipes(spriteBatch);

            foreach (Inventory inv in inventories)
            {
                inv.Draw(spriteBatch);
            }

            for (int i = 0; i < controlDevices.Count; ++i)
            {
                // The hints for each player are drawn in that player's column, 8 pixels above the
                // inventory's height value.
                controlDevices[i].DrawInstructions(new Vector2(inventories[i].offset.X, inventories[i].height - 8), spriteBatch, gameRef.solsticeFont, gameRef.SpriteDict["shadax"].sprite_height, false, false);
            }

            foreach (MultiplayerCursor cursor in cursors)
            {
                cursor.Draw(spriteBatch);
            }

            foreach (MyOverlayComponent overlayComponent in overlayComponents)
            {
                overlayComponent.Draw(spriteBatch);
            }

            gameSetSprite.Draw(spriteBatch);

        }

        /// <summary>
        /// Builds the recipe panel and five Recipe entries again on every draw, placed 90 pixels
        /// apart in one row just below the main panel. The current stone cost fills the sixth slot.
        /// </summary>
        private void DrawRecipes(SpriteBatch spriteBatch)
        {
            GreenPanel recipepanel = new GreenPanel(gameRef.SpriteDict["green"], new Vector2(30, TOP_MARGIN + greenPanel.getHeight() + 10), 18, 1);
            recipepanel.Draw(spriteBatch);

            Vector2 position = new Vector2(40, TOP_MARGIN + greenPanel.getHeight() + 20);
            int blockSize = 90;

            // Each Recipe takes two ingredient colors followed by the resulting color.
            Recipe red = new Recipe(gameRef.SpriteDict["potions"], ItemCombiner.COLOR_RED, ItemCombiner.COLOR_YELLOW, ItemCombiner.COLOR_ORANGE, position, false, gameRef.solsticeFont);
            red.Draw(spriteBatch);

            Recipe blue = new Recipe(gameRef.SpriteDict["potions"], ItemCombiner.COLOR_RED, ItemCombiner.COLOR_BLUE, ItemCombiner.COLOR_PURPLE, position + new Vector2(blockSize, 0), false, gameRef.solsticeFont);
            blue.Draw(spriteBatch);

            Recipe yellow = new Recipe(gameRef.SpriteDict["potions"], ItemCombiner.COLOR_YELLOW, ItemCombiner.COLOR_BLUE, ItemCombiner.COLOR_GREEN, position + new Vector2(blockSize * 2, 0), false, gameRef.solsticeFont);
            yellow.Draw(spriteBatch);

            Recipe miracle = new Recipe(gameRef.SpriteDict["potions"], ItemCombiner.COLOR_PURPLE, ItemCombiner.COLOR_ORANGE, ItemCombiner.COLOR_MIRACLE, position + new Vector2(blockSize * 3, 0), false, gameRef.solsticeFont);
            miracle.Draw(spriteBatch);

            Recipe bomb = new Recipe(gameRef.SpriteDict["potions"], ItemCombiner.COLOR_ORANGE, ItemCombiner.COLOR_GREEN, ItemCombiner.COLOR_BOMB, position + new Vector2(blockSize * 4, 0), false, gameRef.solsticeFont);
            bomb.Draw(spriteBatch);

            gameRef.solsticeFont.DrawString(spriteBatch, "Stone Cost: " + settings.stonecosts[settings.stoneCostCurrent], position + new Vector2(blockSize * 5, 0), Color.Yellow);
        }
    }
}
