/*
 * A scrolling panel that lists potion recipes. The three basic mixes are always shown, and the
 * miracle and bomb rows appear only when their flags are set. Each Draw builds new Recipe objects
 * at rows ROW_HEIGHT apart from the left-justified origin, then finishes with DrawCurtain.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AlembicTest {
    internal class RecipePanel : MyScrollPanel {
        private static int ROW_HEIGHT = 18;

        private MySpriteFont font;

        private Dictionary<String, MySpriteMap> spriteDict;

        private bool miracle;

        private bool bomb;

        public RecipePanel(Dictionary<String, MySpriteMap> spriteDict, MySpriteFont font, Vector2 position, bool miracle, bool bomb) :
            base(spriteDict, position, 2) {
            this.font = font;
            this.spriteDict = spriteDict;
            this.miracle = miracle;
            this.bomb = bomb;
        }

        public override void Draw(SpriteBatch spriteBatch) {
            base.Draw(spriteBatch);
            Vector2 baseVec = position + LeftJustifyOffset();
            // The recipes are rebuilt on every draw, so their positions always come from the
            // panel's current position.
            Recipe recipe1 = new Recipe(spriteDict["potions"], ItemCombiner.COLOR_RED, ItemCombiner.COLOR_YELLOW,
                ItemCombiner.COLOR_ORANGE, baseVec, false, font);
            recipe1.Draw(spriteBatch);
            Recipe recipe2 = new Recipe(spriteDict["potions"], ItemCombiner.COLOR_RED, ItemCombiner.COLOR_BLUE,
                ItemCombiner.COLOR_PURPLE, baseVec + new Vector2(0, ROW_HEIGHT), false, font);
            recipe2.Draw(spriteBatch);
            Recipe recipe3 = new Recipe(spriteDict["potions"], ItemCombiner.COLOR_YELLOW, ItemCombiner.COLOR_BLUE,
                ItemCombiner.COLOR_GREEN, baseVec + new Vector2(0, ROW_HEIGHT * 2), false, font);
            recipe3.Draw(spriteBatch);
            // The miracle row is row 3, at a y offset of 54.
            if (miracle) {
                Recipe recipe4 = new Recipe(spriteDict["potions"], ItemCombiner.COLOR_PURPLE, ItemCombiner.COLOR_ORANGE,
                    ItemCombiner.COLOR_MIRACLE, baseVec + new Vector2(0, ROW_HEIGHT * 3), false, font);
                recipe4.Draw(spriteBatch);
            }

            if (bomb) {
                // The bomb row is fixed at row 4, a y offset of 72, so when miracle is false the
                // slot at 54 is left empty.
                Recipe recipe5 = new Recipe(spriteDict["potions"], ItemCombiner.COLOR_ORANGE, ItemCombiner.COLOR_GREEN,
                    ItemCombiner.COLOR_BOMB, baseVec + new Vector2(0, ROW_HEIGHT * 4), false, font);
                recipe5.Draw(spriteBatch);
            }
            // DrawCurtain is called last, after every recipe row has been drawn.
            DrawCurtain(spriteBatch);

        }
    }
}
