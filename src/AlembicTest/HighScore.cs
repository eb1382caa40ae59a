/*
 * Keeps a ten-row high score table in a binary file, shows it, and lets the player enter three
 * initials when a new score places. HighScore loads the list, or builds ten blank rows, and sorts
 * it best first. It then finds the row the new score earns and inserts a blank placeholder there.
 * In the entering state, HighScoreList.Update edits that placeholder from control input; after the
 * third letter it sets the owner's state to display, and the state setter plays a sound and saves
 * the file. The display state holds the table for five seconds, then hands control back to the
 * start screen.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace AlembicTest
{
    [System.Serializable]
    class HighScoreEntry : ISerializable, System.IComparable
    {
        /// <summary>
        /// A blank entry has score 0 and the default initials.
        /// </summary>
        public int score;
        public string initials = "EAN";

        // create blank entry
        public HighScoreEntry() { }

        public HighScoreEntry(string initials, int score)
        {
            this.initials = initials;
            this.score = score;
        }

        /// <summary>
        /// Deserialization constructor; it reads the same two keys that GetObjectData writes.
        /// </summary>
        public HighScoreEntry(SerializationInfo info, StreamingContext context)
        {
            initials = info.GetString("initials");
            this.score = info.GetInt32("score");
        }

        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            info.AddValue("initials", initials);
            info.AddValue("score", this.score);
        }

        /// <summary>
        /// The comparison is negated so that List.Sort orders entries best first: for 500 against
        /// 300, CompareTo gives 1, negated to -1, so 500 sorts ahead.
        /// </summary>
        public int CompareTo(object other)
        {
            return (-1 * this.score.CompareTo(((HighScoreEntry)other).score));
        }

        public override string ToString()
        {
            return initials + " " + score;
        }
    }

    [System.Serializable]
    class HighScoreList : ISerializable
    {
        const int LINE_WIDTH = 30;
        const int LIST_TOP_MARGIN = 110;
        const int LIST_LEFT_MARGIN = 155;
        const int SCORE_FIELD_WIDTH = 150;
        const int RANK_FIELD_GAP = 50;
        const int NO_FIELD_GAP = 10; 
        const int SELECTOR_WIDTH = 11;
        const int SELECTOR_HEIGHT = 12;

        /// <summary>
        /// RANKS and COLORS are indexed by row 0 to 9, so each needs ten entries, and each has ten.
        /// </summary>
        static string[] RANKS = new string[] { "Alchemical Grandmaster", "Master Apothecarist", "Esteemed Elixir Maker", "Unguents Expert",
                                          "Journeyman of Alchemy", "Aspiring Adept", "Extemporizing Alchemist", "Enthusiastic Amateur", "Dabbler of Potionmaking",
            "Alchemist's Assistant" };
        static Color[] COLORS = new Color[]{Color.Gold, Color.Silver, Color.SandyBrown, Color.LightGreen, Color.Yellow,
                Color.Pink, Color.White, Color.LimeGreen, Color.Orange, Color.LightSteelBlue};
        # region data
        private List<HighScoreEntry> list;
        #endregion 
        //-------------------------------------------------
        #region constructor
        public HighScoreList()
        {
            list = new List<HighScoreEntry>();
        }


        /// <summary>
        /// This ISerializable path stores the whole list under "data". It is separate from the
        /// WriteTo/ReadFrom binary format that the file uses.
        /// </summary>
        public HighScoreList(SerializationInfo info, StreamingContext context)
        {
            list = (List<HighScoreEntry>)info.GetValue("data", typeof(List<HighScoreEntry>));
        }

        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            info.AddValue("data", list);
        }
        #endregion
        //-------------------------------------------------
        internal void WriteTo(BinaryWriter writer)
        {
            // File layout: an Int32 count, then for each entry a length-prefixed string and an
            // Int32 score. ReadFrom reads them back in the same order.
            writer.Write(list.Count);
            foreach (HighScoreEntry h in list)
            {
                // Null initials are written as an empty string, because BinaryWriter.Write(string)
                // rejects null.
                writer.Write(h.initials ?? "");
                writer.Write(h.score);
            }
        }

        internal static HighScoreList ReadFrom(BinaryReader reader)
        {
            HighScoreList result = new HighScoreList();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                string initials = reader.ReadString();
                int score = reader.ReadInt32();
                result.Add(new HighScoreEntry(initials, score));
            }
            // Pads a short file with blank entries so that code indexing rows 0 to 9 always finds
            // ten. A file with more entries keeps all of them.
            while (result.list.Count < 10)
                result.Add(new HighScoreEntry());
            return result;
        }

        internal void Add(HighScoreEntry highScoreEntry)
        {
            list.Add(highScoreEntry);
        }

        internal void Sort()
        {
            list.Sort();
        }

        internal void printScores()
        {
            foreach (HighScoreEntry h in list)
            {
                System.Console.WriteLine(h.ToString());
            }
        }

        internal void Draw(SpriteBatch spriteBatch, MySpriteFont solsticeFont, int skip, Dictionary<string, MySpriteMap> spriteDict)
        {
            // pos is the left edge of the initials column for the current row, and it moves down
            // 30 px per row.
            Vector2 pos = new Vector2(LIST_LEFT_MARGIN, LIST_TOP_MARGIN);
            for (int i = 0; i < 10; i++)
            {
                // Right-aligns the row number so it ends NO_FIELD_GAP px left of the initials:
                // "10." is 27 px wide, so it is drawn at x 155 - 10 - 27 = 118.
                solsticeFont.DrawString(spriteBatch, (i + 1) + ".", pos - new Vector2(NO_FIELD_GAP + solsticeFont.TextWidth((i + 1) + "."), 0), COLORS[i]);

                // skip is the row being edited; passing 10 matches no row, so every row is drawn
                // normally.
                if (i != skip)
                {
                    HighScoreEntry hs = list[i];
                    solsticeFont.DrawString(spriteBatch, hs.initials, pos, COLORS[i]);
                    // Right-aligns the score inside SCORE_FIELD_WIDTH: a score of 1234 is 36 px
                    // wide, so it starts 114 px right of pos.
                    solsticeFont.DrawString(spriteBatch, "" + hs.score, pos + new Vector2(SCORE_FIELD_WIDTH - solsticeFont.TextWidth("" + hs.score), 0), COLORS[i]);
                    solsticeFont.DrawString(spriteBatch, RANKS[i], pos + new Vector2(SCORE_FIELD_WIDTH + RANK_FIELD_GAP, 0), COLORS[i]);
                }
                else
                {
                    MySpriteMap square = spriteDict["square"];

                    // The row being edited shows the letters already committed, followed by the
                    // candidate letter in a cycling colour.
                    solsticeFont.DrawString(spriteBatch, newInitial, pos, COLORS[i]);

                    solsticeFont.DrawString(spriteBatch, "" + currentChar, pos + new Vector2(solsticeFont.TextWidth(newInitial), 0), COLORS[flashindex]);

                    spriteBatch.Begin();
                    // The selector steps 9 px per letter (SELECTOR_WIDTH - 2), matching the font's
                    // glyph width, and starts 1 px up and left so it frames the glyph. For
                    // example, initialIndex 2 puts it at pos.X + 17.
                    spriteBatch.Draw(square.texture2D, new Rectangle((int)pos.X + initialIndex * (SELECTOR_WIDTH - 2) -1,
                          (int)pos.Y -  1, SELECTOR_WIDTH, SELECTOR_HEIGHT), new Rectangle(0, 0,
                          square.sprite_width, square.sprite_height), COLORS[flashindex]);
                    // flashindex moves on once per draw of the edited row, so the candidate letter
                    // and the box cycle through the ten colours frame by frame.
                    flashindex = (flashindex + 1) % COLORS.Length;
                    spriteBatch.End();
                }
                pos += new Vector2(0, LINE_WIDTH);
            }
        }

        /// <summary>
        /// Entry state shared by Update and Draw. currentChar is not reset when a letter is
        /// committed, so the next letter starts from the same character.
        /// </summary>
        private int flashindex = 0;
        public int initialIndex = 0;
        public char currentChar = 'A';
        public string newInitial = "";

        /// <summary>
        /// Returns the first row whose score the new score strictly beats, so a tie ranks below the
        /// existing entry. For scores 500, 300, 0 and so on, a new 300 gives 2. Returns 10 when no
        /// row is beaten. The list must be sorted and hold at least ten rows.
        /// </summary>
        internal int WhatPosition(int score)
        {
            for (int i = 0; i < 10; i++)
            {
                if (score > list[i].score)
                    return i;
            }
            return 10;
        }

        private System.TimeSpan lastUpdate = System.TimeSpan.Zero;
        internal void Update(GameTime gameTime, IControlDevice controllingControlDevice, HighScore highscoreRef, int position)
        {
            // Input is accepted only after the device's control delay has passed since the last
            // accepted press, so a held button repeats at that rate.
            if (gameTime.TotalGameTime - lastUpdate > new System.TimeSpan(0, 0, 0, 0, controllingControlDevice.getControlDelay()))
            {
                if (controllingControlDevice.IsSelectButtonDown())
                {
                    newInitial += currentChar;
                    initialIndex++;

                    // After the third committed letter, initialIndex is 3. The placeholder row
                    // gets the score and initials, and the owner moves to DISPLAY, whose setter
                    // saves the file.
                    if (initialIndex > 2)
                    {
                        list[position].score =highscoreRef.score;
                        list[position].initials = newInitial;
                        highscoreRef.state = HighScore.State.DISPLAY;
                    }
                    lastUpdate = gameTime.TotalGameTime;
                }
                else if (controllingControlDevice.IsUpButtonDown())
                {
                    // Up steps backward through the alphabet and wraps from A to Z; down steps
                    // forward and wraps from Z to A.
                    if (currentChar == 'A')
                        currentChar = 'Z';
                    else
                        currentChar--;
                    lastUpdate = gameTime.TotalGameTime;
                }
                else if (controllingControlDevice.IsDownButtonDown())
                {
                    if (currentChar == 'Z')
                        currentChar = 'A';
                    else
                        currentChar++;
                    lastUpdate = gameTime.TotalGameTime;
                }
            }
        }

        internal void InsertDummy(int position)
        {
            // Inserting the placeholder and then removing index 10 keeps the list at ten rows,
            // dropping the old tenth entry.
            list.Insert(position, new HighScoreEntry());
            list.RemoveAt(10);
        }
    }

    class HighScore : MyDrawableGameComponent
    {
        /// <summary>
        /// A relative path, so it resolves against the process's working directory.
        /// </summary>
        private static string HIGHSCORE_FILENAME = "highscores.alc";
        private static int DISPLAY_DELAY_MS = 5000;

        public enum State
        {
            ENTERING,
            DISPLAY
        }

        private AlembicGame game;
        private SpriteBatch spriteBatch;
        private MySpriteFont solsticeFont;
        private IControlDevice controllingControlDevice;
        public int score;
        private HighScoreList entries;
        private int position;

        private State _state = State.DISPLAY;
        public State state
        {
            get { return _state; }
            // Only the ENTERING-to-DISPLAY transition plays the sound and saves; every other
            // assignment just stores the value. Because _state starts as DISPLAY, the
            // constructor's assignment to DISPLAY does not save.
            set
            {
                if (_state == State.ENTERING && value == State.DISPLAY)
                {
                    game.SoundDict["select"].Play(AlembicGame.SE_SOUND_LEVEL, 0f, 0f);
                    SaveHighScoresToFile();
                }
                _state = value;
            }
        }

        private System.TimeSpan elapsed = System.TimeSpan.Zero;

        public HighScore(AlembicGame alembicGame, SpriteBatch spriteBatch, MySpriteFont solsticeFont, IControlDevice controllingControlDevice, int score)
            : base(alembicGame)
        {
            this.game = alembicGame;
            this.spriteBatch = spriteBatch;
            this.solsticeFont = solsticeFont;
            this.controllingControlDevice = controllingControlDevice;
            this.score = score;
            // Entries must be loaded and sorted before WhatPosition, which depends on best-first
            // order.
            loadHighScoresFromFile();
            position = entries.WhatPosition(score);
            // A placing score enters edit mode with a blank row at its position; any other score
            // goes straight to display.
            if (position < 10)
            {
                state = State.ENTERING;
                entries.InsertDummy(position);
            }
            else
            {
                state = State.DISPLAY;
            }
        }

        public override void Draw(GameTime gameTime)
        {
            game.GraphicsDevice.Clear(Color.Black);
            MySpriteMap title = game.SpriteDict["alltimehigh"];
            MySpriteMap coin = game.SpriteDict["bigcoin"];
            ColorTools.MapColor(title, Color.Blue, Color.Brown);
            Vector2 titlePos = game.CenterPosition(title.sprite_width, title.sprite_height);
            titlePos.Y = 30;
            string mode = "Time Attack Mode";
            solsticeFont.DrawString(spriteBatch, mode, game.CenterPosition(solsticeFont.TextWidth(mode), 320), Color.White);

            Rectangle titleSource = new Rectangle(0, 0, title.sprite_width, title.sprite_height);
            Rectangle coinSource = new Rectangle(0, 0, coin.sprite_width, coin.sprite_height);
            spriteBatch.Begin();
            spriteBatch.Draw(title.texture2D, new Rectangle((int)titlePos.X, (int)titlePos.Y, title.sprite_width, title.sprite_height), titleSource, Color.White);
            spriteBatch.Draw(coin.texture2D, new Rectangle(40, 100, coin.sprite_width, coin.sprite_height), coinSource, Color.Gold);
            spriteBatch.Draw(coin.texture2D, new Rectangle(35, 200, coin.sprite_width, coin.sprite_height), coinSource, Color.Silver);
            spriteBatch.Draw(coin.texture2D, new Rectangle(40, 300, coin.sprite_width, coin.sprite_height), coinSource, Color.SandyBrown);
            spriteBatch.Draw(title.texture2D, new Rectangle((int)titlePos.X, (int)titlePos.Y, title.sprite_width, title.sprite_height), titleSource, Color.White);
            spriteBatch.Draw(coin.texture2D, new Rectangle(590, 100, coin.sprite_width, coin.sprite_height), coinSource, Color.Gold);
            spriteBatch.Draw(coin.texture2D, new Rectangle(595, 200, coin.sprite_width, coin.sprite_height), coinSource, Color.Silver);
            spriteBatch.Draw(coin.texture2D, new Rectangle(590, 300, coin.sprite_width, coin.sprite_height), coinSource, Color.SandyBrown);
            spriteBatch.End();

            if (state == State.DISPLAY)
            {
                // A skip of 10 shows every row as stored.
                entries.Draw(spriteBatch, solsticeFont, 10, game.SpriteDict);
                if (score > 0)
                {
                    string yourScore = "Your score: " + score;
                    Vector2 scorePos = game.CenterPosition(solsticeFont.TextWidth(yourScore), 0);
                    scorePos.Y = AlembicGame.SCREEN_HEIGHT - 60;
                    solsticeFont.DrawString(spriteBatch, yourScore, scorePos, Color.White);
                }
            }
            else if (state == State.ENTERING)
            {
                entries.Draw(spriteBatch, solsticeFont, position, game.SpriteDict);
            }
        }

        public override void Update(GameTime gameTime)
        {
            if (state == State.DISPLAY)
            {
                // elapsed grows only in the display state; once it passes 5000 ms, control moves
                // to the start screen.
                if (elapsed > new System.TimeSpan(0, 0, 0, 0, DISPLAY_DELAY_MS))
                {
                    game.TransferToStart(this);
                }
                elapsed += gameTime.ElapsedGameTime;
            }
            else
            {
                // While entering, input goes to the list, which fills the placeholder row at
                // position.
                entries.Update(gameTime, controllingControlDevice, this, position);
            }
        }

        private void loadHighScoresFromFile()
        {
            entries = null;
            // A missing file, or any exception while reading it, leaves entries null and falls
            // through to the blank table.
            if (File.Exists(HIGHSCORE_FILENAME))
            {
                try
                {
                    using (Stream stream = File.Open(HIGHSCORE_FILENAME, FileMode.Open))
                    using (BinaryReader reader = new BinaryReader(stream))
                    {
                        entries = HighScoreList.ReadFrom(reader);
                    }
                }
                catch (System.Exception)
                {
                    entries = null;
                }
            }
            // The fallback table of ten blank rows is written to disk straight away.
            if (entries == null)
            {
                entries = new HighScoreList();
                for (int i = 0; i < 10; i++)
                {
                    entries.Add(new HighScoreEntry());
                }
                SaveHighScoresToFile();
            }
            // Sorting puts the highest score first, which WhatPosition and InsertDummy rely on.
            entries.Sort();
        }

        private void SaveHighScoresToFile()
        {
            // FileMode.Create replaces any existing file with the new list.
            using (Stream stream = File.Open(HIGHSCORE_FILENAME, FileMode.Create))
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                entries.WriteTo(writer);
            }
        }
    }
}
