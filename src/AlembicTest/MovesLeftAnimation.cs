/*
 * Animates a small character next to a button sprite as an overlay, driven by a state machine that
 * callers set through the state property. The setter resets the fields each state reads and zeroes
 * lastUpdate. WALKING cycles a walk in place, and JUMPING hops under gravity with alternating
 * pauses. DETONATE drops the character onto the button, shows the pressed button, walks a loop
 * around it, then switches to WALKING. DYING steps frames to the last one. Draw puts the button in
 * front of or behind the character according to characterInFront.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace AlembicTest
{
    class MovesLeftAnimation : MyOverlayComponent
    {
        public static int ANIMATION_DELAY_MS = 100;
        public static int WALKING_DELAY_MS = 250;
        public static float JUMP_SPEED = 0.15f;
        public static int JUMP_DELAY_MS = 200;

        int walkingIndex;

        MySpriteMap character;
        MySpriteMap button;

        /// <summary>
        /// Frames are rows on the sprite sheet: frame n is read from y = n * sprite_height.
        /// </summary>
        int charFrameToUse=1;    //sprite for the character, not the button
        int buttonFrameToUse=15;

        /// <summary>
        /// Each walking cycle runs middle, step, middle, other step for one facing, and each number
        /// is a sprite-sheet row.
        /// </summary>
        private int[] walkingFramesSW = new int[] { 1, 2, 1, 0 };
        private int[] walkingFramesNW = new int[] { 9, 10, 9, 8 };
        private int[] walkingFramesNE = new int[] { 7, 8, 7, 6 };
        private int[] walkingFramesSE = new int[] { 4, 5, 4, 3 };

        private Dictionary<string, int[]> walkingFrames = new Dictionary<string, int[]>();

        /// <summary>
        /// lastUpdate holds the game time of the last frame change and is compared against these
        /// delays.
        /// </summary>
        TimeSpan animation_delay = new TimeSpan(0, 0, 0, 0, ANIMATION_DELAY_MS);
        TimeSpan walking_delay = new TimeSpan(0, 0, 0, 0, WALKING_DELAY_MS);
        TimeSpan jump_delay = new TimeSpan(0, 0, 0, 0, JUMP_DELAY_MS);
        TimeSpan lastUpdate = TimeSpan.Zero;

        Vector2 position;
        Vector2 charBasePosition;
        Vector2 charPosition;

        /// <summary>
        /// Gravity is subtracted from jumpSpeed once per elapsed millisecond, so starting at
        /// JUMP_SPEED 0.15 the upward speed reaches zero after 75 ms.
        /// </summary>
        float gravity = 0.002f;

        public enum MovesLeftState {DETONATE, JUMPING, WALKING, DYING}
        private MovesLeftState _state;
        public MovesLeftState state
        {
            get { return _state; }
            set
            {
                // Setting a state again, even the current one, resets its fields and restarts its
                // sequence.
                if (value == MovesLeftState.WALKING)
                {
                    walkingIndex = 1;
                    characterInFront = true;
                }
                else if (value == MovesLeftState.JUMPING)
                {
                    charFrameToUse = 10;
                    jumpSpeed = JUMP_SPEED;
                    jumpPause = false;
                    characterInFront = true;
                }
                else if (value == MovesLeftState.DETONATE)
                {
                    walkingIndex = 0;
                    charFrameToUse = 10;
                    // DETONATE starts at 2.2 times the jump speed, 0.33, which gives a higher arc
                    // before the character comes down on the button.
                    jumpSpeed = JUMP_SPEED * 2.2f;
                    characterInFront = true;
                    standingOnDetonater = false;
                    detonated = false;
                    detonatedTimeLeft = new TimeSpan(0, 0, 0, 0, 300);
                    walkCount = 0;
                }
                else if (value == MovesLeftState.DYING)
                {
                    charFrameToUse = 12;
                }
                // With lastUpdate zeroed, the first timed check in the new state passes as soon as
                // total game time exceeds that state's delay.
                lastUpdate = TimeSpan.Zero;
                _state = value;
            }
        }

        float jumpSpeed;
        bool jumpPause;
        bool characterInFront;
        bool standingOnDetonater;
        bool detonated;
        TimeSpan detonatedTimeLeft;
        string walkDir;
        int walkCount;

        public bool deadAndDone;
 
        public MovesLeftAnimation(MySpriteMap character, MySpriteMap button, Vector2 position)
        {
            this.character = character;
            this.button = button;
            this.position = position;
            // The character base sits 12 pixels right of the given position and a fifth of the
            // character height below it. The button is nudged 2 pixels right only after that base
            // has been computed.
            charBasePosition = new Vector2(position.X + 12f,
                                           position.Y + (character.sprite_height / 5));
            charPosition = charBasePosition;
            this.position.X += 2;
            walkingFrames.Add("SW", walkingFramesSW);
            walkingFrames.Add("NW", walkingFramesNW);
            walkingFrames.Add("SE", walkingFramesSE);
            walkingFrames.Add("NE", walkingFramesNE);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            // When characterInFront is true the button is drawn first and the character covers it;
            // otherwise the button is drawn last and covers the character.
            if(characterInFront){
                spriteBatch.Draw(button.texture2D, new Rectangle((int)position.X, (int)position.Y,
                                                           button.sprite_width, button.sprite_height),
                             new Rectangle(0, buttonFrameToUse * button.sprite_height,
                                           button.sprite_width, button.sprite_height), Color.White);
            }
            spriteBatch.Draw(character.texture2D, new Rectangle((int)charPosition.X, (int)charPosition.Y,
                                                               character.sprite_width, character.sprite_height),
                                 new Rectangle(0, charFrameToUse * character.sprite_height, 
                                               character.sprite_width, character.sprite_height), Color.White);
             if(!characterInFront){ 
                 spriteBatch.Draw(button.texture2D, new Rectangle((int)position.X, (int)position.Y,
                                                                          button.sprite_width, button.sprite_height),
                                                        new Rectangle(0, buttonFrameToUse * button.sprite_height,
                                                                           button.sprite_width, button.sprite_height), Color.White);
             }
            spriteBatch.End();
        }

        public override void Update(GameTime gameTime)
        {
            if (state == MovesLeftState.WALKING)
            {
                if (gameTime.TotalGameTime - lastUpdate > walking_delay)
                {
                    // While walking, only the SW cycle is used, so the character walks in place
                    // facing one way; with a 250 ms delay the four frames loop about once a
                    // second.
                    walkingIndex = (walkingIndex + 1) % walkingFrames["SW"].Length;
                    charFrameToUse = walkingFrames["SW"][walkingIndex];
                    lastUpdate = gameTime.TotalGameTime;
                }
            }
            else if (state == MovesLeftState.JUMPING)
            {
                
                if( jumpPause){
                    if (gameTime.TotalGameTime - lastUpdate > jump_delay)
                    {
                        jumpPause = false;
                        lastUpdate = gameTime.TotalGameTime;
                        jumpSpeed = JUMP_SPEED;
                        // When a pause ends it sets the length of the next one, switching 200 ms
                        // to 1000 ms and back, so rests between hops alternate. The setter does
                        // not reset jump_delay, so entering JUMPING again continues the
                        // alternation.
                        if(jump_delay.TotalMilliseconds == JUMP_DELAY_MS){
                            jump_delay = new TimeSpan(0, 0, 0, 0, JUMP_DELAY_MS*5);
                        } else {
                            jump_delay = new TimeSpan(0, 0, 0, 0, JUMP_DELAY_MS);
                        }
                    }
                }else{
                   // Speed is positive upward, so subtracting it from Y raises the character. With
                   // 0.15 and gravity 0.002 the peak comes at about 75 ms, roughly 5.6 pixels up.
                   // Once the character is 0.1 pixels below its base it snaps back and a pause
                   // begins.
                   jumpSpeed -= (float)(gravity * (gameTime.ElapsedGameTime.TotalMilliseconds));
                   charPosition.Y -= (float)(jumpSpeed * (gameTime.ElapsedGameTime.TotalMilliseconds));
                   if(charPosition.Y - charBasePosition.Y > 0.1){
                       charPosition = charBasePosition;
                       jumpPause = true;
                   }
                }
            }
            else if (state == MovesLeftState.DETONATE)
            {
                // The fall ends when the character's bottom centre comes within 2 pixels of the
                // button's centre. Until then the character also drifts 0.6 pixels left on each
                // update, whatever the elapsed time.
                if (!standingOnDetonater && !detonated) {	//currently falling...
        	    jumpSpeed -= (float)(gravity * (gameTime.ElapsedGameTime.TotalMilliseconds));
        	    charPosition.Y -= (float)(jumpSpeed * (gameTime.ElapsedGameTime.TotalMilliseconds));
                    charPosition.X -= 0.6f;
        	    if((charPosition 
                           + new Vector2(character.sprite_width/2,
                                         character.sprite_height)
                        - (position + new Vector2(button.sprite_width/2,	//center of button
                                                  button.sprite_height/2))).Length() < 2){
                        // On landing, the character is snapped onto the button, half a button
                        // height above it and then 4 pixels lower, and detonation begins.
                        charPosition = position - new Vector2(0, button.sprite_height/2);
                        standingOnDetonater = true;
                        detonated = true;
                        charPosition.Y += 4;
                    }
                }else{
                    if (detonated) {
                        buttonFrameToUse = 16;	//detonated button frame
                        // The pressed-button frame shows for about 300 ms, counted down by elapsed
                        // time, and then the walk around the button begins.
                        if (detonatedTimeLeft < TimeSpan.Zero) {
                           	detonated = false;
                            	standingOnDetonater = true;
                        } else {
                            	detonatedTimeLeft -= gameTime.ElapsedGameTime;
                        }
                    }else{
	                // Frame 10 is left over from the fall, so the first pass here only switches to
	                // the NE frame and direction; later passes step through the NE, SE and SW
	                // legs.
	                if (charFrameToUse == 10) {
	                    charFrameToUse = walkingFrames["NE"][walkingIndex];
        	            walkDir = "NE";
                	} else if(walkDir.Equals("NE")){
	                    if (gameTime.TotalGameTime - lastUpdate > animation_delay)
	                    {
        	            walkingIndex = (walkingIndex + 1) % walkingFrames["NE"].Length;
                	    charFrameToUse = walkingFrames["NE"][walkingIndex];
	                    lastUpdate = gameTime.TotalGameTime;
        	        // Each leg is three timed steps of 3 pixels sideways and 1.7 up or down,
        	        // followed by a turn. After the NE leg the character drops half a button
        	        // height minus 2, the button returns to frame 15, and the button is drawn over
        	        // the character while it passes behind.
        	        if(walkCount < 3){
                	    charPosition += new Vector2(3, -1.7f);
	                    walkCount++;
        	        }else{
                	    charPosition += new Vector2(0, button.sprite_height/2-2);
                            buttonFrameToUse = 15;	//back to regular button
                            characterInFront = false;
	                    walkDir = "SE";
        	            walkingIndex = 0;
                	    walkCount = 0;
                	}
                	}
        	    }else if(walkDir.Equals("SE")){
        	        if (gameTime.TotalGameTime - lastUpdate > animation_delay)
                	{
	                    walkingIndex = (walkingIndex + 1) % walkingFrames["SE"].Length;
        	            charFrameToUse = walkingFrames["SE"][walkingIndex];
               		    lastUpdate = gameTime.TotalGameTime;
                	    if(walkCount < 3){
	                        charPosition += new Vector2(3, 1.7f);
        	                walkCount++;
                	    }else{
	                        // Back at the front, the character is drawn over the button again for
	                        // the SW leg.
	                        characterInFront = true;
        	                walkDir = "SW";
                	        walkingIndex = 0;
	                        walkCount = 0;
        	    }
	        }

	                }else if(walkDir.Equals("SW")){
	                  if (gameTime.TotalGameTime - lastUpdate > animation_delay)
	                  {
        	            walkingIndex = (walkingIndex + 1) % walkingFrames["SW"].Length;
                	    charFrameToUse = walkingFrames["SW"][walkingIndex];
	                    lastUpdate = gameTime.TotalGameTime;
        	       if(walkCount < 3){
                	    charPosition += new Vector2(-3, 1.7f);
	                    walkCount++;
        	   }else{
                	   // After three SW steps the sequence ends in WALKING, whose setter keeps the
                	   // character in front and restarts its walk cycle from the current position.
                	   state = MovesLeftState.WALKING;
	                }

        	        }
                	}
                    }
                }
            }
            else if (state == MovesLeftState.DYING)
            {
                if (gameTime.TotalGameTime - lastUpdate > animation_delay)
                {
                    // Advances one frame every 100 ms from frame 12 and stays on the sheet's last
                    // frame, no_of_frames - 1.
                    charFrameToUse = Math.Min(character.no_of_frames - 1, charFrameToUse + 1);
                    lastUpdate = gameTime.TotalGameTime;
                }
            }else{
                throw new NotImplementedException();
            }
        }
    }
}
