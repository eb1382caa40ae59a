namespace AlembicTest
{
    class PopupPanel
    {
        private int p;
        private int p_2;

        protected GreenPanel panel;
        protected Microsoft.Xna.Framework.Vector2 position;

        public PopupPanel(int p, int p_2, AlembicGame gameRef)
        {
            this.p = p;
            this.p_2 = p_2;

            panel = new GreenPanel(gameRef.SpriteDict["green"], new Microsoft.Xna.Framework.Vector2(0, 0), p, p_2);
            Microsoft.Xna.Framework.Vector2 position = gameRef.CenterPosition(panel.getWidth(), panel.getHeight());
            panel.position = position;
            this.position = position;
        }

        public virtual void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            
        }

        public virtual void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch)
        {
            panel.Draw(spriteBatch);
        }
    }
}
