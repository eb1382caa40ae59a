/*
 * Recolours sprite sheets pixel by pixel and maps each of the four player slots to a fixed tint
 * colour, which Inventory uses to give each player's sprites their own colours.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AlembicTest
{
    class ColorTools
    {
        public static void MapColor(MySpriteMap sprite, Color fromColor, Color toColor)
        {
            // The buffer holds width × height × frame-count pixels, read from and written back to
            // the same texture.
            Color[] data = new Color[sprite.sprite_width * sprite.sprite_height * sprite.no_of_frames];
            sprite.texture2D.GetData<Color>(data);
            for (int i = 0; i < data.Length; i++)
            {
                // Matching is exact on all four channels, so pixels that are only close to
                // fromColor are left unchanged.
                if (data[i] == fromColor)
                {
                    data[i] = toColor;
                }
            }

            sprite.texture2D.SetData<Color>(data);

        }

        internal static Color GetColorForPlayer(PlayerIndex playerIndex)
        {
            switch (playerIndex)
            {
                case PlayerIndex.One:
                    return Color.Blue;
                case PlayerIndex.Two:
                    return Color.OrangeRed;
                case PlayerIndex.Three:
                    return Color.YellowGreen;
                case PlayerIndex.Four:
                    return Color.Yellow;
                default:
                    // Any value outside One to Four throws.
                    throw new ArgumentOutOfRangeException("playerIndex");
            }

        }
    }
}
