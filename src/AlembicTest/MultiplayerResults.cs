/*
 * Shows the end-of-match results screen. The constructor recolours a banner and one walking shadax
 * sprite per stats entry and lays them out in a centred row. Draw repaints everything each frame:
 * panels, a "Done" prompt tinted for the controlling device, the statistic labels and, under each
 * shadax, that player's values. Draw pairs shadaxes and stats entries by list position. Update
 * only watches the controlling device's select button to return to the title screen.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace AlembicTest {
  class MultiplayerResults : MyDrawableGameComponent {
    private AlembicGame gameRef;
    private SpriteBatch spriteBatch;
    private MySpriteFont solsticeFont;
    private IControlDevice controllingControlDevice;
    private List<MultiplayerStats> stats;
    private static int JOIN_AREA_TOP_MARGIN = 100;
    private static int JOIN_AREA_SPACE = 150;
    private MySpriteMap banner;
    private List<WalkingShadax> walkingShadaxes = new List<WalkingShadax>();
    Dictionary<PlayerIndex, String> playerNames = new Dictionary<PlayerIndex, String>();
    Vector2 joinAreaPos;
    private static int STATS_MARGIN_LEFT = 10;
    private static int STATS_MARGIN_TOP = 210;
    private static int JOIN_AREA_X_OFF = 60;

    public MultiplayerResults(AlembicGame alembicGame, SpriteBatch spriteBatch, MySpriteFont solsticeFont,
        IControlDevice controllingControlDevice, List<MultiplayerStats> stats)
      : base(alembicGame) {
      gameRef = alembicGame;
      this.spriteBatch = spriteBatch;
      this.solsticeFont = solsticeFont;
      this.controllingControlDevice = controllingControlDevice;
      this.stats = stats;

      // Clone gives the banner its own texture copy, so the Blue-to-Brown recolouring leaves the
      // shared sprite in SpriteDict unchanged; the shadax loop below clones once per player for
      // the same reason.
      banner = gameRef.SpriteDict["multiplayer"].Clone();
      ColorTools.MapColor(banner, Color.Blue, Color.Brown);

      int totalJoinWidth = JOIN_AREA_SPACE * stats.Count;
      joinAreaPos = gameRef.CenterPosition(totalJoinWidth, 0);
      joinAreaPos.Y = JOIN_AREA_TOP_MARGIN;
      for (int i = 0; i < stats.Count; i++) {
        MySpriteMap copiedSprite = gameRef.SpriteDict["shadax"].Clone();
        ColorTools.MapColor(copiedSprite, Color.Blue, ColorTools.GetColorForPlayer(stats[i].playerindex));
        ColorTools.MapColor(copiedSprite, Color.Red, Color.Orange);

        // Each player gets a JOIN_AREA_SPACE-wide slot, and the sprite is centred on the slot's
        // midpoint shifted right by JOIN_AREA_X_OFF. With two players the midpoints are
        // joinAreaPos.X + 75 + 60 and joinAreaPos.X + 225 + 60, and half the sprite width is then
        // subtracted. The int casts keep positions on whole pixels.
        int offset = (int)(joinAreaPos.X + JOIN_AREA_SPACE * (i + .5)) + JOIN_AREA_X_OFF;
        Vector2 finalPos = new Vector2(offset - copiedSprite.sprite_width / 2, (int)joinAreaPos.Y);

        walkingShadaxes.Add(
          new WalkingShadax(copiedSprite, finalPos, Color.White, "SW"));
      }

      // All four PlayerIndex values get a label, so the dictionary lookup in Draw finds a name for
      // any stats entry's playerindex.
      playerNames.Add(PlayerIndex.One, "Player One");
      playerNames.Add(PlayerIndex.Two, "Player Two");
      playerNames.Add(PlayerIndex.Three, "Player Three");
      playerNames.Add(PlayerIndex.Four, "Player Four");
    }

    public override void Draw(GameTime gameTime) {
      this.gameRef.GraphicsDevice.Clear(Color.Black);

      int totalJoinWidth = JOIN_AREA_SPACE * stats.Count;
      Vector2 joinAreaPos = gameRef.CenterPosition(totalJoinWidth, 0);
      joinAreaPos.Y = JOIN_AREA_TOP_MARGIN;

      // The panel sits 30 pixels above the join row and is then re-centred on its own width,
      // shifted by JOIN_AREA_X_OFF like the shadaxes.
      GreenPanel chooseControlPanel = new GreenPanel(gameRef.SpriteDict["green"], joinAreaPos + new Vector2(0, -30), stats.Count * 4, 1);
      chooseControlPanel.position.X = gameRef.CenterPosition(chooseControlPanel.getWidth(), 0).X + JOIN_AREA_X_OFF;
      chooseControlPanel.Draw(spriteBatch);

      // Labels and every player column share the same rows: row r sits at y = 250 + 20·r, so the
      // ninth row, Bomb Eff., lands at 410.
      int drawRow = 0;
      int yoffset = STATS_MARGIN_TOP + 40;
      int lineSpace = 20;
      int xoffset = STATS_MARGIN_LEFT + 15;
      GreenPanel statsLabelsPanel = new GreenPanel(gameRef.SpriteDict["green"], new Vector2(STATS_MARGIN_LEFT, STATS_MARGIN_TOP), 20, 6);
      statsLabelsPanel.Draw(spriteBatch);
      solsticeFont.DrawString(spriteBatch, "Statistics", new Vector2(STATS_MARGIN_LEFT, STATS_MARGIN_TOP) + new Vector2(7, 7), Color.White);

      MySpriteMap cursorsprite = gameRef.SpriteDict["cursor"].Clone();
      // spriteBatch.Draw is only valid between Begin and End, so the cursor and the banner each
      // get their own pair. The cursor sits just right of and above the "Done" text at (600, 450)
      // and takes the controlling player's colour.
      spriteBatch.Begin();
      spriteBatch.Draw(cursorsprite.texture2D,
        new Rectangle(600 + cursorsprite.sprite_width, 450 - cursorsprite.sprite_height, cursorsprite.sprite_width, cursorsprite.sprite_height),
        ColorTools.GetColorForPlayer(AlembicGame.playerIndexes[controllingControlDevice.playerIndex]));
      spriteBatch.End();
      solsticeFont.DrawString(spriteBatch, "Done", new Vector2(600, 450), Color.White);

      spriteBatch.Begin();
      spriteBatch.Draw(banner.texture2D, gameRef.CenterPosition(banner.sprite_width, 440), Color.White);
      spriteBatch.End();

      solsticeFont.DrawString(spriteBatch, "Game Results",
        gameRef.CenterPosition(solsticeFont.TextWidth("Game Results"), 380),
        Color.White);

      // statistic labels on the left
      solsticeFont.DrawString(spriteBatch, "Total Score", new Vector2(xoffset, yoffset + drawRow++ * lineSpace), Color.White);
      solsticeFont.DrawString(spriteBatch, "Maximum Combo", new Vector2(xoffset, yoffset + drawRow++ * lineSpace), Color.White);
      solsticeFont.DrawString(spriteBatch, "Biggest Sell", new Vector2(xoffset, yoffset + drawRow++ * lineSpace), Color.White);
      solsticeFont.DrawString(spriteBatch, "Stones Bought", new Vector2(xoffset, yoffset + drawRow++ * lineSpace), Color.White);
      solsticeFont.DrawString(spriteBatch, "Stones Received", new Vector2(xoffset, yoffset + drawRow++ * lineSpace), Color.White);
      solsticeFont.DrawString(spriteBatch, "Miracle Potions", new Vector2(xoffset, yoffset + drawRow++ * lineSpace), Color.White);
      solsticeFont.DrawString(spriteBatch, "Bombs Sold", new Vector2(xoffset, yoffset + drawRow++ * lineSpace), Color.White);
      solsticeFont.DrawString(spriteBatch, "Effectiveness", new Vector2(xoffset, yoffset + drawRow++ * lineSpace), Color.White);
      solsticeFont.DrawString(spriteBatch, "Bomb Eff.", new Vector2(xoffset, yoffset + drawRow++ * lineSpace), Color.White);

      // Shadaxes for the players and the stats
      for (int i = 0; i < walkingShadaxes.Count; i++) {
        drawRow = 0;
        // localyOffset is added to the X coordinate, so each value column starts 60 pixels right
        // of its shadax.
        int localyOffset = 60;

        AnimatedSprite walkingShadax = walkingShadaxes[i];
        string playerName = playerNames[stats[i].playerindex];
        solsticeFont.DrawString(spriteBatch, playerName, new Vector2(
          walkingShadax.position.X - (solsticeFont.TextWidth(playerName) / 2) + 8,
          walkingShadax.position.Y - 16), Color.White);
        walkingShadax.Draw(spriteBatch);
        // Non-winners draw an empty string at the spot that "Winner!" would occupy, 30 pixels
        // below the shadax.
        solsticeFont.DrawString(spriteBatch, (stats[i].win) ? "Winner!" : "", new Vector2(
          walkingShadax.position.X - (solsticeFont.TextWidth("Winner!") / 2) + 8,
          walkingShadax.position.Y) + new Vector2(0, 30), Color.White);

        // Each value is drawn at the current row's y before drawRow advances, so these calls must
        // keep the same order as the labels for values to line up.
        solsticeFont.DrawString(spriteBatch, stats[i].totalScore + "",
          new Vector2(walkingShadax.position.X, 0) + new Vector2(localyOffset, yoffset + drawRow++ * lineSpace), Color.White);
        solsticeFont.DrawString(spriteBatch, stats[i].maxCombo + "",
          new Vector2(walkingShadax.position.X, 0) + new Vector2(localyOffset, yoffset + drawRow++ * lineSpace), Color.White);
        solsticeFont.DrawString(spriteBatch, stats[i].biggestSell + "",
          new Vector2(walkingShadax.position.X, 0) + new Vector2(localyOffset, yoffset + drawRow++ * lineSpace), Color.White);
        solsticeFont.DrawString(spriteBatch, stats[i].stonesbought + "",
          new Vector2(walkingShadax.position.X, 0) + new Vector2(localyOffset, yoffset + drawRow++ * lineSpace), Color.White);
        solsticeFont.DrawString(spriteBatch, stats[i].stonesreceived + "",
          new Vector2(walkingShadax.position.X, 0) + new Vector2(localyOffset, yoffset + drawRow++ * lineSpace), Color.White);
        solsticeFont.DrawString(spriteBatch, stats[i].miraclesCreated + "",
          new Vector2(walkingShadax.position.X, 0) + new Vector2(localyOffset, yoffset + drawRow++ * lineSpace), Color.White);
        solsticeFont.DrawString(spriteBatch, stats[i].bombsSold + "",
          new Vector2(walkingShadax.position.X, 0) + new Vector2(localyOffset, yoffset + drawRow++ * lineSpace), Color.White);

        // effectiveness
        double effectiveness;
        // When both counts are zero the value is 100%, which avoids dividing by zero. Otherwise,
        // e.g. 3 mixedNoSludge and 1 shatteredByMoving give 3 / 4 × 100 = 75.0%. The double cast
        // keeps the integer division from truncating to 0.
        if (stats[i].mixedNoSludge + stats[i].shatteredByMoving == 0) {
          effectiveness = 100.0;
        } else {
          effectiveness = ((double)stats[i].mixedNoSludge / (stats[i].mixedNoSludge + stats[i].shatteredByMoving)) * 100.0;
        }
        solsticeFont.DrawString(spriteBatch, String.Format("{0:F1}%", effectiveness),
          new Vector2(walkingShadax.position.X, 0) + new Vector2(localyOffset, yoffset + drawRow++ * lineSpace), Color.White);

        // bomb effectiveness
        double bombEffectiveness;
        // With zero itemsShatteredByBomb the value is 100%. Otherwise, e.g. 2 stonesShattered plus
        // 1 sludgeShatterdByBomb over 4 items gives 75.0%.
        if (stats[i].itemsShatteredByBomb == 0) {
          bombEffectiveness = 100.0;
        } else {
          bombEffectiveness = (double)(stats[i].stonesShattered + stats[i].sludgeShatterdByBomb) / stats[i].itemsShatteredByBomb * 100.0;
        }
        solsticeFont.DrawString(spriteBatch, String.Format("{0:F1}%", bombEffectiveness),
          new Vector2(walkingShadax.position.X, 0) + new Vector2(localyOffset, yoffset + drawRow++ * lineSpace), Color.White);
      }

    }

    public override void Update(GameTime gameTime) {
      // The button is checked on every Update, so on the first frame select reads down the join
      // sound plays and TransferToTitle hands control back to the title screen.
      if (controllingControlDevice.IsSelectButtonDown()) {
        gameRef.SoundDict["join"].Play(AlembicGame.SE_SOUND_LEVEL, 0, 0);
        gameRef.TransferToTitle(this);
      }
    }
  }
}
