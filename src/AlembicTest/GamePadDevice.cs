/*
 * Adapts one XNA gamepad, chosen by player index, to the game's control-device contract. Each
 * query polls GamePad.GetState for that player and tests a fixed button, or for directions either
 * the left thumbstick or the D-pad. The draw and width methods render prompts for the same
 * controls from a font and two sprite maps given at construction, so callers can size and place
 * hints before drawing them.
 */
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace AlembicTest {
  public class GamePadDevice : IControlDevice {
    public PlayerIndex playerIndex {
      get { return this._playerIndex; }
    }

		public GamePadDevice(PlayerIndex playerIndex, MySpriteFont font, MySpriteMap buttonSprites, MySpriteMap directionSprite) {
			this._playerIndex = playerIndex;
      this.font = font;
      this.sprite = buttonSprites;
      this.directionSprite = directionSprite;
		}
			
		/// <summary>
		/// Fixed bindings shared by every instance: Start pauses, A selects, B restocks; the
		/// direction queries use hard-coded D-pad buttons instead.
		/// </summary>
		private static Buttons PAUSE_BUTTON = Buttons.Start;
    private static Buttons SELECT_BUTTON = Buttons.A;
    private static Buttons RESTOCK_BUTTON = Buttons.B;

    private PlayerIndex _playerIndex;
    private MySpriteFont font;
    private MySpriteMap sprite;
    private MySpriteMap directionSprite;

    /// <summary>
    /// Milliseconds to wait between repeated direction moves; the title screen compares it with the
    /// time since its last cursor step.
    /// </summary>
    public override int getControlDelay() {
      return 170;
    }

		/// <summary>
		/// Each query takes its own state snapshot, so an Up call followed by a Down call samples
		/// the pad twice rather than testing one reading.
		/// </summary>
		public override bool IsPauseButtonUp() { 
			return GamePad.GetState(playerIndex).IsButtonUp(GamePadDevice.PAUSE_BUTTON); 
		}
		public override bool IsPauseButtonDown() { 
			return GamePad.GetState(playerIndex).IsButtonDown(GamePadDevice.PAUSE_BUTTON); 
		}
		public override bool IsSelectButtonUp() { 
			return GamePad.GetState(playerIndex).IsButtonUp(GamePadDevice.SELECT_BUTTON); 
		}
		public override bool IsSelectButtonDown() { 
			return GamePad.GetState(playerIndex).IsButtonDown(GamePadDevice.SELECT_BUTTON); 
		}
		public override bool IsRestockButtonDown() {
			return GamePad.GetState(playerIndex).IsButtonDown(GamePadDevice.RESTOCK_BUTTON);
		}
		public override bool IsRestockButtonUp() {
			return GamePad.GetState(playerIndex).IsButtonUp(GamePadDevice.RESTOCK_BUTTON);
		}
    /// <summary>
    /// Either source is enough: any positive left-stick X, with no threshold applied here, or D-pad
    /// right.
    /// </summary>
    public override bool IsRightButtonDown() {
      GamePadState state = GamePad.GetState(playerIndex);
      return (state.ThumbSticks.Left.X > 0) || GamePad.GetState(playerIndex).IsButtonDown(Buttons.DPadRight);
    }
    public override bool IsLeftButtonDown() {
      GamePadState state = GamePad.GetState(playerIndex);
      return (state.ThumbSticks.Left.X < 0) || GamePad.GetState(playerIndex).IsButtonDown(Buttons.DPadLeft);
    }
    /// <summary>
    /// XNA stick Y grows upward, so a negative Y means down here and a positive Y means up in the
    /// next method.
    /// </summary>
    public override bool IsDownButtonDown() {
      GamePadState state = GamePad.GetState(playerIndex);
      return (state.ThumbSticks.Left.Y < 0) || GamePad.GetState(playerIndex).IsButtonDown(Buttons.DPadDown);
    }
    public override bool IsUpButtonDown() {
      GamePadState state = GamePad.GetState(playerIndex);
      return (state.ThumbSticks.Left.Y > 0) || GamePad.GetState(playerIndex).IsButtonDown(Buttons.DPadUp);
    }

		public override void DrawPause(SpriteBatch spriteBatch, Vector2 position) {
      font.DrawString(spriteBatch, "START", position, Color.White);
		}

		/// <summary>
		/// The button sheet is read as stacked rows: row 1 (source y = sprite_height, e.g. 32 for a
		/// 32-pixel cell) holds the restock icon, drawn at native size with its top-left at
		/// position.
		/// </summary>
		public override void DrawRestock(SpriteBatch spriteBatch, Vector2 position) {
      spriteBatch.Begin();
      spriteBatch.Draw(sprite.texture2D,
        new Rectangle((int)position.X, (int)position.Y, sprite.sprite_width, sprite.sprite_height),
        new Rectangle(0, sprite.sprite_height, sprite.sprite_width, sprite.sprite_height),
        Color.White);
      spriteBatch.End();
    }

		/// <summary>
		/// Select uses row 0 of the same sheet; because this method calls Begin and End itself, the
		/// caller must not already have the batch open.
		/// </summary>
		public override void DrawSelect(SpriteBatch spriteBatch, Vector2 position) {
      spriteBatch.Begin();
      spriteBatch.Draw(sprite.texture2D,
        new Rectangle((int)position.X, (int)position.Y, sprite.sprite_width, sprite.sprite_height),
        new Rectangle(0, 0, sprite.sprite_width, sprite.sprite_height),
        Color.White);
      spriteBatch.End();
    }

    public override void DrawDirections(SpriteBatch spriteBatch, Vector2 position) {
      spriteBatch.Begin();
      spriteBatch.Draw(directionSprite.texture2D,
        new Rectangle((int)position.X, (int)position.Y, directionSprite.sprite_width, directionSprite.sprite_height),
        Color.White);
      spriteBatch.End();
    }

    /// <summary>
    /// Widths match what the draw methods render: pause is measured from the START text, the others
    /// from sprite cell sizes.
    /// </summary>
    public override int PauseWidth() {
      return font.TextWidth("START");
    }

		public override int RestockWidth() {
      return sprite.sprite_width;
    }

		public override int SelectWidth() {
      return sprite.sprite_width;
    }

    public override int DirectionsWidth() {
      return directionSprite.sprite_width;
    }

    public override int DirectionsHeight() {
      return directionSprite.sprite_height;
    }

    /// <summary>
    /// Appends the PlayerIndex enum name, e.g. PlayerIndex.Two gives "Gamepad Two".
    /// </summary>
    public override string ControlDeviceName() {
      return ("Gamepad " + playerIndex);
    }
  }
}
