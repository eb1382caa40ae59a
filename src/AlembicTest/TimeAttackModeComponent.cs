/*
 * Runs the single-player timed mode. The component builds one inventory with a coin stack and side
 * panels, then each update advances play, counts down the clock and raises the coin target stage
 * by stage. Reaching the target adds another time interval. Running out freezes play, starts the
 * time panel blinking, slides an out-of-time banner to the centre and moves to the high score
 * screen after a delay. Pausing shows a panel that either resumes or returns to the title; while
 * it is shown, nothing else updates.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace AlembicTest
{
    /// <summary>
    /// This is a game component that implements IUpdateable.
    /// </summary>
    public class MyDrawableGameComponent : DrawableGameComponent
    {

        /// <summary>
        /// Subclasses start disabled and hidden, so Enabled and Visible must be set before the
        /// framework updates or draws them.
        /// </summary>
        public MyDrawableGameComponent(AlembicGame game)
            : base(game)
        {
            this.Enabled = false;
            this.Visible = false;
        }
    }

    class TimeAttackModeComponent : MyDrawableGameComponent
    {
        /// <summary>
        /// Seconds granted at the start and added again each time a stage target is reached.
        /// </summary>
        private static int TIME_INTERVAL_S = 90;

        private static int FINAL_DELAY_MS = 2000;

        private static int LEFT_MARGIN = 230;

        /// <summary>
        /// Stage n adds n times this to the running target, so with the default the targets are
        /// 100, 300, 600 and so on.
        /// </summary>
        private static int TARGET_CONSTANT = 100;

        public Inventory inv;

        private SpriteBatch spriteBatch;

        private AlembicGame gameRef;

        private List<MyOverlayComponent> overlayComponents = new List<MyOverlayComponent>();

        private ProgressBar progress;

        private MyScrollPanel scrollPanel;

        private MyScrollPanel recipePanel;

        private InfoPanel timeLeftPanel;

        private GreenPanel greenPanel;
        private CoinCollector coin;
        private int currTarget;
        private int stage;
        private AnimatedSprite timeOutSprite;
        private MySpriteMap outoftime;

        private TimeSpan timeLeft = TimeSpan.Zero;
        private TimeSpan finalDelayElapsed = TimeSpan.Zero;


        private IControlDevice controlDevice;

        private bool pausdialogshowing;

        private PausePanel pausePanel;

        public TimeAttackModeComponent(AlembicGame game1, SpriteBatch spriteBatch, IControlDevice controlDevice)
            : base(game1)
        {
            this.spriteBatch = spriteBatch;
            this.gameRef = game1;
            // overlayComponents is passed in, so the inventory and this component hold the same
            // list, and this component updates and draws every entry each frame.
            inv = new Inventory(controlDevice, overlayComponents,
                AlembicGame.playerIndexes[0], game1.SpriteDict, game1.FontDict, game1.SoundDict,
                new Vector2(5 + LEFT_MARGIN, 30), null, new RandomPotionOrStoneEmitter(game1.SpriteDict), true, true, new MultiplayerStats(PlayerIndex.One));

            coin = new CoinStack(game1.SpriteDict["coins"], new Vector2(LEFT_MARGIN + inv.width + 5, 30), game1.solsticeFont, game1.SoundDict);
            // The inventory's coin collector is this same stack, whose cash drives stage changes,
            // the progress bar and the final score.
            inv.coinCollector = coin;

            this.controlDevice = controlDevice;
            inv.FillWithRandomNoCombos();
            overlayComponents.Add(coin);

            progress = new ProgressBar(game1.SpriteDict["progressbar"], new Vector2(LEFT_MARGIN + inv.width + 35, 30), inv.height/3);
            progress.progress = 0;
            scrollPanel = new TextPanel(game1.solsticeFont, game1.SpriteDict, new Vector2(LEFT_MARGIN + inv.width + 52, 30), 1, "Time\nAttack\nMode", false);


            timeLeftPanel = new InfoPanel(game1.SpriteDict, game1.solsticeFont, new Vector2(LEFT_MARGIN + inv.width + 52, scrollPanel.height+30+5), 1);

            recipePanel = new RecipePanel(game1.SpriteDict, game1.solsticeFont, new Vector2(LEFT_MARGIN + inv.width + 52, scrollPanel.height+timeLeftPanel.height+30+10), true, true);
            recipePanel.animated = true;
            greenPanel = new GreenPanel(game1.SpriteDict["green"], new Vector2(LEFT_MARGIN - 10, 20), 7, 11);


            outoftime = game1.SpriteDict["outoftime"].Clone();
            ColorTools.MapColor(outoftime, Color.Blue, Color.Brown);
            // The banner is first placed using a 2000-pixel width. Once time runs out, Update
            // moves it right 10 pixels a frame until it reaches the centre position for its real
            // width.
            timeOutSprite = new AnimatedSprite(outoftime, game1.CenterPosition(2000, outoftime.sprite_height), Color.White);
            timeLeft = new TimeSpan(0, 0, TIME_INTERVAL_S);

            // The first call moves stage 0 to 1 without the next-stage sound and sets the target
            // to 100.
            gotoNextStage();
            timeLeftPanel.target = currTarget;
            timeLeft = new TimeSpan(0, 0, TIME_INTERVAL_S);
            timeLeftPanel.time = timeLeft;


            pausePanel = new PausePanel(controlDevice, 4, 0, gameRef);

            gameRef.jukebox.FadeToSong("mountains");
        }

        private void gotoNextStage()
        {
            if (stage > 0)
            {
                gameRef.SoundDict["nextstage"].Play(AlembicGame.SE_SOUND_LEVEL, 0, 0);
            }
            stage++;
            // The target accumulates: going from stage 2 to 3 raises currTarget from 300 to 600.
            currTarget += stage * TARGET_CONSTANT;
        }


        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            spriteBatch.Begin();
            MySpriteMap forest = gameRef.SpriteDict["forest"];

            spriteBatch.Draw(forest.texture2D, new Rectangle(0, 0, forest.sprite_width, forest.sprite_height),
                Color.White);

            spriteBatch.End();
            greenPanel.Draw(spriteBatch);

            scrollPanel.Draw(spriteBatch);
            timeLeftPanel.Draw(spriteBatch);
            recipePanel.Draw(spriteBatch);
            progress.Draw(spriteBatch);

            inv.Draw(spriteBatch);
            controlDevice.DrawInstructions(new Vector2(5 + LEFT_MARGIN, inv.height - 8), spriteBatch, gameRef.solsticeFont, gameRef.SpriteDict["shadax"].sprite_height, false, false);
            foreach (MyOverlayComponent comp in overlayComponents)
            {
                comp.Draw(spriteBatch);
            }
            if (pausdialogshowing)
            {
                pausePanel.Draw(spriteBatch);
               

            }
            timeOutSprite.Draw(spriteBatch);
        }

        public override void Update(GameTime gameTime)
        {

            // While the pause panel is shown, only select (resume) and restock (go to the title)
            // are read; the clock and play stay frozen.
            if (pausdialogshowing)
            {
                if (controlDevice.IsSelectButtonDown())
                {
                    pausdialogshowing = false;
                    gameRef.SoundDict["select"].Play(AlembicGame.SE_SOUND_LEVEL, 0, 0);
                }
                else if (controlDevice.IsRestockButtonDown())
                {
                    gameRef.TransferToTitle(this);
                    
                }
            }
            else
            {
                timeLeftPanel.time = timeLeft;
                timeLeftPanel.target = currTarget;
                timeLeftPanel.Update(gameTime);
                progress.Update(gameTime);

                foreach (MyOverlayComponent comp in overlayComponents)
                {
                    comp.Update(gameTime);
                }

                if (!controlDevice.IsPauseButtonDown())
                {

                    // A blinking time panel marks time out. From then on the inventory and clock
                    // stop, and only the banner animation and final delay run.
                    if (!timeLeftPanel.IsBlinking())
                    {

                        inv.Update(gameTime);

                        inv.UpdateController(gameTime);
                        recipePanel.Update(gameTime);
                        timeLeft -= gameTime.ElapsedGameTime;
                        // Time out is checked before the target, so reaching the target on the
                        // frame the clock hits zero does not extend the game.
                        if (timeLeft <= TimeSpan.Zero)
                        {
                            timeLeft = TimeSpan.Zero;
                            timeLeftPanel.StartBlinkingTime();
                        }
                        else if (coin.cash >= currTarget)
                        {
                            gotoNextStage();
                            // Time is added rather than reset, so leftover seconds carry over. At
                            // most one stage can advance per frame.
                            timeLeft += new TimeSpan(0, 0, TIME_INTERVAL_S);
                        }

                        // Progress within the current stage. At stage 2, with targets 100 and then
                        // 300 and cash of 200, this is (200-100)/(300-100) = 0.5.
                        progress.progress = ((float)coin.cash - (float)SumTargets()) / ((float)currTarget - (float)SumTargets());
                        // A flag raised by the inventory ends the game early and goes straight to
                        // high scores.
                        if (inv.timeToSwitchScreen)
                        {
                            gameRef.TransferToHighScore(coin.cash);
                        }
                    }
                    else
                    {
                        if (timeOutSprite.position.X < gameRef.CenterPosition(outoftime.sprite_width, 0).X)
                        {
                            timeOutSprite.position.X += 10;
                        }
                        else
                        {
                            // After the banner reaches the centre, the game waits FINAL_DELAY_MS,
                            // two seconds by default, before moving to high scores.
                            if (finalDelayElapsed > new TimeSpan(0, 0, 0, 0, FINAL_DELAY_MS))
                            {
                                gameRef.TransferToHighScore(coin.cash);
                            }

                            finalDelayElapsed += gameTime.ElapsedGameTime;
                        }
                    }


                }
                else if(!pausdialogshowing)
                {
                    gameRef.SoundDict["select"].Play(AlembicGame.SE_SOUND_LEVEL, 0, 0);
                    pausdialogshowing = true;
                }
            }
        }

        /// <summary>
        /// Sums the targets added for stages before the current one, which equals the previous
        /// currTarget: at stage 3 it is 100+200 = 300.
        /// </summary>
        private int SumTargets()
        {
            int count = 0;
            for (int i = 1; i < stage; i++)
            {
                count += i * TARGET_CONSTANT;
            }
            return count;
        }
    }
}
