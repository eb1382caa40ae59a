/*
 * Shows a timed cutscene: a black screen with an optional image centered near the top, centered
 * lines of colored text and, after a short delay, a prompt to skip. Update ends the scene through
 * the game's story-advance calls, either when its time runs out or when the select button is
 * pressed. Draw renders the image and then the text, and adds the skip prompt only while it is not
 * hidden.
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
    class CutSceneComponent : MyDrawableGameComponent
    {
        /// <summary>
        /// Receives the story-advance calls and supplies the screen-centering helper.
        /// </summary>
        AlembicGame gameRef;
        SpriteBatch spriteBatch;
        MySpriteFont solsticeFont;
        IControlDevice controllingControlDevice;
        string[] text;
        /// <summary>
        /// Pixel width of each line of the split text, in the same order as text, measured once so
        /// each frame can center a line without measuring it again.
        /// </summary>
        List<int> textLengths = new List<int>();
        TimeSpan lifetime = TimeSpan.Zero;
        /// <summary>
        /// Total duration of the scene in milliseconds; Update compares lifetime against it.
        /// </summary>
        int cutSceneTime;
        Color textColor;
        MySpriteMap image;
        public bool firstAmongSeveral;
        /// <summary>
        /// Starts equal to firstAmongSeveral, so the prompt is shown from the first frame unless
        /// the scene opens a group; Update clears it after SKIP_BUTTON_TIME.
        /// </summary>
        bool hideSkip;
        public string songstring;
        bool isStoryScene;

        static int IMAGE_MARGIN_TOP = 100;
        static int TEXT_MARGIN_TOP = 250;
        static int TEXT_HEIGHT = 14;
        static int SKIP_BUTTON_XPOS = 520;
        static int SKIP_BUTTON_YPOS = 450;
        static int SKIP_BUTTON_TIME = 2000;

        public CutSceneComponent(AlembicGame alembicGame, SpriteBatch spriteBatch, MySpriteFont solsticeFont, IControlDevice controllingControlDevice, MySpriteMap image, string text, Color textColor, int cutSceneTime, bool firstAmongSeveral, string songstring, bool isStoryScene):base(alembicGame)
        {
            gameRef = alembicGame;
            this.spriteBatch = spriteBatch;
            this.solsticeFont = solsticeFont;
            this.controllingControlDevice = controllingControlDevice;
            // Each '\n' starts a new line of output, drawn TEXT_HEIGHT pixels below the one
            // before.
            this.text = text.Split('\n');
            foreach (string singleString in this.text)
            {
                textLengths.Add(solsticeFont.TextWidth(singleString));
            }
            this.textColor = textColor;
            this.image = image;
            this.cutSceneTime = cutSceneTime;
            this.firstAmongSeveral = firstAmongSeveral;
            this.hideSkip = firstAmongSeveral;
            this.songstring = songstring;
            this.isStoryScene = isStoryScene;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // Both thresholds are checked before this frame's elapsed time is added, so they see
            // the lifetime as of the previous frame, and both comparisons are strict.
            if (lifetime > new System.TimeSpan(0, 0, 0, 0, SKIP_BUTTON_TIME))
            {
                hideSkip = false;
            }

            if (lifetime > new System.TimeSpan(0, 0, 0, 0, cutSceneTime))
            {
                gameRef.GracefulStoryAdvance();
            }
            else if (controllingControlDevice.IsSelectButtonDown())
            {
                // In a story scene, select calls ForcefulStoryAdvance; any other scene advances
                // the same way a timeout does.
                if (isStoryScene)
                {
                    gameRef.ForcefulStoryAdvance();
                }
                else
                {
                    gameRef.GracefulStoryAdvance();
                }
            }
            lifetime += gameTime.ElapsedGameTime;
        }

        public override void Draw(GameTime gameTime)
        {
            gameRef.GraphicsDevice.Clear(Color.Black);

            if (image != null)
            {
                spriteBatch.Begin();
                // Only the x coordinate is used; y is fixed at IMAGE_MARGIN_TOP.
                Vector2 imageCoords = gameRef.CenterPosition(image.sprite_width, 0);
                spriteBatch.Draw(image.texture2D, new Rectangle((int)imageCoords.X, IMAGE_MARGIN_TOP, image.sprite_width, image.sprite_height), Color.White);
                spriteBatch.End();
            }

            DrawText();

            if (!hideSkip)
            {
                DrawSkipButton();
            }
        }

        private void DrawText()
        {
            int currpos = TEXT_MARGIN_TOP;
            // Lines go down from y = 250 in 14-pixel steps, so a three-line text is drawn at 250,
            // 264 and 278.
            for (int i=0; i<text.Length; ++i ) 
            {
                Vector2 textCoords = gameRef.CenterPosition(textLengths[i], 0);
                solsticeFont.DrawString(spriteBatch, text[i], new Vector2((int)textCoords.X, currpos), textColor);
                currpos += TEXT_HEIGHT;
            }
        }

        /// <summary>
        /// Lays the prompt out left to right from x = 520: "Press ", then the device's select glyph
        /// starting at the width of "Press ", then " to skip" starting after the glyph's width as
        /// well.
        /// </summary>
        private void DrawSkipButton()
        {
            solsticeFont.DrawString(spriteBatch, "Press ", new Vector2(SKIP_BUTTON_XPOS, SKIP_BUTTON_YPOS), Color.White);

            controllingControlDevice.DrawSelect(spriteBatch, new Vector2(SKIP_BUTTON_XPOS+solsticeFont.TextWidth("Press "), SKIP_BUTTON_YPOS));
            solsticeFont.DrawString(spriteBatch, " to skip", new Vector2(SKIP_BUTTON_XPOS + solsticeFont.TextWidth("Press ") + controllingControlDevice.SelectWidth(), SKIP_BUTTON_YPOS), Color.White);
        }
    }
}
