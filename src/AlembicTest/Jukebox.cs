/*
 * Cross-fades looping background music through the static MediaPlayer. FadeToSong and FadeOutSong
 * only set the target song and reset the timer. Update must be called every frame: it ramps the
 * volume from the time since that reset, stops the old song once it is quiet and starts the queued
 * one. The empty string means no song for both currentsong and nextsong.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework;

namespace AlembicTest
{
    public class Jukebox
    {
        /// <summary>
        /// A full 0-to-1 ramp, in or out, takes this long.
        /// </summary>
        private static int FADE_OUT_TIME_MS = 2000;
        private Dictionary<string, Song> SongDict;
        private float _volume;
        private TimeSpan time = TimeSpan.Zero;
        private string nextsong;
        private string currentsong;
        private bool fadeout;
        private float maxvolume;

        public Jukebox(Dictionary<string, Song> SongDict, float maxvolume)
        {
            this.SongDict = SongDict;
            MediaPlayer.IsRepeating = true;
            this.maxvolume = maxvolume;
            currentsong = "";
        }

        internal void FadeToSong(string songName)
        {
            nextsong = songName;
            time = TimeSpan.Zero;
            // With nothing playing, the new song starts at once at volume 0 and fades in;
            // otherwise the current song fades out first.
            if (currentsong.Equals(""))
            {
                fadeout = false;
                currentsong = nextsong;
                _volume = 0f;
                PlaySong(currentsong);
            }
            else
            {
                time = TimeSpan.Zero;
                fadeout = true;
                _volume = maxvolume;
            }
        }

        internal void FadeOutSong()
        {
            fadeout = true;
            nextsong = "";
            time = TimeSpan.Zero;
        }

        public void Update(GameTime gameTime)
        {
            if (!fadeout)
            {
                if (_volume < maxvolume)
                {
                    // Fade-in: the volume grows linearly with time, so 1000 ms into the fade gives
                    // 0.5.
                    _volume = (float)(time.TotalMilliseconds / FADE_OUT_TIME_MS);
                }
            }
            else
            {
                // Below 0.01 the fade-out counts as finished: the song stops, and the queued song,
                // if there is one, starts fading in from a reset timer.
                if (_volume < .01)
                {
                    StopSong();
                    currentsong = nextsong;
                    nextsong = "";
                    if (!currentsong.Equals(""))
                    {
                        fadeout = false;
                        PlaySong(currentsong);
                        time = TimeSpan.Zero;
                    }
                }
                else
                {
                    // Fade-out follows 1 - elapsed/2000, capped at maxvolume. With maxvolume 0.5
                    // the volume holds at 0.5 until 1000 ms and then falls to zero at 2000 ms.
                    _volume = Math.Min(maxvolume, 1 - (float)(time.TotalMilliseconds / FADE_OUT_TIME_MS));
                }
            }
            MediaPlayer.Volume = _volume;
            // Time advances after the volume is applied, so the first Update after a reset uses 0
            // ms.
            time += gameTime.ElapsedGameTime;
        }
        private void PlaySong(string songname)
        {
            MediaPlayer.Play(SongDict[songname]);
        }

        private void StopSong()
        {
            MediaPlayer.Stop();
        }
    }
}
