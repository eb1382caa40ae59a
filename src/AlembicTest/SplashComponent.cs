/*
 * Splash screen that draws the splash image centred and raised 30 pixels, with "presents" beneath
 * it. It moves to the title once more than 3000 ms have passed or select is pressed.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AlembicTest
{
    class SplashComponent : MyDrawableGameComponent
    {
        private static int TIME_LIMIT_MS = 3000;

        private AlembicGame gameRef;
        private SpriteBatch spriteBatch;
        private IControlDevice controllingControlDevice;
        private TimeSpan lifeTime = TimeSpan.Zero;

        public SplashComponent(AlembicGame alembicGame, SpriteBatch spriteBatch, IControlDevice controllingControlDevice)
            : base(alembicGame)
        {
            this.gameRef = alembicGame;
            this.spriteBatch = spriteBatch;
            this.controllingControlDevice = controllingControlDevice;
        }

        public override void Draw(GameTime gameTime)
        {
            MySpriteMap splashSprite = gameRef.SpriteDict["splash"];
            Vector2 splashPos = gameRef.CenterPosition(splashSprite.sprite_width, splashSprite.sprite_height);
            spriteBatch.Begin();
            spriteBatch.Draw(splashSprite.texture2D, new Rectangle((int)splashPos.X,(int)splashPos.Y-30, splashSprite.sprite_width, splashSprite.sprite_height), Color.White);
            spriteBatch.End();

            Vector2 textPos = gameRef.CenterPosition(gameRef.solsticeFont.TextWidth("presents"), 0);
            // The text is centred horizontally and moved down half the image height from the
            // centred point.
            gameRef.solsticeFont.DrawString(spriteBatch, "presents", textPos+new Vector2(0, splashSprite.sprite_height/2), Color.White);
        }

        public override void Update(GameTime gameTime)
        {
            // Elapsed time is added after the check, so the switch happens on the first update
            // after lifeTime has passed 3000 ms; select switches at once.
            if (lifeTime > new TimeSpan(0, 0, 0, 0, TIME_LIMIT_MS) || controllingControlDevice.IsSelectButtonDown())
            {
                gameRef.TransferToTitle(this);
            }

            lifeTime += gameTime.ElapsedGameTime;
        }
    }
}
