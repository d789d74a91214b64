/*
 * Central sound player kept in the static main. Awake binds the first two AudioSource components
 * as music and effects, maps string keys to inspector clip arrays, and starts a loop that clears
 * the mix buffer every 0.05 seconds. The static Shot methods look up a key, pick a random clip
 * from its array and play it on the effects source, while the mix buffer suppresses repeats of the
 * same key within that window. Music is chosen by track name and can be muted, paused, or faded
 * out around a sound. The Shot methods assume Awake has already set main.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace Match3Engine
{
    [RequireComponent(typeof(AudioSource))]
    [RequireComponent(typeof(AudioListener))]
    public class AudioAssistant : MonoBehaviour
    {
        public static AudioAssistant main;

        /// <summary>
        /// Static, so the Shot methods can look up keys without an instance. Awake clears and
        /// refills it, and Dictionary.Add throws on a repeated key, so the BombCrushSounds entries
        /// must differ from each other and from the literal keys.
        /// </summary>
        private static Dictionary<string, AudioClip[]> data = new Dictionary<string, AudioClip[]>();
        /// <summary>
        /// Keys played since the last clear; Shot, ShotWithFadeMusic and the delayed Shot skip any
        /// key in this list until the next clear.
        /// </summary>
        private static List<string> mixBuffer = new List<string>();
        private static float mixBufferClearDelay = 0.05f;

        AudioSource music;
        AudioSource sfx;

        public AudioClip menuMusic;
        public AudioClip fieldMusic;
        public AudioClip[] coinsAdd;
        public AudioClip[] jamBottom;
        public AudioClip[] chipHit;
        public AudioClip[] chipCrush;

        public AudioClip[] blockCrush;
        public AudioClip[] iceCrush;
        public AudioClip[] ropeCrush;
        public AudioClip[] grassCrush;
        public AudioClip[] tileCharge;

        public AudioClip[] swapSuccess;
        public AudioClip[] swapFailed;
        public AudioClip[] rainbowCrush;

        public AudioClip[] bomb0Crush;
        public AudioClip[] bomb1Crush;
        public AudioClip[] bomb2Crush;
        public AudioClip[] bomb3Crush;

        public AudioClip[] createBomb;
        public AudioClip[] createRainbow;

        public AudioClip[] getCoin;
        public AudioClip[] matchFly;

        public AudioClip[] timeWarrning;
        public AudioClip[] youWin;
        public AudioClip[] youLose;
        public AudioClip[] buy;
        public AudioClip[] flaskFill;

        public AudioClip[] tapTiles;
        public AudioClip[] tapFreezedTiles;
        public AudioClip[] tapJellyTiles;
        public AudioClip[] tapStoneTiles;
        public AudioClip[] tapTiedTiles;

        public AudioClip[] rocketFly;

        public AudioClip[] uniqueObjectAppear;

        public AudioClip[] fakeMoveSound;

        private void Awake()
        {
            main = this;

            //Initialize speakers
            AudioSource[] ss = GetComponents<AudioSource>();
            // Order matters: the first AudioSource is music and the second is effects, so the
            // object needs at least two.
            music = ss[0];
            sfx = ss[1];

            data.Clear();
            data.Add("CoinsAdd", coinsAdd);
            data.Add("RainbowCrush", rainbowCrush);
            data.Add("JamBottom", jamBottom);
            data.Add("ChipHit", chipHit);
            data.Add("ChipCrush", chipCrush);
            data.Add("BlockCrush", blockCrush);
            data.Add("IceCrush", iceCrush);
            data.Add("RopeCrush", ropeCrush);
            data.Add("GrassCrush", grassCrush);
            data.Add("TileCharge", tileCharge);
            data.Add(Constants.BombCrushSounds[0], bomb0Crush);
            data.Add(Constants.BombCrushSounds[1], bomb1Crush);
            data.Add(Constants.BombCrushSounds[2], bomb2Crush);
            data.Add(Constants.BombCrushSounds[3], bomb3Crush);
            data.Add("SwapSuccess", swapSuccess);
            data.Add("SwapFailed", swapFailed);
            data.Add("CreateBomb", createBomb);
            data.Add("CreateRainbow", createRainbow);
            data.Add("GetCoin", getCoin);
            data.Add("MatchFly", matchFly);
            data.Add("TimeWarning", timeWarrning);
            data.Add("YouWin", youWin);
            data.Add("YouLose", youLose);
            data.Add("Buy", buy);
            data.Add("FlaskFill", flaskFill);
            data.Add("TapTiles", tapTiles);
            data.Add("TapFreezedTiles", tapFreezedTiles);
            data.Add("TapJellyTiles", tapJellyTiles);
            data.Add("TapStoneTiles", tapStoneTiles);
            data.Add("TapTiedTiles", tapTiedTiles);
            data.Add("RocketFly", rocketFly);
            data.Add("UniqueObjectAppearSound", uniqueObjectAppear);
            data.Add("fakeMoveSound", fakeMoveSound);

            StartCoroutine(MixBufferRoutine());
        }

        IEnumerator MixBufferRoutine()
        {
            while (true)
            {
                yield return new WaitForSeconds(mixBufferClearDelay);
                mixBuffer.Clear();
            }
        }

        //Audio setup
        public void PlayMusic(string track)
        {
            // Any name other than Menu or Field leaves the music source with no clip.
            switch (track)
            {
                case "Menu":
                    music.clip = main.menuMusic;
                    break;
                case "Field":
                    music.clip = main.fieldMusic;
                    break;
                default:
                    music.clip = null;
                    break;
            }

            music.FadeOut();

            // A muted music source is also paused, matching what SwitchMusic does when muting.
            if (music.mute)
            {
                music.Pause();
            }
        }

        public void StopMusic()
        {
            music.FadeIn();
        }

        void OnDestroy()
        {
            sfx.KillTweens();
            music.KillTweens();
        }

        // Mute music for custom audio
        public static void FadeMusic(float muteDuration, float muteSpeed = 0.5f, float unmuteSpeed = 0.5f, float unmuteDelay = 0)
        {
            // Does nothing without an instance or while music is muted.
            if (!main || main.music.mute)
                return;

            main.StartCoroutine(main.FadeMusicRoutine(muteDuration, muteSpeed, unmuteSpeed, unmuteDelay));
        }

        IEnumerator FadeMusicRoutine(float muteDuration, float muteSpeed, float unmuteSpeed, float unmuteDelay)
        {
            float musicVolume = music.volume;
            // Volume drops by deltaTime/muteSpeed each frame: from 1 with muteSpeed 0.5 it falls 2
            // per second and reaches 0 after about 0.5 s. The assignment below pins it at exactly
            // 0.
            while (music.volume > 0)
            {
                music.volume -= Time.deltaTime / muteSpeed;
                yield return 0;
            }
            music.volume = 0;

            // Silence lasts muteDuration plus unmuteDelay after the fade-out ends, then volume
            // climbs back to the value captured at the start.
            yield return new WaitForSeconds(muteDuration + unmuteDelay);

            while (music.volume < musicVolume)
            {
                music.volume += Time.deltaTime / unmuteSpeed;
                yield return 0;
            }
            music.volume = musicVolume;
        }

        //Mix sounds
        public static void Shot(string clip)
        {
            // Checks only volume, not mute, so a muted effects source still plays and still fills
            // the buffer.
            if (main.sfx.volume == 0)
                return;

            if (data.ContainsKey(clip) && !mixBuffer.Contains(clip))
            {
                if (data[clip].Length == 0)
                    return;
                mixBuffer.Add(clip);

                // Random.Range with ints excludes the upper bound, so an array of three clips
                // yields indices 0 to 2.
                AudioClip sound = data[clip][Random.Range(0, data[clip].Length)];
                main.sfx.PlayOneShot(sound);
            }
        }

        public static void ShotWithFadeMusic(string clip, float muteSpeed = 0.5f, float unmuteSpeed = 0.5f, float unmuteDelay = 0)
        {
            if (main.sfx.volume == 0)
                return;

            if (data.ContainsKey(clip) && !mixBuffer.Contains(clip))
            {
                if (data[clip].Length == 0)
                    return;

                mixBuffer.Add(clip);

                AudioClip sound = data[clip][Random.Range(0, data[clip].Length)];
                main.sfx.PlayOneShot(sound);
                // The chosen clip's length becomes the mute duration, so music stays silent for
                // the clip plus unmuteDelay.
                FadeMusic(sound.length, muteSpeed, unmuteSpeed, unmuteDelay);
            }
        }

        public static void Shot(string clip, float delay)
        {
            if (main.sfx.volume == 0)
                return;

            if (data.ContainsKey(clip) && !mixBuffer.Contains(clip))
            {
                if (data[clip].Length == 0)
                    return;

                // The key is buffered at call time, not when the delayed clip actually plays.
                mixBuffer.Add(clip);
                main.PlayDelayed(data[clip][Random.Range(0, data[clip].Length)], delay);
            }
        }

        /// <summary>
        /// Skips the mix-buffer check so it always plays, but still adds the key, blocking ordinary
        /// Shot calls for that key until the next clear.
        /// </summary>
        public static void ShotForced(string clip, float delay)
        {
            if (main.sfx.volume == 0)
                return;

            if (data.ContainsKey(clip))
            {
                if (data[clip].Length == 0)
                    return;

                mixBuffer.Add(clip);
                main.PlayDelayed(data[clip][Random.Range(0, data[clip].Length)], delay);
            }
        }

        void PlayDelayed(AudioClip clip, float delay)
        {
            StartCoroutine(PlayDelayedRoutine(clip, delay));
        }

        IEnumerator PlayDelayedRoutine(AudioClip clip, float delay)
        {
            yield return new WaitForSeconds(delay);
            sfx.PlayOneShot(clip);
        }

        public static void SwitchSound(bool enable)
        {
            if (main)
                main.sfx.mute = !enable;
        }

        public static void SwitchMusic(bool enable)
        {
            if (!main)
                return;

            // Mute and play state change together, so a muted track is also paused.
            main.music.mute = !enable;
            if (enable)
                main.music.Play();
            else
                main.music.Pause();
        }
    }
}
