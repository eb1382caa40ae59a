/*
 * Shows a centered "Game Over" message and sends the game back to start when select is pressed or
 * after 4000 ms of game time, which Update tallies in lifeTime.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace AlembicTest {
    class GameOverComponent : MyDrawableGameComponent {
        private static int GAME_OVER_TIME_MS = 4000;

        private AlembicGame gameRef;

        private SpriteBatch spriteBatch;

        private MySpriteFont solsticeFont;

        private IControlDevice controllingControlDevice;

        private TimeSpan lifeTime = TimeSpan.Zero;

        public GameOverComponent(AlembicGame alembicGame, SpriteBatch spriteBatch,
            MySpriteFont solsticeFont, IControlDevice controllingControlDevice)
        : base(alembicGame) {
            this.gameRef = alembicGame;
            this.spriteBatch = spriteBatch;
            this.solsticeFont = solsticeFont;
            this.controllingControlDevice = controllingControlDevice;
        }

        public override void Update(GameTime gameTime) {
            if (controllingControlDevice.IsSelectButtonDown()) {
                gameRef.TransferToStart(this);
            }

            // The time check runs before this frame's elapsed time is added, so the transfer fires
            // on the update after lifeTime passes 4000 ms; with select also down, TransferToStart
            // is called twice that frame.
            if (lifeTime > new TimeSpan(0, 0, 0, 0, GAME_OVER_TIME_MS)) {
                gameRef.TransferToStart(this);
            }

            lifeTime += gameTime.ElapsedGameTime;
        }

        public override void Draw(GameTime gameTime) {
            String text = "Game Over";
            // The text width is measured first so the position can be centered on it; the second
            // argument is 0.
            Vector2 position = gameRef.CenterPosition(solsticeFont.TextWidth(text), 0);
            solsticeFont.DrawString(spriteBatch, text, position, Color.White);
        }
    }
}
