/*
 * Draws a vertical scroll from a top piece, a repeated middle piece and a bottom piece. When
 * animated is set, it runs a timed cycle: one side is shown, a curtain scrolls up and back down,
 * and then the other side is shown. Update must be called every frame, because it both advances
 * the time spent in the current state and moves the curtain. nextSide records which side follows
 * the scroll-down. Subclasses read the protected state and call the base Draw before drawing their
 * own content. DrawCurtain is separate and draws only while the curtain is moving.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace AlembicTest
{
    // I am a scroll panel with some text in it, sigh
    class MyScrollPanel
    {
        // The colors for text
        protected static Color TEXT_COLOR = Color.Yellow;


        // Stuff for curtains
        private static int SCROLL_TIME_MS = 700;
        private static int FRONT_TIME_MS = 10000;
        private static int BACK_TIME_MS = 10000;

        /// <summary>
        /// Total pixel height of the top, the middle segments and the bottom; for example, 3
        /// segments of 32-pixel sprites give 5 × 32 = 160.
        /// </summary>
        public int height
        {
            get { return (2+segments)*scrollSprite.sprite_height; }
        }

        private MySpriteMap scrollSprite;
        private MySpriteMap curtainSprite;
        public Vector2 position;
        private int segments;
        public bool animated;
        /// <summary>
        /// The constructor overwrites this with SCROLLING_DOWN.
        /// </summary>
        protected State state = State.SHOWING_BACK;
        /// <summary>
        /// Left at its default, the first enum member SHOWING_FRONT, so the opening scroll-down
        /// leads to the front side.
        /// </summary>
        private State nextSide;
        private int curtainypos;
        private int curtainMinypos;
        private int curtainMaxypos;
        /// <summary>
        /// Time spent in the current state; it is reset to zero on each state change.
        /// </summary>
        private TimeSpan timeSpan = TimeSpan.Zero;
        private MySpriteMap greenSprite;

        public enum State
        {
            SHOWING_FRONT,
            SHOWING_BACK,
            SCROLLING_UP,
            SCROLLING_DOWN
        }

        public MyScrollPanel(Dictionary<string, MySpriteMap> spriteDict, Vector2 position, int segments)
        {
            this.scrollSprite = spriteDict["scroll"];
            this.position = position;
            this.segments = segments;
            this.curtainSprite = spriteDict["curtain"];
            this.greenSprite = spriteDict["green"];
            // The curtain's travel limits sit one curtain height inside the top and the bottom.
            // They are fixed here, so moving position later does not move them.
            this.curtainMinypos = (int)position.Y + curtainSprite.sprite_height;
            this.curtainMaxypos = (int)position.Y + height - curtainSprite.sprite_height;
            curtainypos = curtainMinypos;
            state = State.SCROLLING_DOWN;
        }

        public virtual void Draw(SpriteBatch spriteBatch) {
            DrawBase(spriteBatch);
        }

        public void DrawBase(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            // Source rows of the scroll sheet: row 0 is the top, row 1 is the middle and row 2 is
            // the bottom.
            spriteBatch.Draw(
                scrollSprite.texture2D,
                new Rectangle((int)position.X, (int)position.Y, scrollSprite.sprite_width, scrollSprite.sprite_height),
                new Rectangle(0, 0, scrollSprite.sprite_width, scrollSprite.sprite_height),
                Color.White);
            // Middle piece i is drawn i sprite heights below the top, from 1 up to segments, and
            // the bottom piece follows at segments + 1.
            for (int i = 1; i <= segments; i++)
            {
                spriteBatch.Draw(
                    scrollSprite.texture2D,
                    new Rectangle((int)position.X, scrollSprite.sprite_height*i + (int)position.Y, scrollSprite.sprite_width, scrollSprite.sprite_height),
                    new Rectangle(0, scrollSprite.sprite_height, scrollSprite.sprite_width, scrollSprite.sprite_height),
                    Color.White);
            }
            spriteBatch.Draw(
                scrollSprite.texture2D,
                new Rectangle((int)position.X, scrollSprite.sprite_height * (segments + 1) + (int)position.Y, scrollSprite.sprite_width, scrollSprite.sprite_height),
                new Rectangle(0, 2*scrollSprite.sprite_height, scrollSprite.sprite_width, scrollSprite.sprite_height),
                Color.White);
            spriteBatch.End();
        }

        public void DrawCurtain(SpriteBatch spriteBatch)
        {
            if (animated && (state == State.SCROLLING_DOWN || state == State.SCROLLING_UP))
            {
                spriteBatch.Begin();
                // A green fill reaches from half a curtain below the curtain's top down to just
                // past the lowest curtain position; it uses row 7 of the green sheet.
                spriteBatch.Draw(
                    greenSprite.texture2D,
                    new Rectangle((int)position.X, curtainypos + (int)(0.5 * curtainSprite.sprite_height), curtainSprite.sprite_width, curtainMaxypos - curtainypos + curtainSprite.sprite_height/2 + 1),
                    new Rectangle(0, 7*greenSprite.sprite_height, greenSprite.sprite_width, greenSprite.sprite_height),
                    Color.White);
                spriteBatch.Draw(
                    curtainSprite.texture2D,
                    new Rectangle((int)position.X+1, curtainypos, curtainSprite.sprite_width, curtainSprite.sprite_height),
                    Color.White);
                spriteBatch.End();
            }
        }

        public void Update(GameTime gameTime)
        {

            if (animated)
            {
                if (state == State.SHOWING_FRONT)
                {
                    // The check is strictly greater, so the switch happens on the first update
                    // after more than 10 seconds have built up.
                    if (timeSpan > new TimeSpan(0, 0, 0, 0, FRONT_TIME_MS))
                    {
                        state = State.SCROLLING_UP;
                        nextSide = State.SHOWING_BACK;
                        timeSpan = TimeSpan.Zero;
                    }
                }
                else if (state == State.SHOWING_BACK)
                {
                    if (timeSpan > new TimeSpan(0, 0, 0, 0, BACK_TIME_MS))
                    {
                        state = State.SCROLLING_UP;
                        nextSide = State.SHOWING_FRONT;
                        timeSpan = TimeSpan.Zero;
                    }
                }
                else if (state == State.SCROLLING_UP)
                {
                    if (timeSpan > new TimeSpan(0, 0, 0, 0, SCROLL_TIME_MS))
                    {
                        state = State.SCROLLING_DOWN;
                        timeSpan = TimeSpan.Zero;
                    }
                    else
                    {
                        // Linear move from the max to the min position; with min 100, max 300 and
                        // 350 ms elapsed, the position is 300 - 0.5 × 200 = 200.
                        curtainypos = (int)( (curtainMaxypos) - timeSpan.TotalMilliseconds / SCROLL_TIME_MS * (curtainMaxypos - curtainMinypos));
                    }
                }
                else if (state == State.SCROLLING_DOWN)
                {
                    if (timeSpan > new TimeSpan(0, 0, 0, 0, SCROLL_TIME_MS))
                    {
                        state = nextSide;
                        timeSpan = TimeSpan.Zero;
                    }
                    else
                    {
                        // The mirror of the scroll-up move, going from min to max over the same
                        // 700 ms.
                        curtainypos = (int)(curtainMinypos + timeSpan.TotalMilliseconds / SCROLL_TIME_MS * (curtainMaxypos - curtainMinypos));
                    }
                }
                // Time is added after the checks, so a state that has just been entered sees zero
                // on its first update.
                timeSpan += gameTime.ElapsedGameTime;
            }
        }

        /// <summary>
        /// Text origin: 8 pixels in from the left and 8 pixels above the bottom of the top piece.
        /// </summary>
        protected Vector2 LeftJustifyOffset()
        {
            return new Vector2(8, scrollSprite.sprite_height - 8);
        }

        protected Vector2 HorizontalCenterOffset(int objectWidth)
        {
            // Uses integer division, so a 100-pixel sprite with a 30-pixel object gives an x
            // offset of 35.
            return new Vector2((scrollSprite.sprite_width-objectWidth)/2, scrollSprite.sprite_height - 8);
        }
    }
}
