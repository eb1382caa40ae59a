/*
 * Draws a vertical bar as a column of sprite frames: a top cap, then length minus two middle
 * segments, then a bottom cap, stacked downward from the position. Setting progress picks the cap
 * frames. Each middle segment picks its frame by its distance from the top, so the bar fills from
 * the bottom up. Draw opens and closes its own SpriteBatch pass, so it cannot be called between
 * another Begin and End.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AlembicTest
{
    class ProgressBar 
    {
        private MySpriteMap mySpriteMap;
        private Vector2 position;
        private float _progress;
        
        public float progress 
        {
            get { return _progress; }
            // A value of 0.997 or more counts as full and switches the top cap to frame 0; a value
            // of 0.003 or less counts as empty and switches the bottom cap to frame 2.
            set { 
                _progress = value;
                if (value < 0.997f)
                {
                    topFrame = 1;
                }
                else topFrame = 0;
                if (value > 0.003f)
                {
                    bottomFrame = 3;
                }
                else bottomFrame = 2;
            }
        }

        /// <summary>
        /// These defaults match what the setter picks for a progress of zero.
        /// </summary>
        private int topFrame = 1, bottomFrame = 2;
        private int length;

        public ProgressBar(MySpriteMap mySpriteMap, Vector2 position, int length)
        {
            this.mySpriteMap = mySpriteMap;            
            ColorTools.MapColor(this.mySpriteMap, Color.White, Color.Black);
            ColorTools.MapColor(this.mySpriteMap, Color.Red, Color.LightSteelBlue);
            this.position = position;
            this.length = length;
            AlembicGame.Log("progress ctor");
        }

        internal void Draw( SpriteBatch spriteBatch )
        {
            spriteBatch.Begin();
            spriteBatch.Draw(mySpriteMap.texture2D, new Rectangle((int)position.X, (int)position.Y, mySpriteMap.sprite_width, mySpriteMap.sprite_height), new Rectangle(0, topFrame * mySpriteMap.sprite_height, mySpriteMap.sprite_width, mySpriteMap.sprite_height), Color.White);
            // With a length of 2 no middle segments are drawn; with a length of 1 the bottom cap
            // lands on the same row as the top cap.
            for (int index = 1; index < this.length - 1; index ++)
            {
                spriteBatch.Draw(mySpriteMap.texture2D, new Rectangle((int)position.X, index * mySpriteMap.sprite_height + (int)position.Y, mySpriteMap.sprite_width, mySpriteMap.sprite_height), new Rectangle(0, GetMiddleFrameToUse(index) * mySpriteMap.sprite_height, mySpriteMap.sprite_width, mySpriteMap.sprite_height), Color.White);
            }
            spriteBatch.Draw(mySpriteMap.texture2D, new Rectangle((int)position.X, (this.length-1) * mySpriteMap.sprite_height + (int)position.Y, mySpriteMap.sprite_width, mySpriteMap.sprite_height), new Rectangle(0, bottomFrame * mySpriteMap.sprite_height, mySpriteMap.sprite_width, mySpriteMap.sprite_height), Color.White);
            spriteBatch.End();
        }

        private int GetMiddleFrameToUse(int i)
        {
            // With length 10 and progress 0.5, segments 1 to 4 give 0.9 to 0.6, which exceed 0.5,
            // so they use frame 5; segments 5 to 8 give 0.5 or less and use frame 4.
            return (1 - (float)i / (float)length > this.progress) ? 5 : 4;
        }

        /// <summary>
        /// Does nothing; the bar changes only through the progress setter.
        /// </summary>
        internal void Update( GameTime gameTime )
        {
        }
    }
}
