/*
 * Shows multi-line text on a scroll panel. The string is split on newlines at construction. After
 * the base panel is drawn, each line is drawn 14 pixels below the previous one, either at the
 * panel's left-justify offset or centred by its own measured width.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AlembicTest {
    class TextPanel : MyScrollPanel {

        private MySpriteFont font;
        private string[] text;
        private bool leftJustify;
        private static int LINE_SPACING = 14;

        public TextPanel(MySpriteFont font,
            Dictionary<string, MySpriteMap> spriteDict,
            Vector2 position,
            int p,
            string text,
            bool leftJustify) :
            base(spriteDict, position, 1) {
            this.font = font;
            // Splits only on '\n', so a '\r' from Windows line endings stays at the end of each
            // line's text.
            this.text = text.Split('\n');
            this.leftJustify = leftJustify;
        }

        public override void Draw(SpriteBatch spriteBatch) {
            base.Draw(spriteBatch);
            Vector2 offset = new Vector2(0,0);
            if (leftJustify) {
                foreach (string s in text) {
                    font.DrawString(spriteBatch, s,
                        this.position + this.LeftJustifyOffset() + offset,
                        TEXT_COLOR);
                    offset += new Vector2(0, LINE_SPACING);
                }
            } else {
                // Centred mode measures each line on its own, so lines of different lengths each
                // get their own x.
                foreach (string s in text) {
                    font.DrawString(spriteBatch, s,
                        this.position
                            + this.HorizontalCenterOffset(
                                    font.TextWidth(s)) + offset,
                        TEXT_COLOR);
                    offset += new Vector2(0, LINE_SPACING);
                }
            }
        }
    }
}
