/*
 * Runs one story-mode stage: it builds an Inventory playfield with a coin stack, progress bar and
 * side panels, and plays it until the cash collected reaches the target. Update acts as a state
 * machine: an open instructions, pause or continue dialog takes all input; otherwise the pause
 * button opens the pause dialog; otherwise the overlays update, and while progress is below 1 the
 * inventory, controller and recipe panel run too. Once progress is 1 the stage-clear sprite slides
 * right to the centre, the stage-clear dialog is shown, and the game advances after
 * FINAL_DELAY_MS.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace AlembicTest
{
    class StoryModeStage : MyDrawableGameComponent   
    {
        /// <summary>
        /// Left x offset for the playfield; the coin stack, progress bar and panels are placed
        /// relative to it and to the inventory width.
        /// </summary>
        private static int LEFT_MARGIN = 230;

        private AlembicGame gameRef;
        private SpriteBatch spriteBatch;
        private MySpriteFont solsticeFont;
        private IControlDevice controller;
        public Inventory inv;
        public CoinCollector coin;
        private TextPanel scrollPanel;
        private RecipePanel recipePanel;
        private GreenPanel greenPanel;
        private TextPanel targetPanel;
        private int target;
        private ProgressBar progress;
        private MySpriteMap stageclear;
        private AnimatedSprite stageclearsprite;
        private bool pausdialogshowing = false;
        private PausePanel pausePanel;
        private bool continuedialogshowing = false;
        private ContinuePanel continuePanel;
        private String stageName;
        private String mapname;

        /// <summary>
        /// Shared with the Inventory, which receives it in its constructor; this class also adds
        /// the coin stack and draws and updates every entry.
        /// </summary>
        private List<MyOverlayComponent> overlayComponents = new List<MyOverlayComponent>();
        private bool miracleEnabled;
        private bool bombenabled;
        private bool stoneenabled;
        /// <summary>
        /// 2000 ms by default; the constructor raises it to 8000 when a visible stage-clear dialog
        /// is given.
        /// </summary>
        private int FINAL_DELAY_MS = 2000;
        private TimeSpan finalDelayElapsed = TimeSpan.Zero;
        public bool instructionsdialogshowing = false;
        private InstructionsPanel instructionsPanel;
        private bool stageClearDialogShowing = false;
        private PopupPanel stageClearDialog;

        public StoryModeStage(AlembicGame alembicGame, SpriteBatch spriteBatch, MySpriteFont solsticeFont, IControlDevice controllingControlDevice, String stageName, 
            int target, String mapname, bool miracleEnabled, bool bombenabled, bool stoneenabled, PopupPanel stageClearDialog)
            : base(alembicGame)
        {
            this.gameRef = alembicGame;
            this.spriteBatch = spriteBatch;
            this.solsticeFont = solsticeFont;
            this.controller = controllingControlDevice;
            this.target = target;
            this.stageName = stageName;
            this.mapname = mapname;
            this.miracleEnabled = miracleEnabled;
            this.bombenabled = bombenabled;
            this.stoneenabled = stoneenabled;
            this.stageClearDialog = stageClearDialog;

            if (!(stageClearDialog is InvisiblePopup))
            {
                FINAL_DELAY_MS = 8000;
            }

            // Stones only appear when stoneenabled picks the potion-or-stone emitter.
            ItemEmitter emitter;
            if (stoneenabled)
            {
                emitter = new RandomPotionOrStoneEmitter(gameRef.SpriteDict);
            }
            else
            {
                emitter = new RandomPotionEmitter(gameRef.SpriteDict);
            }

            inv = new Inventory(controller, overlayComponents, AlembicGame.playerIndexes[0],
                gameRef.SpriteDict, gameRef.FontDict, gameRef.SoundDict, new Vector2(5 + LEFT_MARGIN, 30), null, emitter, miracleEnabled, bombenabled, new MultiplayerStats(PlayerIndex.One));

            coin = new CoinStack(gameRef.SpriteDict["coins"], new Vector2(LEFT_MARGIN + inv.width + 5, 30), gameRef.solsticeFont, gameRef.SoundDict);
            // The inventory is given the coin stack as its coinCollector; Update turns coin.cash
            // into progress.
            inv.coinCollector = coin;
            overlayComponents.Add(coin);

            // The bar sits just right of the coins and is a third of the playfield's height.
            progress = new ProgressBar(gameRef.SpriteDict["progressbar"], new Vector2(LEFT_MARGIN + inv.width + 35, 30), inv.height / 3);
            progress.progress = 0;


            inv.setMap(MapRegister.Instance().GetMap(mapname));

            // Right column at x = LEFT_MARGIN + inv.width + 52: the name panel at y 30, the target
            // panel 5 pixels below it, and the recipe panel below both with a further 5.
            scrollPanel = new TextPanel(gameRef.solsticeFont, gameRef.SpriteDict, new Vector2(LEFT_MARGIN + inv.width + 52, 30), 1, stageName, false);

            targetPanel = new TextPanel(gameRef.solsticeFont, gameRef.SpriteDict, new Vector2(LEFT_MARGIN + inv.width + 52, scrollPanel.height + 30+5), 1, "Target:\n  "+target, true);

            recipePanel = new RecipePanel(gameRef.SpriteDict, gameRef.solsticeFont, new Vector2(LEFT_MARGIN + inv.width + 52, scrollPanel.height + targetPanel.height+30+10), miracleEnabled, bombenabled);
            recipePanel.animated = true;

            greenPanel = new GreenPanel(gameRef.SpriteDict["green"], new Vector2(LEFT_MARGIN-10,20), 7, 11);

            stageclear = gameRef.SpriteDict["stage_cleared"].Clone();
            ColorTools.MapColor(stageclear, Color.Blue, Color.Brown);
            // Starts at the X centred for a 2000-pixel width; Update moves it 10 pixels per update
            // until it reaches the X centred for its real width.
            stageclearsprite = new AnimatedSprite(stageclear, gameRef.CenterPosition(2000, stageclear.sprite_height), Color.White);

            pausdialogshowing = false;
            pausePanel = new PausePanel(controller, 4, 0, gameRef);

            continuedialogshowing = false;
            continuePanel = new ContinuePanel(controller, 4, 0, gameRef);

            instructionsdialogshowing = false;
            instructionsPanel = new InstructionsPanel(controller, 4, 2, gameRef);

            stageClearDialogShowing = false;
        }

        /// <summary>
        /// Builds a new stage from the same constructor arguments, so inventory, cash, progress,
        /// timers and dialog flags all start again.
        /// </summary>
        internal MyDrawableGameComponent Clone()
        {
            return new StoryModeStage(gameRef, spriteBatch, solsticeFont, controller, stageName, target, mapname, miracleEnabled, bombenabled, stoneenabled, stageClearDialog);
        }

        /// <summary>
        /// Draws back to front: forest ground, panels, inventory, control hints, overlays, then at
        /// most one of the pause, continue and instructions dialogs, with pause taking precedence.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            spriteBatch.Begin();

            //DRAW THE GROUND
            MySpriteMap groundSprite = gameRef.SpriteDict["forest"];
            spriteBatch.Draw(groundSprite.texture2D, new Rectangle(0, 0, groundSprite.sprite_width, groundSprite.sprite_height), Color.White);

            spriteBatch.End();

            greenPanel.Draw(spriteBatch);

            scrollPanel.Draw(spriteBatch);

            targetPanel.Draw(spriteBatch);

            recipePanel.Draw(spriteBatch);

            progress.Draw(spriteBatch);

            inv.Draw(spriteBatch);

            controller.DrawInstructions(new Vector2(5 + LEFT_MARGIN, inv.height-8), spriteBatch, gameRef.solsticeFont, gameRef.SpriteDict["shadax"].sprite_height, false, false);

            foreach (MyOverlayComponent overlayComponent in overlayComponents)
            {
                overlayComponent.Draw(spriteBatch);
            }

            if (pausdialogshowing)
            {
                pausePanel.Draw(spriteBatch);
            }
            else if (continuedialogshowing)
            {
                continuePanel.Draw(spriteBatch);
            }
            else if (instructionsdialogshowing)
            {
                instructionsPanel.Draw(spriteBatch);
            }

            // Always drawn; before the stage is cleared it stays at its start position.
            stageclearsprite.Draw(spriteBatch);

            if (stageClearDialogShowing)
            {
                stageClearDialog.Draw(spriteBatch);
            }
        }

        public override void Update(GameTime gameTime)
        {
            // Only the first open dialog is handled; while one is open nothing else updates, so
            // the playfield is frozen.
            if (instructionsdialogshowing)
            {
                if (controller.IsSelectButtonDown())
                {
                    instructionsdialogshowing = false;
                    gameRef.SoundDict["select"].Play(AlembicGame.SE_SOUND_LEVEL, 0f, 0f);
                 }
            }
            else if (pausdialogshowing)
            {
                // In the pause dialog, select resumes and the restock button quits to the title
                // screen.
                if (controller.IsSelectButtonDown())
                {
                    pausdialogshowing = false;
                    gameRef.SoundDict["select"].Play(AlembicGame.SE_SOUND_LEVEL, 0f, 0f);
                }
                else if (controller.IsRestockButtonDown())
                {
                    gameRef.TransferToTitle(this);
                }
            }
            else if (continuedialogshowing)
            {
                // The continue panel counts down; expiry ends in game over, while select restarts
                // the stage.
                continuePanel.Update(gameTime);
                if (continuePanel.timeExpired())
                {
                    gameRef.TransferToGameOver(this);
                }
                else if (controller.IsSelectButtonDown())
                {
                    gameRef.SoundDict["select"].Play(AlembicGame.SE_SOUND_LEVEL, 0f, 0f);
                    gameRef.restartStoryModeStage(this);
                }
            }
            else if (controller.IsPauseButtonDown())
            {
                if (!pausdialogshowing)
                {
                    gameRef.SoundDict["select"].Play(AlembicGame.SE_SOUND_LEVEL, 0f, 0f);
                    pausdialogshowing = true;
                }
            }
            else
            {
                // Overlays keep updating after the stage is cleared; only the inventory, its
                // controller and the recipe panel stop.
                foreach (MyOverlayComponent overlayComponent in overlayComponents)
                {
                    overlayComponent.Update(gameTime);
                }

                if (progress.progress < 1)
                {
                    inv.Update(gameTime);
                    inv.UpdateController(gameTime);

                    recipePanel.Update(gameTime);

                    // Clamped so overshooting counts as done: cash 150 with target 100 gives 1.5,
                    // stored as 1.
                    progress.progress = Math.Min((float)coin.cash / (float)target, 1f);

                    // Plays once, since from the next update progress is 1 and the stage-clear
                    // branch runs instead.
                    if (progress.progress == 1)
                    {
                        gameRef.SoundDict["nextstage"].Play(AlembicGame.SE_SOUND_LEVEL, 0f, 0f);

                    }

                    // The inventory's timeToSwitchScreen flag opens the continue dialog.
                    if (inv.timeToSwitchScreen)
                    {
                        continuedialogshowing = true;
                    }

                }
                else
                {
                    // The dialog appears once the sprite has slid to the centre. The delay check
                    // runs before this update's time is added, so the advance comes on the first
                    // update after FINAL_DELAY_MS is exceeded.
                    if (stageclearsprite.position.X >= gameRef.CenterPosition(stageclear.sprite_width, 0).X)
                    {
                        stageClearDialogShowing = true;
                        stageClearDialog.Update(gameTime);

                        if (finalDelayElapsed > new TimeSpan(0, 0, 0, 0, FINAL_DELAY_MS))
                        {
                            gameRef.GracefulStoryAdvance();
                        }
                        finalDelayElapsed += gameTime.ElapsedGameTime;
                    }
                    else
                    {
                        stageclearsprite.position.X += 10;
                    }
                }
            }
        }
    }
}
