/*
 * Runs the end credits. A list of text pages scrolls upward, one screen height apart, and
 * scrolling halts each time the next page reaches a fixed line near mid-screen. While a page is
 * held, a pause timer moves a recoloured walking-figure animation from walking to jumping to
 * detonating, and after PARA_TIME_MS the roll resumes. Update moves the shared offset yoff and
 * changes the states, and Draw places every page from that same offset. Pressing select, or
 * scrolling past the last page, hands control back to the start screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AlembicTest
{
    class CreditsComponent : MyDrawableGameComponent
    {
        private AlembicGame gameRef;
        private SpriteBatch spriteBatch;
        private MySpriteFont solsticeFont;
        private IControlDevice controllingControlDevice;
        /// <summary>
        /// Length of each pause on a page; the animation jumps 1000 ms and detonates 400 ms before
        /// the pause ends.
        /// </summary>
        private static int PARA_TIME_MS = 4000;
        private List<string[]> allTexts = new List<string[]>();
        /// <summary>
        /// Scroll offset shared by Update and Draw; page j is drawn with its top at yoff + j ×
        /// SCREEN_HEIGHT.
        /// </summary>
        private float yoff;
        /// <summary>
        /// Stop line: a page halts once its top moves above this y, which is 50 pixels above the
        /// screen centre.
        /// </summary>
        private float ybase;
        private float speed = 0.3f;
        /// <summary>
        /// Number of stops made so far, which is also the index of the page to wait for next.
        /// </summary>
        private int count = 0;
        /// <summary>
        /// True while the text scrolls, false while a page is held and paratime counts up.
        /// </summary>
        private bool rolling = true;
        private MovesLeftAnimation animation;
        private TimeSpan paratime = TimeSpan.Zero;
        public CreditsComponent(AlembicGame alembicGame,
                SpriteBatch spriteBatch,
                MySpriteFont solsticeFont,
                IControlDevice controllingControlDevice)
            : base(alembicGame)
        {
            this.gameRef = alembicGame;
            this.spriteBatch = spriteBatch;
            this.solsticeFont = solsticeFont;
            this.controllingControlDevice = controllingControlDevice;
            // The recolouring below is applied to clones, not to the entries held in SpriteDict.
            MySpriteMap shadax = gameRef.SpriteDict["shadax"].Clone();
            ColorTools.MapColor(
                shadax,
                Color.Blue,
                ColorTools.GetColorForPlayer(PlayerIndex.One));
            ColorTools.MapColor(
                shadax,
                Color.Red,
                Color.Orange);
            MySpriteMap items = gameRef.SpriteDict["items"].Clone();
            ColorTools.MapColor(items, Color.Blue, Color.DarkGray);
            ColorTools.MapColor(items, Color.Red, Color.Gray);
            string[] alembic = new string[] { 
                "\"Alembic\"", "A Sample Studio production",
            };
            allTexts.Add(alembic);
            string[] made = new string[] { 
                "Design and Programming by",
                "Sam Example"
            };
            allTexts.Add(made);
            string[] created = new string[] { 
                "A Game Project for the Course",
                "GAME101 at Example University",
                "Sweden"
            };
            allTexts.Add(created);
            string[] funding = new string[] { 
                "Developed in XNA 4.0",
                "in Aug-Oct 2012."
            };
            allTexts.Add(funding);
            string[] inspirational = new string[] { 
                "This game is based on",
                "\"Solstice\"",
                "The 1990 NES game by",
                "Software Creations"
            };
            allTexts.Add(inspirational);
            string[] thanks = new string[] { 
                "Many thanks to",
                "Mike Webb and Mark Wilson",
                "the creators of \"Solstice\""
            };
            allTexts.Add(thanks);
            string[] music = new string[] { 
                "Music",
            };
            allTexts.Add(music);
            string[] smurfs = new string[] { 
                "\"Story Mode In-Game Theme\",",
                "\"Multiplayer Mode Theme\" and",
                "\"Time Attack Mode Theme\"",
                "by Alberto Gonzales",
                "From \"The Smurfs\", 1994."
            };
            allTexts.Add(smurfs);
            string[] goonies = new string[] {
                "\"Story Mode Shadax Theme\",",
                "\"Story Mode Morbius Theme\" and",
                "\"Credits Theme\"",
                "From \"The Goonies II\", 1987."
            };
            allTexts.Add(goonies);
            string[] pokemon = new string[] { 
                "Sound Effects",
                "from various Pokemon Games"
            };
            allTexts.Add(pokemon);
            string[] thanks2 = new string[] { 
                "Game Testers"
            };
            allTexts.Add(thanks2);
            string[] testers1 = new string[] { 
                "Alex Doe",
                "Chris Doe",
                "Robin Doe"
            };
            allTexts.Add(testers1);
            string[] testers2 = new string[] { 
                "Sam Roe",
                "Kim Roe",
                "Lee Roe"
            };
            allTexts.Add(testers2);
            string[] testers3 = new string[] { 
                "Pat Poe",
                "Jamie Poe",
                "Casey Poe"
            };
            allTexts.Add(testers3);
            string[] thanks3 = new string[] { 
                "Thank You for playing",
                "\"Alembic\""
            };
            allTexts.Add(thanks3);
            // CenterPosition(0, 0) gives the screen centre. The stop line and the animation's row
            // both sit 50 pixels above it, while yoff starts 50 pixels below the bottom edge, so
            // the first page rolls in from off screen.
            Vector2 vector = gameRef.CenterPosition(0, 0);
            ybase = vector.Y - 50;
            yoff = AlembicGame.SCREEN_HEIGHT + 50;
            animation = new MovesLeftAnimation(shadax, items, 
                new Vector2(600, (int)(vector.Y - 50)));
            animation.state = MovesLeftAnimation.MovesLeftState.WALKING;
        }

        public override void Update(GameTime gameTime)
        {
            // Select leaves the credits at any moment; the rest of Update still runs in this
            // frame.
            if (controllingControlDevice.IsSelectButtonDown()) {
                gameRef.TransferToStart(this);
            }
            // Example with PARA_TIME_MS 4000: the figure jumps once the pause passes 3000 ms and
            // detonates once it passes 3600 ms, and each step fires only from the state before it.
            if (paratime > new TimeSpan(0,0,0,0,PARA_TIME_MS-1000)
                    && animation.state ==
                        MovesLeftAnimation.MovesLeftState.WALKING) {
                animation.state = MovesLeftAnimation.MovesLeftState.JUMPING;
            }
            if (paratime > new TimeSpan(0,0,0,0,PARA_TIME_MS-400)
                    && animation.state ==
                        MovesLeftAnimation.MovesLeftState.JUMPING) {
                animation.state = MovesLeftAnimation.MovesLeftState.DETONATE;
            }
            // After the full pause the timer resets and scrolling resumes. Because rolling is set
            // before the scroll check below, movement starts in this same frame.
            if (paratime > new TimeSpan(0,0,0,0,PARA_TIME_MS)) {
                paratime = TimeSpan.Zero;
                rolling = true;
            }
            if (rolling) {
                // The scroll is scaled by elapsed time, so at 0.3 px/ms a 16.7 ms frame moves the
                // text about 5 pixels up whatever the frame rate.
                yoff -= (float) (speed * gameTime.ElapsedGameTime.TotalMilliseconds);
                // Page count halts when its top, yoff + count × SCREEN_HEIGHT, passes ybase.
                // Example: if SCREEN_HEIGHT were 480 and ybase 190, page 1 would stop once yoff
                // dropped below -290.
                if (yoff + count*AlembicGame.SCREEN_HEIGHT < ybase) {
                    AlembicGame.Log(yoff.ToString() + (count*AlembicGame.SCREEN_HEIGHT));
                    animation.state = MovesLeftAnimation.MovesLeftState.WALKING;
                    rolling = false;
                    count++;
                    // After the last page's pause, the roll goes on for one more screen height
                    // until the empty slot after it reaches the line; that stop makes count equal
                    // allTexts.Count + 1 and ends the credits.
                    if (count == allTexts.Count + 1) {
                        gameRef.TransferToStart(this);
                    }
                }
            } else {
                // Pause time grows only while stopped, so the phase checks above measure the time
                // spent on the current page.
                paratime += gameTime.ElapsedGameTime;
            }
            // The animation advances every frame, whether the text is scrolling or paused.
            animation.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            // The figure is drawn before the text, so the text overlaps it.
            animation.Draw(spriteBatch);
            int j = 0;
            foreach(string[] pic in allTexts) {
                int i = 0;
                foreach (string line in pic) {
                    // Every page is drawn each frame; pages outside the screen just land off it.
                    // Each line is centred horizontally by its own measured width and sits 14
                    // pixels below the previous line of its page.
                    Vector2 pos = gameRef.CenterPosition(solsticeFont.TextWidth(line), 0);
                    solsticeFont.DrawString(
                        spriteBatch, 
                        line, 
                        new Vector2((int) pos.X, yoff + 14 * i + j*AlembicGame.SCREEN_HEIGHT),
                        Color.White);
                    i++;
                }
                j++;
            }
        }
    }
}
