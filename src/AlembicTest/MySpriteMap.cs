/*
 * Holds a texture with its sprite frame size and frame count, and can duplicate itself into an
 * independent texture.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AlembicTest {
  public class MySpriteMap {
    public Texture2D texture2D;
    public int sprite_width;
    public int sprite_height;
    public int no_of_frames;

    public MySpriteMap(Texture2D texture2D, int spriteWidth, int spriteHeight, int noOfFrames) {
      this.texture2D = texture2D;
      this.sprite_width = spriteWidth;
      this.sprite_height = spriteHeight;
      this.no_of_frames = noOfFrames;
    }

    /// <summary>
    /// Copies every pixel through a Color array into a new texture of equal size on the same
    /// device, so recolouring the copy leaves the source unchanged.
    /// </summary>
    internal MySpriteMap Clone() {
      Texture2D textureClone = new Texture2D(texture2D.GraphicsDevice, texture2D.Width, texture2D.Height);
      Color[] data = new Color[textureClone.Width * textureClone.Height];
      texture2D.GetData(data);
      textureClone.SetData(data);
      return new MySpriteMap(textureClone, sprite_width, sprite_height, no_of_frames);
    }
  }
}
