/*
 * Runs the multiplayer lobby, where players press select to join and then steer their own cursor
 * around a small grid of settings buttons. The constructor builds parallel per-slot lists (joined,
 * controlDevices, walkingShadaxes, selectedSettings, controlDelays), so index i is the same device
 * slot in each. Update reads input for each slot behind that device's own repeat delay, either
 * joining the slot or triggering the option under its cursor. Draw renders the banner,
 * instructions, join slots and settings every frame. Start Game passes the chosen settings to the
 * game object, and only does so with at least two joined players.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace AlembicTest
{
    class MultiplayerSetup : MyDrawableGameComponent
    {
        /// <summary>
        /// Pixels per join slot: slot i is centered at joinAreaPos.X + 170 * (i + 0.5), so slot 0's
        /// center is 85 pixels in.
        /// </summary>
        private static int JOIN_AREA_SPACE = 170;
        private static int JOIN_AREA_TOP_MARGIN = 100;
        private AlembicGame alembicGame;
        private SpriteBatch spriteBatch;
        private MySpriteFont solsticeFont;
        /// <summary>
        /// One flag per device slot, added in step with controlDevices, because drawing and Update
        /// index both lists by the same i.
        /// </summary>
        private List<bool> joined;
        private List<AnimatedSprite> walkingShadaxes;
        private IControlDevice controllingControlDevice;
        private AlembicGame gameRef;
        private List<IControlDevice> controlDevices;
        private int maxPlayers;
        private MySpriteMap grayShadax;
        private Vector2 joinAreaPos;
        
        //settings section
        List<TraversableOption> options;
        List<TraversableOption> selectedSettings;

        public MultiplayerSettings settings;

        List<MySpriteMap> cursors;
        private static int SETTINGS_MARGIN_LEFT = 350;
        private static int SETTINGS_MARGIN_TOP = 240;
        private static int INSTRUCTIONS_MARGIN_LEFT = 20;
        private static int INSTRUCTIONS_MARGIN_TOP = 240;
        MySpriteMap banner;
        /// <summary>
        /// Time since each slot last acted. Input from a slot is ignored until this reaches that
        /// device's own delay.
        /// </summary>
        List<TimeSpan> controlDelays;
        RecipePanel recipePanel;
        /// <summary>
        /// Devices in the order they joined, re-sorted with the devices' own ordering after every
        /// join.
        /// </summary>
        public List<IControlDevice> joinedDevices;

        public MultiplayerSetup(AlembicGame alembicGame, SpriteBatch spriteBatch, MySpriteFont solsticeFont, IControlDevice controllingControlDevice)
            : base(alembicGame)
        {
            joined = new List<bool>();
            walkingShadaxes = new List<AnimatedSprite>();
            this.alembicGame = alembicGame;
            this.spriteBatch = spriteBatch;
            this.solsticeFont = solsticeFont;
            this.controllingControlDevice = controllingControlDevice;

            gameRef = alembicGame;
            // Every gamepad plus two keyboards, capped at four. With three gamepads maxPlayers is
            // 4, and only two pads get slots.
            maxPlayers = Math.Min(gameRef.gamePads.Count + 2, 4);
            controlDevices = new List<IControlDevice>();
            joinedDevices = new List<IControlDevice>();
            banner = gameRef.SpriteDict["multiplayer"].Clone();
            ColorTools.MapColor(banner, Color.Blue, Color.Brown);
            // assign gamepads
            for (int i = 0; i < gameRef.gamePads.Count && controlDevices.Count < maxPlayers - 2; i++)
            {
                // The loop stops once maxPlayers - 2 pads are in, reserving two slots. With one
                // pad, maxPlayers is 3 and that single pad is taken.
                joined.Add(false);
                controlDevices.Add(gameRef.gamePads[i]);
            }
            // add keyboards
            joined.Add(false);
            // The two keyboards always take the last two slots, after the gamepads.
            joined.Add(false);
            controlDevices.Add(new LeftKeyboardDevice(solsticeFont, gameRef.SpriteDict["keyswasd"]));
            controlDevices.Add(new RightKeyboardDevice(solsticeFont, gameRef.SpriteDict["keysarrows"]));

            // Centers the row of slots horizontally, then pins its top to the fixed margin.
            int widthRequired = JOIN_AREA_SPACE * maxPlayers;
            joinAreaPos = gameRef.CenterPosition(widthRequired, 0);
            joinAreaPos.Y = JOIN_AREA_TOP_MARGIN;

            recipePanel = new RecipePanel(gameRef.SpriteDict, solsticeFont, new Vector2(INSTRUCTIONS_MARGIN_LEFT + 10, INSTRUCTIONS_MARGIN_TOP + 10 +20), true, true);
            // Gray recolored copy shown for slots that have not joined yet.
            grayShadax = alembicGame.SpriteDict["shadax"].Clone();
            ColorTools.MapColor(grayShadax, Color.Blue, Color.Gray);
            ColorTools.MapColor(grayShadax, Color.Red, Color.LightGray);
            for (int i = 0; i < controlDevices.Count ; i++)
            {
                MySpriteMap scheme = gameRef.SpriteDict["shadax"].Clone();
                // Slot i's color comes from playerIndexes[i], the same lookup DrawSettings uses,
                // so a player's walking sprite and settings cursor match.
                ColorTools.MapColor(scheme, Color.Blue, ColorTools.GetColorForPlayer(AlembicGame.playerIndexes[i]));
                ColorTools.MapColor(scheme, Color.Red, Color.Orange);
                int shadaxpos = (int)(joinAreaPos.X + JOIN_AREA_SPACE * (i + .5));
                // Centered with the gray sprite's width; both are clones of the same shadax map,
                // so the widths agree.
                walkingShadaxes.Add(new WalkingShadax(scheme, new Vector2(shadaxpos - grayShadax.sprite_width / 2, (int)joinAreaPos.Y), Color.White, "SW"));
                // Records the slot number on the device itself.
                controlDevices[i].playerIndex = i;
            }
            
            options = new List<TraversableOption>();
            selectedSettings = new List<TraversableOption>();
            cursors = new List<MySpriteMap>();
            controlDelays = new List<TimeSpan>();
            settings = new MultiplayerSettings();

            TraversableOption start = new TraversableOption(new TitleOption(new Vector2(550, 440), "Start Game", solsticeFont, () =>
                {
                    // Needs at least two joined players. Otherwise the refusal sound plays and the
                    // lobby stays open.
                    if (CountJoined() > 1)
                    {
                        gameRef.TransferToMultiplayerMode(settings);// pass along game settings
                        gameRef.SoundDict["select"].Play(AlembicGame.SE_SOUND_LEVEL, 0, 0);
                    }
                    else
                    {
                        gameRef.SoundDict["nogo"].Play(AlembicGame.SE_SOUND_LEVEL, 0, 0);
                    }
                }));
            options.Add(start);
            TraversableOption back = new TraversableOption(new TitleOption(new Vector2(450, 440), "Back", solsticeFont, () =>
                {
                    gameRef.TransferToTitle(this);
                }));
            options.Add(back);

            TraversableOption layout = new TraversableOption(new TitleOption(new Vector2(550, 260), "Starting Layout", solsticeFont, () =>
                {
                    // Cycles through the maps and wraps after the last one. With three maps the
                    // choice goes 0, 1, 2, 0.
                    settings.currentMap = (settings.currentMap + 1) % settings.maps.Length;
                }));
            options.Add(layout);

            TraversableOption stonecost = new TraversableOption(new TitleOption(new Vector2(550, 370), "Cost of Stones", solsticeFont, () =>
                {
                    // Wraps the same way through the stone cost choices. The matching label in
                    // stonecostsstrings is shown by DrawSettings.
                    settings.stoneCostCurrent = (settings.stoneCostCurrent + 1) % settings.stonecosts.Length;
                }));
            options.Add(stonecost);
            // Navigation links: Back sits left of Start, Cost of Stones sits above Start, and
            // Starting Layout sits above Cost of Stones. These match the on-screen positions (450
            // vs 550 across, 260, 370 and 440 down).
            connectHori(back, start);
            connectVert(stonecost, start);
            connectVert(layout, stonecost);
            for (int i = 0; i < controlDevices.Count; i++)
            {
                // every player starts on start game
                selectedSettings.Add(start);
                // Each delay starts at the device's full delay, so the gate in Update passes on
                // the very first frame and an early press is read at once.
                controlDelays.Add(new TimeSpan(0,0,0,0,controlDevices[i].getControlDelay()));
            }
        }

        /// <summary>
        /// Links in both directions, so moving right and then left returns to the same option.
        /// </summary>
        public void connectHori(TraversableOption left, TraversableOption right)
        {
            left.right = right;
            right.left = left;
        }
        public void connectVert(TraversableOption upper, TraversableOption lower)
        {
            upper.down = lower;
            lower.up = upper;
        }
        public override void Draw(GameTime gameTime)
        {
            gameRef.GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin();
            
            spriteBatch.Draw(banner.texture2D, gameRef.CenterPosition(banner.sprite_width, 440), Color.White);

            spriteBatch.End();
            // Settings are drawn last so the player cursors land on top of their options.
            DrawInstructionsArea();
            DrawJoinArea();
            DrawSettings();
        }

        private void DrawInstructionsArea()
        {
            GreenPanel panel = new GreenPanel(gameRef.SpriteDict["green"], 
                new Vector2(INSTRUCTIONS_MARGIN_LEFT, INSTRUCTIONS_MARGIN_TOP), 8, 5);
            panel.Draw(spriteBatch);
            solsticeFont.DrawString(spriteBatch, "How To Play", new Vector2(INSTRUCTIONS_MARGIN_LEFT, INSTRUCTIONS_MARGIN_TOP) +
                new Vector2(7,7), Color.White);
            recipePanel.Draw(spriteBatch);

            String[] Instructions = new string[]
                {
                    "Move and mix potions",
                    "to form adjoining",
                    "sets of 4. Press",
                    "and hold the stone",
                    "button to buy stones",
                    "and move your cursor.",
                    "Release the button",
                    "to drop stones in",
                    "the chosen opponent's",
                    "playing area."
                };
            // Instruction lines start 30 pixels below the panel top and step down 16 pixels each.
            // They are shifted right past the scroll sprite's width to leave room for the recipe
            // panel.
            int instrPos = INSTRUCTIONS_MARGIN_TOP + 30;
            foreach (String instr in Instructions)
            {
                solsticeFont.DrawString(spriteBatch, instr, new Vector2(INSTRUCTIONS_MARGIN_LEFT + 20 + gameRef.SpriteDict["scroll"].sprite_width, instrPos), Color.White);
                instrPos += 16;
            }
        }

        private void DrawJoinArea()
        {
            solsticeFont.DrawString(spriteBatch, "Game Setup", gameRef.CenterPosition(solsticeFont.TextWidth("Game Setup"), 380), Color.White);
            // Panel width grows with maxPlayers (4 units per player plus 3). Its X is then
            // re-centered on the screen, ignoring the offset given here.
            GreenPanel panel = new GreenPanel(gameRef.SpriteDict["green"], joinAreaPos - new Vector2(10, 30), maxPlayers * 4 + 3, 3);
            panel.position.X = gameRef.CenterPosition(panel.getWidth(), 0).X;
            panel.Draw(spriteBatch);
            for (int i = 0; i < joined.Count; i++)
                {
                    int xpos = (int) (joinAreaPos.X + JOIN_AREA_SPACE * (i + .5));
                    // control scheme name
                    String controlstr = controlDevices[i].ControlDeviceName();
                    solsticeFont.DrawString(spriteBatch, controlstr, new Vector2(xpos - solsticeFont.TextWidth(controlstr) / 2, ((int) joinAreaPos.Y) - 14), Color.White);
                    
                    // Unjoined slots show the gray sprite and a "Press [select] To Join" prompt.
                    // Joined slots show a legend of their controls instead.
                    if(!joined[i])
                    {
                        // player not on team yet
                        spriteBatch.Begin();
                        // The source rectangle takes the first frame of the sheet's second row,
                        // not the top-left frame.
                        spriteBatch.Draw(grayShadax.texture2D, new Rectangle(xpos - grayShadax.sprite_width / 2, (int)joinAreaPos.Y, grayShadax.sprite_width, grayShadax.sprite_height), new Rectangle(0, grayShadax.sprite_height, grayShadax.sprite_width, grayShadax.sprite_height), Color.White);
                        spriteBatch.End();
                        // add instructions
                        solsticeFont.DrawString(spriteBatch, "Press", new Vector2(xpos - solsticeFont.TextWidth("Press") / 2, ((int)joinAreaPos.Y + grayShadax.sprite_height)), Color.White);
                        controlDevices[i].DrawSelect(spriteBatch, new Vector2(xpos - controlDevices[i].SelectWidth() / 2, (int)joinAreaPos.Y + (grayShadax.sprite_height) + 14));
                        solsticeFont.DrawString(spriteBatch, "To Join", new Vector2(xpos - solsticeFont.TextWidth("To Join") / 2, ((int)joinAreaPos.Y + grayShadax.sprite_height + 28)), Color.White);
                    }
                    else 
                    {
                        // The control legend hangs off a point 10 pixels left of the slot center.
                        // Icons sit 40 to 50 pixels left of that point and labels 30 pixels right.
                        int xpos2 = xpos - 10;
                        solsticeFont.DrawString(spriteBatch, "Ready!", new Vector2(xpos - solsticeFont.TextWidth("Ready!") / 2, ((int)joinAreaPos.Y + grayShadax.sprite_height)), Color.White);

                        controlDevices[i].DrawDirections(spriteBatch, new Vector2(xpos2 - 40, ((int)joinAreaPos.Y + grayShadax.sprite_height + 15)));
                        solsticeFont.DrawString(spriteBatch, "Move", new Vector2(xpos2 + 30, (int)joinAreaPos.Y + 20 + grayShadax.sprite_height), Color.White);
                        controlDevices[i].DrawInstructions(new Vector2(xpos2 - 40- 10, (int)joinAreaPos.Y + 20), spriteBatch, solsticeFont, grayShadax.sprite_height, false, false);

                        solsticeFont.DrawString(spriteBatch, "Mix", new Vector2(xpos2 + 30 + controlDevices[i].SelectWidth() - 10, (int)joinAreaPos.Y + grayShadax.sprite_height + 5 + 35), Color.White);

                        controlDevices[i].DrawRestock(spriteBatch, new Vector2(xpos2 - 40, ((int)joinAreaPos.Y + grayShadax.sprite_height + 60)));
                        solsticeFont.DrawString(spriteBatch, "Buy", new Vector2(xpos2 + 30, (int)joinAreaPos.Y + grayShadax.sprite_height + 56), Color.White);
                        solsticeFont.DrawString(spriteBatch, "Stone", new Vector2(xpos2 + 30, (int)joinAreaPos.Y + grayShadax.sprite_height + 66), Color.White);
                        controlDevices[i].DrawInstructions(new Vector2(xpos2 - 40 - 10, (int)joinAreaPos.Y + 65), spriteBatch, solsticeFont, grayShadax.sprite_height, true, false);

                        solsticeFont.DrawString(spriteBatch, "Move", new Vector2(xpos2 + 30, (int)joinAreaPos.Y + grayShadax.sprite_height + 5 + 75), Color.White);
                        solsticeFont.DrawString(spriteBatch, "Cursor", new Vector2(xpos2 + 30, (int)joinAreaPos.Y + grayShadax.sprite_height + 5 + 85), Color.White);


                    }
                }
            // walkingShadaxes has one entry per slot, like joined, so the same index tells whether
            // each animated sprite is shown.
            for (int i = 0; i < walkingShadaxes.Count; i++)
            {
                AnimatedSprite anim = walkingShadaxes[i];
                if (joined[i])
                {
                    // draw animations moving
                    anim.Draw(spriteBatch);
                }
            }
        }

        private void DrawSettings()
        {
            // Draw rectangle around settings area
            // create rectangle
            GreenPanel panel = new GreenPanel(gameRef.SpriteDict["green"], new Vector2(SETTINGS_MARGIN_LEFT, SETTINGS_MARGIN_TOP), 9, 5);
            panel.Draw(spriteBatch);
            solsticeFont.DrawString(spriteBatch, "Settings", new Vector2(SETTINGS_MARGIN_LEFT, SETTINGS_MARGIN_TOP) +
                new Vector2(7, 7), Color.White);
            // draw options
            foreach (TraversableOption option in options)
            {
                option.option.Draw(spriteBatch);
            }

            // draw cursors
            for (int i = 0; i < selectedSettings.Count; i++)
            {
                // Cursors appear only for joined slots. Each is shifted by its slot number, so
                // several players on the same option are drawn side by side.
                if (joined[i])
                {
                    spriteBatch.Begin();
                    MySpriteMap curs = gameRef.SpriteDict["cursor"];
                    spriteBatch.Draw(curs.texture2D, new Rectangle((int)selectedSettings[i].option.position.X + GetCursorOffsetForPlayer(i), (int)selectedSettings[i].option.position.Y - curs.sprite_height - 5, curs.sprite_width, curs.sprite_height), ColorTools.GetColorForPlayer(AlembicGame.playerIndexes[i]));
                    spriteBatch.End();
                }
            }

            // The map name is centered on x = 600, the same x where its mini-map is drawn below.
            solsticeFont.DrawString(spriteBatch, settings.mapNames[settings.currentMap], new Vector2(600 - (solsticeFont.TextWidth(settings.mapNames[settings.currentMap]) / 2), 280), Color.White);
            // show chosen layout
            InventoryMatrix map = settings.maps[settings.currentMap];
            map.DrawMiniMap(spriteBatch, new Vector2(600, 300), gameRef.SpriteDict["square"]);

            // show stone cost
            solsticeFont.DrawString(spriteBatch, settings.stonecostsstrings[settings.stoneCostCurrent], new Vector2(550, 385), Color.White);

        }

        /// <summary>
        /// Same spacing rule as MultiplayerCursor.GetCursorOffsetForPlayer, here keyed by slot
        /// number instead of player index.
        /// </summary>
        private int GetCursorOffsetForPlayer(int i)
        {
            return i * (gameRef.SpriteDict["cursor"].sprite_width - 5);
        }

        public override void Update(GameTime gameTime)
        {
            // first run through input
            for (int i = 0; i < controlDevices.Count; i++)
            {
                
                // While a slot is still within its device's delay, it only gathers elapsed time
                // and skips input. A held button therefore repeats at that device's rate rather
                // than every frame.
                if (controlDelays[i] < new TimeSpan(0,0,0,0, controlDevices[i].getControlDelay()))
                {
                    // need to wait a bit
                    controlDelays[i] += gameTime.ElapsedGameTime;
                    continue;
                }
                IControlDevice device = controlDevices[i];
                if (device.IsSelectButtonDown())
                {
                    controlDelays[i] = TimeSpan.Zero;
                    // The first select joins the slot and plays the join sound. Later selects
                    // trigger the option under that slot's cursor.
                    if (!joined[i])
                    {
                        joined[i] = true;
                        joinedDevices.Add(device);
                        joinedDevices.Sort();
                        gameRef.SoundDict["join"].Play(AlembicGame.SE_SOUND_LEVEL, 0, 0);
                    }
                    else
                    {
                        selectedSettings[i].option.PerformAction();
                    }
                }
                
                if (joined[i] && (device.IsLeftButtonDown() || device.IsRightButtonDown() || device.IsDownButtonDown() || device.IsUpButtonDown()))
                {
                    // Only one direction is taken per frame, in the order left, right, down, up.
                    if (device.IsLeftButtonDown() && joined[i])
                    {
                        selectedSettings[i] = selectedSettings[i].left;
                    }
                    else if (device.IsRightButtonDown() && joined[i])
                    {
                        selectedSettings[i] = selectedSettings[i].right;
                    }
                    else if (device.IsDownButtonDown() && joined[i])
                    {
                        selectedSettings[i] = selectedSettings[i].down;
                    }
                    else if (device.IsUpButtonDown() && joined[i])
                    {
                        selectedSettings[i] = selectedSettings[i].up;
                    }
                    gameRef.SoundDict["plopp"].Play(AlembicGame.SE_SOUND_LEVEL, 0, 0);
                    // The delay resets after any move, and the elapsed time added after this block
                    // means the wait is already counted from the current frame.
                    controlDelays[i] = TimeSpan.Zero;
            }
                // update control delay
                controlDelays[i] += gameTime.ElapsedGameTime;
            }

            // Every walking sprite keeps animating, joined or not, so a newly joined slot appears
            // mid-stride.
            foreach (AnimatedSprite walking in walkingShadaxes)
            {
                walking.Update(gameTime);
            }
        }

        private int CountJoined()
        {
            int count = 0;
            for (int i = 0; i < joined.Count; i++)
            {
                if (joined[i])
                {
                    count++;
                }
            }
            return count;
        }
        
        
    }
}
