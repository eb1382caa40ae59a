/*
 * A popup announcing a newly unlocked potion, either the miracle or the bomb one, showing three
 * centered lines of text and one recipe row that gives the two colors combining into it. Update
 * advances the first line's color through MiraclePotion.COLOR_ARR on a timer, and Draw reads that
 * color, while the other two lines stay white.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace AlembicTest {
    class AwardPopup : PopupPanel {
        private bool isMiracle;

        private Recipe recipe;

        private TimeSpan colorTime = TimeSpan.Zero;

        private int colorIndex;

        private Color textColor = Color.White;

        private AlembicGame gameRef;

        public AwardPopup(AlembicGame gameRef, bool isMiracle)
            : base(4, 1, gameRef) {
            this.isMiracle = isMiracle;
            this.gameRef = gameRef;
            if (isMiracle) {
                // The recipe position is computed once, here, from the panel position; Vector2 is
                // a struct, so the recipe will not follow later changes to position.
                recipe = new Recipe(gameRef.SpriteDict["potions"], ItemCombiner.COLOR_ORANGE, ItemCombiner.COLOR_PURPLE,
                    ItemCombiner.COLOR_MIRACLE, position + new Vector2(60, 65), false, gameRef.solsticeFont);
            } else {
                recipe = new Recipe(gameRef.SpriteDict["potions"], ItemCombiner.COLOR_ORANGE, ItemCombiner.COLOR_GREEN,
                    ItemCombiner.COLOR_BOMB, position + new Vector2(60, 65), false, gameRef.solsticeFont);
            }
        }



        public override void Draw(SpriteBatch spriteBatch) {
            base.Draw(spriteBatch);
            int line = 0;
            int LINE_HEIGHT = 20;
            int MARGIN = 10;
            String text1 = "Congratulations!";
            // Each line is centered across the panel width, and line++ is post-increment, so with
            // MARGIN 10 and LINE_HEIGHT 20 the three lines sit at y offsets 10, 30 and 50.
            gameRef.solsticeFont.DrawString(spriteBatch, text1, position +
                    new Vector2((panel.getWidth() - gameRef.solsticeFont.TextWidth(text1)) / 2, MARGIN + (line++) * LINE_HEIGHT),
                    textColor);
            String text2 = "You've unlocked";
            gameRef.solsticeFont.DrawString(spriteBatch, text2, position +
                new Vector2((panel.getWidth() - gameRef.solsticeFont.TextWidth(text2)) / 2, MARGIN + (line++) * LINE_HEIGHT),
                Color.White);
            String text3;
            if (isMiracle) {
                text3 = "the Miracle Potion!";
            } else {
                text3 = "the Bomb Potion!";
            }
            gameRef.solsticeFont.DrawString(spriteBatch, text3, position +
                new Vector2((panel.getWidth() - gameRef.solsticeFont.TextWidth(text3)) / 2, MARGIN + (line++) * LINE_HEIGHT),
                Color.White);

            recipe.Draw(spriteBatch);
        }

        public override void Update(GameTime gameTime) {
            // The color changes only once the accumulated time exceeds the period. Because
            // colorIndex starts at 0 and is incremented before use, the first change moves from
            // white to COLOR_ARR[1], and index 0 is reached only after the cycle wraps.
            if (colorTime > new TimeSpan(0, 0, 0, 0, MiraclePotion.COLOR_FLUX_PERIOD_MS)) {
                colorIndex = (colorIndex + 1) % MiraclePotion.COLOR_ARR.Length;
                textColor = MiraclePotion.COLOR_ARR[colorIndex];
                // Resetting to zero discards any overshoot, so each step lasts slightly longer
                // than the period.
                colorTime = TimeSpan.Zero;
            }
            // Time is added after the check, so this frame's elapsed time counts toward the next
            // call.
            colorTime += gameTime.ElapsedGameTime;
        }

    }
}
