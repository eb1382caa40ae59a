/*
 * Coin sprite that spins through its frames and, once sent to a collector, glides toward the
 * collection point and hands itself over on arrival.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace AlembicTest
{
    class RotatingCoin : AnimatedSprite
    {
        
        private static int FRAME_TIME = 5;
        private int delta_t = 1;
        private int currentTime = 0;
        public TwinkleAnimation twinkle;

        public RotatingCoin(MySpriteMap coinSprite, Vector2 pos, Color color, TwinkleAnimation twinkle) : base(coinSprite, pos, color)
        {
            this.twinkle = twinkle;
        }


        public override void Update(GameTime gameTime)
        {
            // This counts calls, not elapsed time: the counter must pass FRAME_TIME, so the frame
            // advances once every six calls.
            if (currentTime > FRAME_TIME)
            {
                this.frame = (frame + 1) % sprite.no_of_frames;
                currentTime = 0;
            }
            currentTime += delta_t;
        }

        public void Update( Vector2 collectionPoint, CoinCollector collector )
        {
            // Each call closes a SPEED fraction of the remaining gap. Within 3 pixels the coin is
            // given to the collector and marked trashed.
            this.position += (collectionPoint - this.position) * SPEED;
            if ((this.position - collectionPoint).Length() < 3f)
            {
                collector.AddToCoinCollector(this);
                this.trashed = true;
            }
        }
    }
}
