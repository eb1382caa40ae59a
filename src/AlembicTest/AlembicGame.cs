/*
 * Hosts the whole game. It loads every texture, font, sound and song into string-keyed
 * dictionaries, picks one input device, and builds the screens as drawable components. The
 * framework calls LoadContent from inside base.Initialize, so Initialize can only look up sprites
 * and the font after that call. Screens switch through the Transfer methods: each one removes the
 * old instance, adds a fresh one to Components and hands both to a new Fader, which Update and
 * Draw drive after the components. Story mode walks an ordered list of cutscenes and stages by
 * index, choosing music through the jukebox at each step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace AlembicTest
{
    public class AlembicGame : Game
    {
        GraphicsDeviceManager graphics;
        /// <summary>
        /// Created in the DeviceCreated handler, which runs when the device is first made and
        /// before Initialize, so it exists by the time the screens, fader and devices are built
        /// with it.
        /// </summary>
        public SpriteBatch spriteBatch;
        private RenderTarget2D target;

        /// <summary>
        /// Filled once in LoadContent. Duplicate keys would throw on Add, and every indexer lookup
        /// elsewhere throws KeyNotFoundException for a key that was never added.
        /// </summary>
        public Dictionary<string, MySpriteMap> SpriteDict = new Dictionary<string, MySpriteMap>();
        public Dictionary<string, SpriteFont> FontDict = new Dictionary<string, SpriteFont>();
        public Dictionary<string, Song> SongDict = new Dictionary<string, Song>();
        public Dictionary<string, SoundEffect> SoundDict = new Dictionary<string, SoundEffect>();

        /// <summary>
        /// Built in LoadContent from the character table texture, then passed to most screens and
        /// input devices; DetectControllers needs it, which is one reason Initialize works only
        /// after base.Initialize.
        /// </summary>
        public MySpriteFont solsticeFont;
        /// <summary>
        /// One field per screen. The Transfer methods replace each instance rather than resetting
        /// it, and use these fields as the source of the next fade.
        /// </summary>
        private MyDrawableGameComponent timeAttackMode;
        private MyDrawableGameComponent tempStartScreen;
        private MyDrawableGameComponent titleScreen;
        private MyDrawableGameComponent highScore;
        private MyDrawableGameComponent multiplayerSetup;
        private MyDrawableGameComponent multiplayerMode;
        private MyDrawableGameComponent multiplayerResults;
        private MyDrawableGameComponent splashComponent;
        /// <summary>
        /// Null until the first transfer; each transfer overwrites it, so at most one fade runs at
        /// a time, and Update and Draw skip it while null.
        /// </summary>
        private Fader fader;
        /// <summary>
        /// Filled by DetectControllers in player order, so index 0 is the lowest-numbered connected
        /// pad.
        /// </summary>
        public List<GamePadDevice> gamePads = new List<GamePadDevice>();
        /// <summary>
        /// Chosen once in Initialize and handed to every screen, so all menus read the same device.
        /// </summary>
        private IControlDevice controllingControlDevice;
        /// <summary>
        /// Story mode entries in play order; currentStoryIndex points at the entry now shown, and
        /// earlier entries stay in Components until ClearAllButLastStoryComponent removes them.
        /// </summary>
        private List<MyDrawableGameComponent> storyModeComponents = new List<MyDrawableGameComponent>();
        int currentStoryIndex = 0;
        public Jukebox jukebox;

        public static string version = "v. 1.0";
        /// <summary>
        /// Back buffer size applied when switching to full screen; the SCREEN pair is restored when
        /// switching back to windowed.
        /// </summary>
        private static int FS_RENDER_WIDTH = 853;
        private static int FS_RENDER_HEIGHT = 540;
        public static int SCREEN_WIDTH = 720;
        public static int SCREEN_HEIGHT = 480;
        /// <summary>
        /// Passed to the Jukebox when it is constructed in LoadContent.
        /// </summary>
        private static float BG_MUSIC_VOLUME = 0.2f;
        public static float SE_SOUND_LEVEL = 0.2f;


        #region game management
        /// <summary>
        /// Slot order probed by DetectControllers.
        /// </summary>
        public static PlayerIndex[] playerIndexes = { PlayerIndex.One, PlayerIndex.Two, PlayerIndex.Three, PlayerIndex.Four };
        /// <summary>
        /// Opened in append mode as soon as the type is first used, in the working directory, and
        /// shared by every Log call.
        /// </summary>
        public static System.IO.StreamWriter file = new System.IO.StreamWriter("log", true);

        private TimeSpan timePassed;

        /// <summary>
        /// Total game time of the last full-screen toggle, used to let the toggle fire at most once
        /// per second.
        /// </summary>
        TimeSpan lastUpdate = new TimeSpan(0);

        /// <summary>
        /// Returns the top-left corner that centers something of the given size on the logical
        /// screen. Integer division truncates before the Vector2 is built; for the 543x146 title,
        /// (720-543)/2 = 88 and (480-146)/2 = 167.
        /// </summary>
        public Vector2 CenterPosition(int offsetx, int offsety)
        {
            return new Vector2((SCREEN_WIDTH - offsetx) / 2, (SCREEN_HEIGHT - offsety) / 2);
        }
        #endregion


        /// <summary>
        /// The device event handlers are attached here, before the device exists, so DeviceCreated
        /// catches the first creation and spriteBatch is ready for Initialize.
        /// </summary>
        public AlembicGame()
        {
            graphics = new GraphicsDeviceManager(this);

            Content.RootDirectory = "Content";
            graphics.PreferredBackBufferWidth = SCREEN_WIDTH;
            graphics.PreferredBackBufferHeight = SCREEN_HEIGHT;

            graphics.DeviceReset += new EventHandler<EventArgs>(graphics_DeviceReset);
            graphics.DeviceResetting += new EventHandler<EventArgs>(graphics_DeviceResetting);
            graphics.DeviceCreated += new EventHandler<EventArgs>(graphics_DeviceCreated);
            
        }

        /// <summary>
        /// Writes each message to the console and to the log file, flushing every line so the file
        /// keeps all messages even if the process stops abruptly.
        /// </summary>
        public static void Log(string s)
        {
            Console.WriteLine(s);
            file.WriteLine(s);
            file.Flush();
        }


        protected override void Initialize()
        {
            // Must come first: it triggers LoadContent, which fills SpriteDict and creates
            // solsticeFont, both used below.
            base.Initialize();
            Log("initialize");

            target = new RenderTarget2D(GraphicsDevice, SCREEN_WIDTH, SCREEN_HEIGHT);

            DetectControllers();
            // With no pad connected, the keyboard becomes the controlling device and shows the
            // arrow-key sprite.
            if (gamePads.Count > 0)
            {
                controllingControlDevice = gamePads[0];
            }
            else
            {
                controllingControlDevice = new SinglePlayerKeyboardDevice(solsticeFont, SpriteDict["keysarrows"]);
            }

            // Every screen built here receives the same spriteBatch, font and controlling device;
            // the start screen is the one made visible and enabled at the end.
            tempStartScreen = new tempStartScreen(this, spriteBatch, solsticeFont, controllingControlDevice);
            this.Components.Add(tempStartScreen);

            titleScreen = new TitleScreen(this, spriteBatch, solsticeFont, controllingControlDevice);
            Components.Add(titleScreen);

            highScore = new HighScore(this, spriteBatch, solsticeFont, controllingControlDevice, 0);
            Components.Add(highScore);
            
            // The results screen starts with an empty stats list; TransferToMultiplayerResults
            // replaces it with a new screen holding real stats.
            List<MultiplayerStats> stats = new List<MultiplayerStats>();

            multiplayerResults = new MultiplayerResults(this, spriteBatch, solsticeFont, controllingControlDevice, stats);
            Components.Add(multiplayerResults);

            // Created without being added to Components; TransferToStart removes this instance and
            // adds a fresh one.
            splashComponent = new SplashComponent(this, spriteBatch,controllingControlDevice);

            tempStartScreen.Visible = true;
            tempStartScreen.Enabled = true;
            
        }

        /// <summary>
        /// Probes the four player slots once, at startup, and wraps each connected pad in a
        /// GamePadDevice with its button and thumbstick sprites. It logs the total it found.
        /// </summary>
        private void DetectControllers()
        {
            for (int i = 0; i < 4; i++)
            {
                if (GamePad.GetState(playerIndexes[i]).IsConnected)
                {
                    gamePads.Add(new GamePadDevice(playerIndexes[i], solsticeFont, SpriteDict["buttons"], SpriteDict["leftthumbstick"]));
                }
            }
            AlembicGame.Log("gamepads found:" + gamePads.Count);
        }
        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            Log("load!");
            // The keys added here are the names the rest of the game looks up; a few differ from
            // their asset names, such as "green" loading "greenpanel" and "splash" loading
            // "uplift".
            SpriteDict.Add("potions", new MySpriteMap(Content.Load<Texture2D>("potions"), 16, 16, 3));
            SpriteDict.Add("square", new MySpriteMap(Content.Load<Texture2D>("square"), 20, 20, 2));
            SpriteDict.Add("coins", new MySpriteMap(Content.Load<Texture2D>("coins"), 16, 16, 8));
            SpriteDict.Add("explosion", new MySpriteMap(Content.Load<Texture2D>("explosion"), 45, 45, 4));
            SpriteDict.Add("shatter", new MySpriteMap(Content.Load<Texture2D>("shatter"), 32, 32, 8));
            SpriteDict.Add("shadax", new MySpriteMap(Content.Load<Texture2D>("shadax"), 16, 24, 23));
            SpriteDict.Add("items", new MySpriteMap(Content.Load<Texture2D>("items"), 16, 24, 18));
            SpriteDict.Add("buttons", new MySpriteMap(Content.Load<Texture2D>("buttons"),10,10,4));
            SpriteDict.Add("title", new MySpriteMap(Content.Load<Texture2D>("title"), 543, 146, 1));
            SpriteDict.Add("forest", new MySpriteMap(Content.Load<Texture2D>("forest"), 720, 480,1));
            SpriteDict.Add("progressbar", new MySpriteMap(Content.Load<Texture2D>("progressbar"), 12, 3, 6));
            SpriteDict.Add("scroll", new MySpriteMap(Content.Load<Texture2D>("scroll"), 82, 38, 3));
            SpriteDict.Add("green", new MySpriteMap(Content.Load<Texture2D>("greenpanel"), 32, 32, 9));
            SpriteDict.Add("alltimehigh", new MySpriteMap(Content.Load<Texture2D>("alltimehigh"), 466, 44, 1));
            SpriteDict.Add("bigcoin", new MySpriteMap(Content.Load<Texture2D>("bigcoin"), 45, 75, 1));
            SpriteDict.Add("outoftime", new MySpriteMap(Content.Load<Texture2D>("outoftime"), 391, 53, 1));
            SpriteDict.Add("stage_cleared", new MySpriteMap(Content.Load<Texture2D>("stage_cleared"), 379, 33, 1));
            SpriteDict.Add("multiplayer", new MySpriteMap(Content.Load<Texture2D>("multiplayer"), 380, 23, 1));
            SpriteDict.Add("cursor", new MySpriteMap(Content.Load<Texture2D>("cursor"), 15,15,1));
            SpriteDict.Add("keyswasd", new MySpriteMap(Content.Load<Texture2D>("keyswasd"), 23, 21, 1));
            SpriteDict.Add("keysarrows", new MySpriteMap(Content.Load<Texture2D>("keysarrows"), 23, 21, 1));
            SpriteDict.Add("leftthumbstick", new MySpriteMap(Content.Load<Texture2D>("leftthumbstick"), 16, 16, 1));
            SpriteDict.Add("gameset", new MySpriteMap(Content.Load<Texture2D>("gameset"), 300, 50, 1));
            SpriteDict.Add("twinkle", new MySpriteMap(Content.Load<Texture2D>("twinkle"),16,16,8));
            SpriteDict.Add("xbox360", new MySpriteMap(Content.Load<Texture2D>("xbox360controller"), 225, 227, 1));
            SpriteDict.Add("shadax_splash", new MySpriteMap(Content.Load<Texture2D>("shadax_splash"), 100, 84, 1));
            SpriteDict.Add("potion_splash", new MySpriteMap(Content.Load<Texture2D>("potion_splash"), 70, 124, 1));
            SpriteDict.Add("miracle_splash", new MySpriteMap(Content.Load<Texture2D>("miracle_splash"), 70, 124, 1));
            SpriteDict.Add("morbius_splash", new MySpriteMap(Content.Load<Texture2D>("morbius_splash"), 100, 84, 1));
            SpriteDict.Add("morbius_splash_2", new MySpriteMap(Content.Load<Texture2D>("morbius_splash_2"), 100, 84, 1));
            SpriteDict.Add("hat_splash", new MySpriteMap(Content.Load<Texture2D>("hat_splash"), 73, 87, 1));
            SpriteDict.Add("piston", new MySpriteMap(Content.Load<Texture2D>("piston"), 70, 90, 1));
            SpriteDict.Add("stone_splash", new MySpriteMap(Content.Load<Texture2D>("stone_splash"), 66, 70, 1));
            SpriteDict.Add("eleanor_splash", new MySpriteMap(Content.Load<Texture2D>("eleanor_splash"), 100, 84, 1));
            SpriteDict.Add("key_splash", new MySpriteMap(Content.Load<Texture2D>("key_splash"), 73, 70, 1));
            SpriteDict.Add("the_end_splash", new MySpriteMap(Content.Load<Texture2D>("the_end_splash"), 90, 18, 1));
            SpriteDict.Add("splash", new MySpriteMap(Content.Load<Texture2D>("uplift"), 133, 65, 1));
            SpriteDict.Add("curtain", new MySpriteMap(Content.Load<Texture2D>("scrollcurtain"), 82, 29, 1));


            // Receives the dictionary only after every sprite sheet above has been added, so any
            // new sheet must be added before this call.
            MapRegister.Instance().initialize(SpriteDict);

            FontDict.Add("combofont", Content.Load<SpriteFont>("font"));
            FontDict.Add("smalltext", Content.Load<SpriteFont>("smalltext"));


            solsticeFont = new MySpriteFont(Content.Load<Texture2D>("chartable"));
            
            // Sound keys are short game names kept apart from asset names, so callers never use
            // the asset names directly.
            SoundDict.Add("coin", Content.Load<SoundEffect>("aa_coin"));
            SoundDict.Add("explosion", Content.Load<SoundEffect>("aa_explosion_07"));
            SoundDict.Add("select", Content.Load<SoundEffect>("aa_select_04"));
            SoundDict.Add("combo", Content.Load<SoundEffect>("aa_key_02"));
            SoundDict.Add("sellbomb", Content.Load<SoundEffect>("aa_platinum"));
            SoundDict.Add("join", Content.Load<SoundEffect>("aa_mode_select"));
            SoundDict.Add("plopp", Content.Load<SoundEffect>("aa_transform_04"));
            SoundDict.Add("nogo", Content.Load<SoundEffect>("aa_nogo"));
            SoundDict.Add("nextstage", Content.Load<SoundEffect>("aa_platinum_03"));
            SoundDict.Add("miracle", Content.Load<SoundEffect>("aa_transform_13"));
            SoundDict.Add("award", Content.Load<SoundEffect>("JoinGame.ogg"));
            
            SongDict.Add("mountains", Content.Load<Song>("mountains"));
            SongDict.Add("river", Content.Load<Song>("river"));
            SongDict.Add("storymode", Content.Load<Song>("Password_Screen"));
            SongDict.Add("swamps", Content.Load<Song>("swamps"));
            SongDict.Add("morbius", Content.Load<Song>("Stage_Theme_4"));
            SongDict.Add("credits", Content.Load<Song>("Stage_Theme_1_no_Intro"));


            // Built last because it needs the filled SongDict. Update calls jukebox.Update on
            // every frame, so this line must run before the first Update.
            jukebox = new Jukebox(SongDict, BG_MUSIC_VOLUME);
        }

        /// <summary>
        /// Runs whenever the framework creates the graphics device; a new SpriteBatch is bound to
        /// the current device here.
        /// </summary>
        void graphics_DeviceCreated(object sender, EventArgs e)
        {
            Log("Device Created");

            spriteBatch = new SpriteBatch(GraphicsDevice);
            
        }

        /// <summary>
        /// Reset and resetting only write a log line; nothing is rebuilt.
        /// </summary>
        void graphics_DeviceReset(object sender, EventArgs e)
        {
            Log("Device Reset");
        }

        void graphics_DeviceResetting(object sender, EventArgs e)
        {
            Log("Device Resetting");
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
            Log("unload");
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            // Accumulates elapsed game time on every frame.
            timePassed += gameTime.ElapsedGameTime;

            // Updated before the components, so a fade advances on the same frame the screens do.
            if (fader != null)
            {
                fader.Update(gameTime);
            }

            jukebox.Update(gameTime);

            KeyboardState keyboard = Keyboard.GetState();
            // Fires on Alt+Enter or on F4 with or without Alt, but only if more than one second
            // has passed since the last toggle. Pressing F4 at 5.0 s with lastUpdate at 3.2 s
            // toggles and stores 5.0; still holding it at 5.5 s gives 0.5 s, so nothing happens.
            if ((keyboard.IsKeyDown(Keys.LeftAlt) && 
                (keyboard.IsKeyDown(Keys.Enter) || keyboard.IsKeyDown(Keys.F4)) || 
                Keyboard.GetState().IsKeyDown(Keys.F4)) && gameTime.TotalGameTime - lastUpdate > new TimeSpan(0, 0, 1))
            {
                lastUpdate = gameTime.TotalGameTime;
                graphics.ToggleFullScreen();

                

                // ToggleFullScreen has already run, so IsFullScreen here is the new state, and the
                // back buffer size is chosen for it.
                if (!graphics.IsFullScreen)
                {
                    graphics.PreferredBackBufferWidth = SCREEN_WIDTH;
                    graphics.PreferredBackBufferHeight = SCREEN_HEIGHT;
                }
                else
                {
                    graphics.PreferredBackBufferWidth = FS_RENDER_WIDTH;
                    graphics.PreferredBackBufferHeight = FS_RENDER_HEIGHT;
                }
                // Needed for the new preferred back buffer size to take effect.
                graphics.ApplyChanges();
                
            }

            // Updates every enabled component in Components.
            base.Update(gameTime);
        }
        
        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);

            // Draws all visible components first; the fader is drawn afterwards so it lies on top
            // of them.
            base.Draw(gameTime);

            if (fader != null)
            {
                fader.Draw(gameTime);
            }
        }


        #region component transfers
        /// <summary>
        /// Leaves story mode or another screen for a freshly built title screen. It fades the music
        /// out and cross-fades from the caller over one second.
        /// </summary>
        internal void TransferToTitle(DrawableGameComponent fromComponent)
        {
            // Removes the story entries before the current one from Components; the current entry,
            // often the caller, stays so the fader can still fade it out.
            ClearAllButLastStoryComponent();
            jukebox.FadeOutSong();

            Components.Remove(titleScreen);
            titleScreen = new TitleScreen(this, spriteBatch, solsticeFont, controllingControlDevice);
            Components.Add(titleScreen);
            fader = new Fader(spriteBatch, SpriteDict["square"], fromComponent, titleScreen, new TimeSpan(0,0,1));

        }
        /// <summary>
        /// The fade source is fixed to the title screen. The music is not touched here, so whatever
        /// the title left playing continues.
        /// </summary>
        internal void TransferToTimeAttack()
        {
            Components.Remove(timeAttackMode);
            timeAttackMode = new TimeAttackModeComponent(this, spriteBatch, controllingControlDevice);
            Components.Add(timeAttackMode);
            fader = new Fader(spriteBatch, SpriteDict["square"], titleScreen, timeAttackMode, new TimeSpan(0, 0, 2));

        }
        /// <summary>
        /// Builds a new splash screen each time, replacing the one from Initialize or from an
        /// earlier visit, and fades to it over two seconds.
        /// </summary>
        internal void TransferToStart(DrawableGameComponent fromComponent)
        {
            jukebox.FadeOutSong();
            ClearAllButLastStoryComponent();

            Components.Remove(splashComponent);
            splashComponent = new SplashComponent(this, spriteBatch, controllingControlDevice);
            Components.Add(splashComponent);

            fader = new Fader(spriteBatch, SpriteDict["square"], fromComponent, splashComponent, new TimeSpan(0, 0, 2));

        }

        /// <summary>
        /// Passes the final score into a new high-score screen; the fade always starts from the
        /// time attack screen, its only source here.
        /// </summary>
        internal void TransferToHighScore(int score)
        {
            jukebox.FadeOutSong();

            Components.Remove(highScore);
            highScore = new HighScore(this, spriteBatch, solsticeFont, controllingControlDevice, score);
            Components.Add(highScore);
            fader = new Fader(spriteBatch, SpriteDict["square"], timeAttackMode, highScore, new TimeSpan(0, 0, 2));

        }
        /// <summary>
        /// A new setup screen on every visit means players join again each time.
        /// </summary>
        internal void TransferToMultiplayerSetup()
        {
            Components.Remove(multiplayerSetup);
            multiplayerSetup = new MultiplayerSetup(this, spriteBatch, solsticeFont, controllingControlDevice);
            Components.Add(multiplayerSetup);
            fader = new Fader(spriteBatch, SpriteDict["square"], titleScreen, multiplayerSetup, new TimeSpan(0, 0, 1));
        }
        /// <summary>
        /// Reads joinedDevices from the setup screen through a cast, so TransferToMultiplayerSetup
        /// must have run first, or the cast field would be null and throw.
        /// </summary>
        internal void TransferToMultiplayerMode(MultiplayerSettings settings)
        {

            Components.Remove(multiplayerMode);
            multiplayerMode = new MultiplayerMode(this, spriteBatch, ((MultiplayerSetup)multiplayerSetup).joinedDevices, settings);
            Components.Add(multiplayerMode);
            fader = new Fader(spriteBatch, SpriteDict["square"], multiplayerSetup, multiplayerMode, new TimeSpan(0, 0, 2));
        }
        /// <summary>
        /// The finished match's stats go into a new results screen that fades in from the
        /// multiplayer mode screen.
        /// </summary>
        internal void TransferToMultiplayerResults(List<MultiplayerStats> stats)
        {
            jukebox.FadeOutSong();

            Components.Remove(multiplayerResults);
            multiplayerResults = new MultiplayerResults(this, spriteBatch, solsticeFont, controllingControlDevice, stats);
            Components.Add(multiplayerResults);
            fader = new Fader(spriteBatch, SpriteDict["square"], multiplayerMode, multiplayerResults, new TimeSpan(0, 0, 2));

        }


        /// <summary>
        /// Rebuilds the whole story list on every entry, so progress from a previous run is
        /// discarded and the index restarts at 0. The order of Add calls is the play order.
        /// </summary>
        internal void TransferToStoryMode()
        {
            storyModeComponents.Clear();
            storyModeComponents.Add(new CutSceneComponent(this, spriteBatch, solsticeFont, controllingControlDevice,SpriteDict["shadax_splash"], "Once upon a time, in the land D'Ila,\nthere was a masterful alchemist,\n Shadax.", Color.LightBlue, 5000, true, "storymode", true));

            // Each recolored splash starts from Clone() of the shared sheet, so MapColor works on
            // that clone and not on the dictionary entry itself.
            MySpriteMap potionSplash = SpriteDict["potion_splash"].Clone();
            ColorTools.MapColor(potionSplash, Color.Blue, Color.MediumPurple);
            ColorTools.MapColor(potionSplash, Color.Red, Color.CornflowerBlue);
            storyModeComponents.Add(new CutSceneComponent(this, spriteBatch, solsticeFont, controllingControlDevice,potionSplash, "His magical potions were popular\namong the people of D'Ila.\nNeedless to say, he became very successful.", Color.LightBlue, 8000, false, "", true));


            storyModeComponents.Add(new CutSceneComponent(this, spriteBatch, solsticeFont, controllingControlDevice,SpriteDict["morbius_splash"], "But Shadax had a rival, the evil\nenchanter Morbius, who was jealous of Shadax's\nwealth and fame.", Color.LightBlue, 8000, false, "", true));
            storyModeComponents.Add(new CutSceneComponent(this, spriteBatch, solsticeFont, controllingControlDevice,SpriteDict["hat_splash"], "As Shadax's business continued to prosper,\nMorbius silently drew his plans\nagainst him...", Color.LightBlue, 8000, false, "", true));




            // Only the first stage has its instructions dialog turned on before it is shown.
            StoryModeStage testStage = (new StoryModeStage(this, spriteBatch, solsticeFont, controllingControlDevice, "Stage 1\nShadax's\nWorkshop", 100, "stage1", false, false, false, new InvisiblePopup(this)));
            testStage.instructionsdialogshowing = true;
            storyModeComponents.Add(testStage);
            // The move count in the text comes from Inventory.NO_OF_MOVES_BEFORE_DROP, so the
            // message follows any change to that constant.
            storyModeComponents.Add(new CutSceneComponent(this, spriteBatch, solsticeFont, controllingControlDevice, SpriteDict["piston"], "You can make " + Inventory.NO_OF_MOVES_BEFORE_DROP + " moves before Shadax jumps\non the piston and new items are dropped\ninto your inventory. Make moves wisely\nor your inventory will overflow!", Color.White, 8000, true, "", false));
            


            MySpriteMap potionSplash2 = SpriteDict["potion_splash"].Clone();
            ColorTools.MapColor(potionSplash2, Color.Red, Color.LightGray);
            ColorTools.MapColor(potionSplash2, Color.Blue, Color.Gray);
            storyModeComponents.Add(new CutSceneComponent(this, spriteBatch, solsticeFont, controllingControlDevice, potionSplash2, "Mix potions as you will, but keep to the recipes.\nGray \"sludge\" potions generate no revenue\nand cancel out any built up combos when sold.", Color.White, 8000, false, "", false));
            storyModeComponents.Add(new StoryModeStage(this, spriteBatch,solsticeFont,controllingControlDevice, "Stage 2\nShadax's\nWorkshop", 150, "stage2",false, false, false,new AwardPopup(this,true)));


            storyModeComponents.Add(new CutSceneComponent(this, spriteBatch, solsticeFont, controllingControlDevice, SpriteDict["shadax_splash"], "\"This brew of mine, a stranger kind!\nOrange mixed with purple\nIt appears and does shine\nIn colors I cannot define!\"\n", Color.LightBlue, 10000, true, "storymode", true));
            storyModeComponents.Add(new StoryModeStage(this, spriteBatch, solsticeFont, controllingControlDevice, "Stage 3\nThe New\nBrew", 200, "stage3", true, false, false, new InvisiblePopup(this)));

            storyModeComponents.Add(new CutSceneComponent(this, spriteBatch, solsticeFont, controllingControlDevice, SpriteDict["miracle_splash"], "When a miracle potion is mixed with another potion\nsurrounding potions may change color to the\ncolor of that other potion.\nDon't try to mix two miracle potions though...", Color.White, 10000, true, "", false));
            storyModeComponents.Add(new StoryModeStage(this, spriteBatch, solsticeFont, controllingControlDevice, "Stage 4\nThe New\nBrew", 350, "stage5", true, false, false, new InvisiblePopup(this)));

            storyModeComponents.Add(new CutSceneComponent(this, spriteBatch, solsticeFont, controllingControlDevice, SpriteDict["morbius_splash"], "\"Shadax you feeble hedge wizard!\nToo long have I allowed you to perform your\nlowly magic!\"\n", Color.LightBlue, 10000, true, "morbius", true));

            storyModeComponents.Add(new CutSceneComponent(this, spriteBatch, solsticeFont, controllingControlDevice,SpriteDict["shadax_splash"], "\"Morbius, no!\"", Color.LightBlue, 5000, false, "", true));

            storyModeComponents.Add(new CutSceneComponent(this, spriteBatch, solsticeFont, controllingControlDevice,SpriteDict["morbius_splash"], "\"A-ha ha ha, behold my superior arsenal of spells.\nIt is the solstice and stones will rain\nupon you from this day forward!\"\n", Color.LightBlue, 10000, false, "", true));

            storyModeComponents.Add(new StoryModeStage(this, spriteBatch, solsticeFont, controllingControlDevice, "Stage 5\nMorbius\nStrikes", 200, "stage6", true, false, true, new InvisiblePopup(this)));

            storyModeComponents.Add(new CutSceneComponent(this, spriteBatch, solsticeFont, controllingControlDevice, SpriteDict["stone_splash"], "Stones fill up your inventory to hinder you.\nPotions can be shattered by moving them into\nstones. Use this to your advantage.", Color.White, 9000, true, "", false));

            storyModeComponents.Add(new StoryModeStage(this, spriteBatch, solsticeFont, controllingControlDevice, "Stage 6\nMorbius\nStrikes", 300, "stage7", true, false, true, new AwardPopup(this, false)));

            storyModeComponents.Add(new CutSceneComponent(this, spriteBatch, solsticeFont, controllingControlDevice,SpriteDict["shadax_splash"], "\"The brownish vial is volatile!\nOrange mixed with Green\nIt is great, but do not wait.\nQuickly it does fulminate!\"", Color.LightBlue, 10000, true, "storymode", true));

            storyModeComponents.Add(new StoryModeStage(this, spriteBatch, solsticeFont, controllingControlDevice, "Stage 7\nDanger\nAbrewing", 500, "stage8", true, true, true, new InvisiblePopup(this)));

            MySpriteMap potionSplash3 = SpriteDict["potion_splash"].Clone();
            ColorTools.MapColor(potionSplash3, Color.Red, Color.Tan);
            ColorTools.MapColor(potionSplash3, Color.Blue, Color.SaddleBrown);

            storyModeComponents.Add(new CutSceneComponent(this, spriteBatch, solsticeFont, controllingControlDevice, potionSplash3 , "The bomb potion can shatter almost any object.\nIt can also be sold together with other\npotions to boost combo build up.", Color.White, 10000, true, "", false));
            storyModeComponents.Add(new CutSceneComponent(this, spriteBatch, solsticeFont, controllingControlDevice, SpriteDict["bigcoin"], "The silver denarius is worth 10 copper shillings.\nThe golden crown is worth 50 silver denarii.", Color.White, 8000, false, "", false));
            

            storyModeComponents.Add(new StoryModeStage(this, spriteBatch, solsticeFont, controllingControlDevice, "Stage 8\nDanger\nAbrewing", 600, "stage9", true, true, true, new InvisiblePopup(this)));

            storyModeComponents.Add(new CutSceneComponent(this, spriteBatch, solsticeFont, controllingControlDevice, SpriteDict["morbius_splash"], "\"You may have thwarted me with your\nexploding concoction, but nothing shall\nstop me once I offer princess Eleanor\nas a tribute to the Powers of Darkness!\"", Color.LightBlue, 10000, true, "morbius", true));
            storyModeComponents.Add(new CutSceneComponent(this, spriteBatch, solsticeFont, controllingControlDevice, SpriteDict["eleanor_splash"], "\"Shadax, help me!\"", Color.LightBlue, 3000, false, "", true));
            storyModeComponents.Add(new CutSceneComponent(this, spriteBatch, solsticeFont, controllingControlDevice, SpriteDict["shadax_splash"], "\"Morbius, release her!\"", Color.LightBlue, 3000, false, "", true));
            storyModeComponents.Add(new CutSceneComponent(this, spriteBatch, solsticeFont, controllingControlDevice, SpriteDict["morbius_splash"], "\"A-ha ha ha!\"", Color.LightBlue, 3000, false, "", true));
            
            storyModeComponents.Add(new StoryModeStage(this, spriteBatch, solsticeFont, controllingControlDevice, "Stage 9\nRescue\nPrincess\nEleanor", 1150, "stage10", true, true, true, new InvisiblePopup(this)));

            storyModeComponents.Add(new CutSceneComponent(this, spriteBatch, solsticeFont, controllingControlDevice, SpriteDict["key_splash"], "Keys can be moved, locks cannot.\nNone can be destroyed by bomb potions.", Color.White, 7000, true, "", false));

            storyModeComponents.Add(new StoryModeStage(this, spriteBatch, solsticeFont, controllingControlDevice, "Stage 10\nRescue\nPrincess\nEleanor", 3000, "stage11", true, true, true, new InvisiblePopup(this)));

            storyModeComponents.Add(new CutSceneComponent(this, spriteBatch, solsticeFont, controllingControlDevice, SpriteDict["shadax_splash"], "\"Morbius, I have released the princess\nfrom the dungeons of your fortress,\nKastlerock. You are defeated!\"", Color.LightBlue, 7000, true, "storymode", true));
            storyModeComponents.Add(new CutSceneComponent(this, spriteBatch, solsticeFont, controllingControlDevice, SpriteDict["morbius_splash_2"], "\"no... NO!\"", Color.LightBlue, 4000, false, "", true));

            storyModeComponents.Add(new CutSceneComponent(this, spriteBatch, solsticeFont, controllingControlDevice, SpriteDict["shadax_splash"], "\"I hereby banish you from the land of D'Ila.\nAt last we are rid of your vicious devilry!\"", Color.LightBlue, 7000, false, "storymode", true));

            storyModeComponents.Add(new CutSceneComponent(this, spriteBatch, solsticeFont, controllingControlDevice, SpriteDict["the_end_splash"], "Morbius was sent to wander the outlands alone.\nIn D'Ila the peace was restored and Shadax\nlived a long and wonderful life.", Color.LightBlue, 7000, false, "storymode", false));
            // Only the first entry joins Components now; GracefulStoryAdvance adds each later
            // entry as it is reached.
            currentStoryIndex = 0;
            Components.Add(storyModeComponents[currentStoryIndex]);
            // An empty song string fades the music out; any other value is treated as a SongDict
            // key and faded to.
            if (storyModeComponents[currentStoryIndex] is CutSceneComponent && !((CutSceneComponent)storyModeComponents[currentStoryIndex]).songstring.Equals(""))
            {
                jukebox.FadeToSong(((CutSceneComponent)storyModeComponents[currentStoryIndex]).songstring);
            }
            else
            {
                jukebox.FadeOutSong();
            }

            fader = new Fader(spriteBatch, SpriteDict["square"], titleScreen, storyModeComponents[currentStoryIndex], new TimeSpan(0, 0, 2));
        }

        /// <summary>
        /// Moves to the next story entry and returns true only when the current entry is the last
        /// one, in which case it hands off to the credits instead. With the 34 entries built above,
        /// index 33 gives 33+1 == 34 and goes to credits, while index 4 adds entry 5 and fades from
        /// 4 to 5.
        /// </summary>
        public bool GracefulStoryAdvance()
        {
            Log("story index: "+currentStoryIndex+" of "+storyModeComponents.Count);
            if (currentStoryIndex + 1 == storyModeComponents.Count)
            {

                TransferToCredits(storyModeComponents[currentStoryIndex]);
                return true;
            }

            // The previous entry is not removed here; it stays in Components as the fade source
            // until a later ClearAllButLastStoryComponent.
            Components.Add(storyModeComponents[++currentStoryIndex]);
            fader = new Fader(spriteBatch, SpriteDict["square"], storyModeComponents[currentStoryIndex - 1], storyModeComponents[currentStoryIndex], new TimeSpan(0, 0, 2));


            // Music changes only at a cutscene marked firstAmongSeveral, or at any stage, which
            // always fades to "swamps"; other cutscenes leave the current song playing.
            if (storyModeComponents[currentStoryIndex] is CutSceneComponent && ((CutSceneComponent)storyModeComponents[currentStoryIndex]).firstAmongSeveral)
            {
                if (!((CutSceneComponent)storyModeComponents[currentStoryIndex]).songstring.Equals(""))
                {
                    jukebox.FadeToSong(((CutSceneComponent)storyModeComponents[currentStoryIndex]).songstring);
                }
                else
                {
                    jukebox.FadeOutSong();
                }
            }
            else if (storyModeComponents[currentStoryIndex] is StoryModeStage)
            {
                jukebox.FadeToSong("swamps");
            }

            return false;
        }

        /// <summary>
        /// Skips forward through consecutive cutscenes until a non-cutscene entry or the final
        /// entry is current. From index 0, entries 1, 2 and 3 are cutscenes and entry 4 is a stage,
        /// so it stops at 4. Each step replaces the fader, so only the last fade is seen. If the
        /// final entry is a cutscene, the loop stops on it without going to the credits.
        /// </summary>
        internal void ForcefulStoryAdvance()
        {
            while (storyModeComponents[currentStoryIndex] is CutSceneComponent && currentStoryIndex + 1 < storyModeComponents.Count)
            {
                if (GracefulStoryAdvance())
                {
                    break;
                }
            }
        }
        /// <summary>
        /// Replays a stage by inserting its clone right after the current index and advancing into
        /// it. The failed stage keeps its slot and the list grows by one per retry. With the stage
        /// at 4, the clone goes to 5 and the following cutscene moves from 5 to 6.
        /// </summary>
        internal void restartStoryModeStage(StoryModeStage storyModeStage)
        {

            storyModeComponents.Insert(currentStoryIndex + 1, storyModeStage.Clone());
            GracefulStoryAdvance();

        }

        /// <summary>
        /// Removes entries 0 to currentStoryIndex-1 from Components, and nothing at index 0. The
        /// list and the index are left unchanged.
        /// </summary>
        private void ClearAllButLastStoryComponent()
        {
            for (int i = 0; i < currentStoryIndex ; i++)
            {
                Components.Remove(storyModeComponents[i]);
            }
        }

        /// <summary>
        /// Fades to the credits song and from the given component to a new credits screen. It is
        /// reached from GracefulStoryAdvance after the last entry.
        /// </summary>
        public void TransferToCredits(MyDrawableGameComponent fromComponent)
        {
            jukebox.FadeToSong("credits");

            ClearAllButLastStoryComponent();

            Log("goto credits");
            MyDrawableGameComponent credits = new CreditsComponent(this,spriteBatch,solsticeFont,controllingControlDevice);
            Components.Add(credits);

            fader = new Fader(spriteBatch, SpriteDict["square"], fromComponent, credits, new TimeSpan(0, 0, 2));

        }

        /// <summary>
        /// Fades the music out and shows a new game over screen, fading from the failed stage.
        /// </summary>
        internal void TransferToGameOver(StoryModeStage storyModeStage)
        {
            jukebox.FadeOutSong();

            ClearAllButLastStoryComponent();

            MyDrawableGameComponent gameover = new GameOverComponent(this, spriteBatch,solsticeFont,controllingControlDevice);
            Components.Add(gameover);

            fader = new Fader(spriteBatch, SpriteDict["square"], storyModeStage, gameover, new TimeSpan(0, 0, 2));
        }

        #endregion
    }
}
