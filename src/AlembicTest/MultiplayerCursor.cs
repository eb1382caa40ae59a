/*
 * Runs one player's coin-collecting cursor, which turns collected cash into queued stones. Setting
 * position also moves the base collector's collection point, so incoming coins head for wherever
 * the cursor currently is. Each Update lets the base collector run first, then converts whole
 * multiples of the stone cost into queuedstones. Draw tints the cursor by player and prints the
 * queued count right-aligned against the cursor's right edge.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace AlembicTest
{
    class MultiplayerCursor : CoinCollector
    {
        PlayerIndex index;
        MySpriteMap cursorSprite;
        private Vector2 _position;
        int stonecost;
        public int queuedstones;
        MySpriteFont font;

        /// <summary>
        /// Hides the base member with new, so code holding this object as a CoinCollector reads the
        /// base position, which this setter does not change.
        /// </summary>
        public new Vector2 position
        {
            get { return _position; }
            set { this._position = value; this.collectionPoint = _position; }
        }

        public MultiplayerCursor(MySpriteMap coins, MySpriteMap cursorSprite, Dictionary<String, SoundEffect> soundDict, MySpriteFont font, PlayerIndex pl, int stonecost) : base(coins, new Vector2(), soundDict)
        {
            index = pl;
            this.cursorSprite = cursorSprite;
            this.stonecost = stonecost;
            this.font = font;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // only one main cursor for now
            spriteBatch.Begin();
            spriteBatch.Draw(cursorSprite.texture2D, new Rectangle((int)position.X, (int)position.Y, cursorSprite.sprite_width, cursorSprite.sprite_height), ColorTools.GetColorForPlayer(index));
            spriteBatch.End();
            // draw queued stones
            Vector2 stonedrawpos = position + new Vector2(cursorSprite.sprite_width, 0);
            font.DrawString(spriteBatch, "" + queuedstones, new Vector2((int)stonedrawpos.X - font.TextWidth("" + queuedstones), (int)stonedrawpos.Y), Color.White);
            base.Draw(spriteBatch);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // compute stone value, needs to be any time update is called because coins can come at any time
            queuedstones += (int)Math.Floor((float)cash/ (float)stonecost);
            // The floor above turns whole multiples of stonecost into stones, and this line keeps
            // only the leftover cash. For example, cash 25 with stonecost 10 adds 2 stones and
            // leaves 5. The modulo needs a nonzero stonecost.
            cash %= stonecost; // keep track of remainder
        }

        public int GetCursorOffsetForPlayer()
        {
            // Spaces cursors by player index times (sprite width minus 5), so they sit nearly side
            // by side. For example, index 2 with a 20-pixel sprite is shifted 30 pixels.
            return (int)index * (cursorSprite.sprite_width - 5);
        }

        public override void AddToCoinCollector(AnimatedSprite coin)
        {
            base.AddToCoinCollector(coin);
        }
    }
}
