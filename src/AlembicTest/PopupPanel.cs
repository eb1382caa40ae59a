/*
 * Holds a GreenPanel of a given size centered on screen, with Update and Draw that subclasses can
 * override; by default Update does nothing and Draw draws only the panel.
 */
namespace AlembicTest
{
    class PopupPanel
    {
        protected GreenPanel panel;
        protected Microsoft.Xna.Framework.Vector2 position;

        public PopupPanel(int width, int height, AlembicGame gameRef)
        {
            // The panel is first created at the origin, because its pixel size is only known once
            // it exists; it is centered afterwards.
            panel = new GreenPanel(gameRef.SpriteDict["green"], new Microsoft.Xna.Framework.Vector2(0, 0), width, height);
            // This local shadows the field, so the centered position is written to both the panel
            // and the field.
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
