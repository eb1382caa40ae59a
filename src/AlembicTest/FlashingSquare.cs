/*
 * Fades a square's alpha in and out: while flashing, Update accumulates elapsed time and reverses
 * direction after each 500 ms half-cycle; otherwise it makes the colour fully transparent.
 */
using System;
using Microsoft.Xna.Framework;

namespace AlembicTest {
  class FlashingSquare : AnimatedSprite {
    private bool increasing;
    private bool flashing;
    private TimeSpan frequency = new TimeSpan(0, 0, 0, 0, 500);
    private TimeSpan progress = TimeSpan.Zero;

    public FlashingSquare(MySpriteMap sprite, Vector2 position, Color color)
      : base(sprite, position, color) {
      this.frame = 1;
      this.flashing = false;
      this.increasing = true;
      this.color.A = 0;
    }

    public override void Update(GameTime gameTime) {
      if (flashing) {
        progress += gameTime.ElapsedGameTime;
        if (progress > frequency) {
          progress = TimeSpan.Zero;
          increasing = !increasing;
        }

        if (increasing) {
          // Progress is reset once it passes frequency, so the ratio stays within 0..1; e.g. 250
          // ms while rising gives 255 × 0.5 = 127.5, truncated to 127.
          color.A = (byte)(255 * (progress.TotalMilliseconds / frequency.TotalMilliseconds));
        } else {
          color.A = (byte)(255 - (int)(255 * (progress.TotalMilliseconds / frequency.TotalMilliseconds)));
        }
      } else {
        color = new Color(0, 0, 0, 0);
      }
    }

    public void StartFlashing() {
      color = new Color(255, 0, 0, 0);
      flashing = true;
      progress = TimeSpan.Zero;
      // Starting with increasing false makes the first frame's alpha 255 − 0, so a flash begins
      // opaque and fades out.
      increasing = false;
    }

    public void StopFlashing() {
      flashing = false;
    }

    internal bool isFlashing() {
      return flashing;
    }
  }

}
