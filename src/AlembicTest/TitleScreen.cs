/*
 * Runs the title menu: five text options in a fixed column, a walking character as a cursor beside
 * the highlighted one, and a logo and credit line. Update polls one control device for up, down
 * and select until a choice is made, then counts down a fixed delay before running that option's
 * delegate, which switches screens or exits. The selected index links input, cursor placement and
 * the action that finally runs.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace AlembicTest {
  class TitleScreen : MyDrawableGameComponent {
    private AlembicGame gameRef;
    private SpriteBatch spriteBatch;
    private MySpriteFont font;
    private IControlDevice controlDevice;
    private MySpriteMap sprite;
    private WalkingShadax shadax;
    private static string STORY_MODE_STRING = "Story Mode";
    private static string MULTIPLAYER_STRING = "Multiplayer Mode";
    private static string TIME_MODE_STRING = "Time Attack Mode";
    private static string CREDITS_STRING = "View Credits";
    private static int LEFT_JUSTIFY_POS = 280;
    private static int MENU_Y_OFFSET = 250;
    private static int MENU_ITEM_SPACING = 20;
    List<TitleOption> options = new List<TitleOption>();
    int selectedIndex;
    /// <summary>
    /// Game time of the last cursor step; starting at zero allows the first move once total time
    /// passes the device delay.
    /// </summary>
    TimeSpan lastControlUpdate = TimeSpan.Zero;

    private static int TIME_AFTER_SELECT_MS = 1500;
    private bool playerHasChosen;
    /// <summary>
    /// Only decremented after a choice, so the chosen action runs about 1.5 s after select is
    /// pressed.
    /// </summary>
    private TimeSpan timeUntilScreenSwitch = new TimeSpan(0, 0, 0, 0, TIME_AFTER_SELECT_MS);
    private MySpriteMap items;

    public TitleScreen(AlembicGame alembicGame, SpriteBatch spriteBatch, MySpriteFont solsticeFont, IControlDevice controllingControlDevice)
      : base(alembicGame) {
      gameRef = alembicGame;
      this.spriteBatch = spriteBatch;
      this.font = solsticeFont;
      this.controlDevice = controllingControlDevice;
      sprite = alembicGame.SpriteDict["title"];
      items = gameRef.SpriteDict["items"].Clone();
      ColorTools.MapColor(items, Color.Red, Color.Silver);
      ColorTools.MapColor(items, Color.Blue, Color.Gray);

      // Each y comes from options.Count at the moment of adding, so with spacing 20 and offset 250
      // the five entries sit at y 250, 270, 290, 310 and 330.
      options.Add(new TitleOption(
        new Vector2(LEFT_JUSTIFY_POS, (MENU_ITEM_SPACING * options.Count + MENU_Y_OFFSET)),
        STORY_MODE_STRING, solsticeFont,
        delegate { gameRef.TransferToStoryMode(); }));
      options.Add(new TitleOption(
        new Vector2(LEFT_JUSTIFY_POS, (MENU_ITEM_SPACING * options.Count + MENU_Y_OFFSET)),
        MULTIPLAYER_STRING, solsticeFont,
        delegate { gameRef.TransferToMultiplayerSetup(); }));
      options.Add(new TitleOption(
        new Vector2(LEFT_JUSTIFY_POS, (MENU_ITEM_SPACING * options.Count + MENU_Y_OFFSET)),
        TIME_MODE_STRING, solsticeFont,
        delegate { gameRef.TransferToTimeAttack(); }));
      options.Add(new TitleOption(new Vector2(LEFT_JUSTIFY_POS, (MENU_ITEM_SPACING * options.Count + MENU_Y_OFFSET)),
        CREDITS_STRING, solsticeFont,
        delegate { gameRef.TransferToCredits(this); }));
      options.Add(new TitleOption(new Vector2(LEFT_JUSTIFY_POS, (MENU_ITEM_SPACING * options.Count + MENU_Y_OFFSET)),
        "Quit", solsticeFont, delegate { gameRef.Exit(); }));
      selectedIndex = 0;

      // The cursor character is a recoloured clone: blue becomes player one's colour and red
      // becomes orange.
      MySpriteMap copiedSprite = alembicGame.SpriteDict["shadax"].Clone();
      ColorTools.MapColor(copiedSprite, Color.Blue, ColorTools.GetColorForPlayer(PlayerIndex.One));
      ColorTools.MapColor(copiedSprite, Color.Red, Color.Orange);
      shadax = new WalkingShadax(copiedSprite, CursorOffset(options[selectedIndex].position), Color.White, "SE");
    }

    public override void Draw(GameTime gameTime) {
      base.Draw(gameTime);

      gameRef.solsticeFont.DrawString(spriteBatch, AlembicGame.version, new Vector2(5, 5), Color.White);
      String copyright = "2012 Sample Studio";
      gameRef.solsticeFont.DrawString(spriteBatch, AlembicGame.version, new Vector2(5, 5), Color.White);
      // Centred horizontally from its measured width with zero height, then pushed 200 pixels
      // below the screen centre.
      gameRef.solsticeFont.DrawString(spriteBatch, copyright,
        gameRef.CenterPosition(gameRef.solsticeFont.TextWidth(copyright), 0) + new Vector2(0, 200), Color.White);

      spriteBatch.Begin();
      // The logo is centred on screen, then lifted 100 pixels.
      Vector2 pos = gameRef.CenterPosition(sprite.sprite_width, sprite.sprite_height);
      pos.Y -= 100;
      spriteBatch.Draw(sprite.texture2D,
        new Rectangle((int)pos.X, (int)pos.Y, sprite.sprite_width, sprite.sprite_height),
        Color.White);
      spriteBatch.End();
      shadax.Draw(spriteBatch);


      foreach (TitleOption opt in options) {
        opt.Draw(spriteBatch);
      }
    }

    public override void Update(GameTime gameTime) {
      if (!playerHasChosen) {
        HandleController(gameTime);
        // Repositioned after input handling so the cursor follows a new selection on the same
        // frame.
        shadax.position = CursorOffset(options[selectedIndex].position);
        shadax.Update(gameTime);
      } else {
        // After select, input is ignored and the countdown runs; at 60 updates a second about 90
        // pass before it drops below zero.
        timeUntilScreenSwitch -= gameTime.ElapsedGameTime;
        if (timeUntilScreenSwitch < TimeSpan.Zero) {
          options[selectedIndex].PerformAction();
        }
      }

      foreach (var opt in options) {
        opt.Update(gameTime);
      }
    }

    /// <summary>
    /// Places the cursor 25 px left of and 10 px above an option, e.g. the first option at (280,
    /// 250) puts it at (255, 240).
    /// </summary>
    private Vector2 CursorOffset(Vector2 pos) {
      return pos - new Vector2(25, 10);
    }

    private void HandleController(GameTime gameTime) {
      // Select is checked before the repeat delay, so it responds on any frame, while up and down
      // are limited to one step per device delay (170 ms on a gamepad).
      if (controlDevice.IsSelectButtonDown()) {
        options[selectedIndex].Select();

        // only play select sound if player had not chosen before
        if (!playerHasChosen) {
          gameRef.SoundDict["select"].Play(AlembicGame.SE_SOUND_LEVEL, 0, 0);
        }
        playerHasChosen = true;
      } else if (gameTime.TotalGameTime - lastControlUpdate > new TimeSpan(0, 0, 0, 0, controlDevice.getControlDelay())) {
        // Up wraps from the first entry to the last; down wraps by modulo, e.g. (4 + 1) % 5 = 0
        // returns to Story Mode.
        if (controlDevice.IsUpButtonDown()) {
          if (selectedIndex == 0) {
            selectedIndex = options.Count - 1;
          } else {
            selectedIndex--;
          }
          lastControlUpdate = gameTime.TotalGameTime;
        } else if (controlDevice.IsDownButtonDown()) {
          selectedIndex = (selectedIndex + 1) % options.Count;
          lastControlUpdate = gameTime.TotalGameTime;
        }
      }
    }
  }
}
