/*
 * Plays short sound effects and steps the background music through a fixed loop of cues from an
 * XACT sound bank. Initialise must supply the engine and banks, and StartBGM must start the first
 * music cue, before Update is called each frame. Update sets the music and effect volumes, then
 * advances a state machine kept in _currentBGM, whose value is also the index of the playing cue
 * in _musicCues. Effects play through a pool of reusable cue slots: PlayCue maps an id to a cue
 * name, CreateCue places it in a free slot, and StopCue halts every slot playing that name.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using GFX;

namespace Glare
{
    class Audio
    {
        AudioEngine _audioEngine;
        WaveBank _waveBank;
        SoundBank _soundBank;
        AudioCategory _musicCategory;
        AudioCategory _sfxCategory;

        /// <summary>
        /// _BGM is the music cue now playing or stopping; _currentBGM is its state, 0 to 11,
        /// matching that cue's index in _musicCues.
        /// </summary>
        Cue _BGM;
        int _currentBGM;

        /// <summary>
        /// Pool of at most 100 simultaneous effect cues; a slot is reused once its cue has stopped.
        /// </summary>
        Cue[] _trackCueList = new Cue[100];

        /// <summary>
        /// Indices into _cues are the ids taken by PlayCue and StopCue, so only 0 to 2 are valid.
        /// </summary>
        string[] _cues = new String[3];
        string[] _musicCues = new String[12];

        public Audio()
        {
            _cues[0] = "remix";
            _cues[1] = "laser";
            _cues[2] = "explode";

            _musicCues[0] = "intro";
            _musicCues[1] = "intro up";
            _musicCues[2] = "middle";
            _musicCues[3] = "middleup";
            _musicCues[4] = "high";
            _musicCues[5] = "with flavour buildup";
            _musicCues[6] = "dark";
            _musicCues[7] = "dark buildup";
            _musicCues[8] = "dubstep";
            _musicCues[9] = "dubstep buildup";
            _musicCues[10] = "boss1";
            _musicCues[11] = "boss end";

        }

        public void Update(int wave, bool inGame, float musicVolume, float sfxVolume)
        {
            _audioEngine.Update();

            // The categories are fetched again on every call. Volumes are divided by 10, so a
            // setting of 10 gives 1.0 and 5 gives 0.5.
            _musicCategory = _audioEngine.GetCategory("Music");
            _sfxCategory = _audioEngine.GetCategory("Sfx");

            _musicCategory.SetVolume(musicVolume / 10);
            _sfxCategory.SetVolume(sfxVolume / 10);

            int nextWave;

            // Only the position within each block of ten waves matters: wave 23 gives 3, and wave
            // 30 gives 0.
            nextWave = wave % 10;

            if (inGame == true)
            {
                
                // Each transition takes two calls. The first stops the current cue as authored. A
                // later call, once the cue reports stopped, fetches and plays the next cue and
                // advances the state. While the cue is neither playing nor stopped, nothing
                // happens. Odd states advance as soon as they can, while even states wait for
                // their wave condition.
                switch (_currentBGM)
                {
                    //intro
                    case 0:
                        // At wave 12, nextWave is 2, so the intro gives way to the intro-up cue;
                        // at wave 11 the intro keeps playing.
                        if (nextWave > 1)
                        {
                            if (_BGM.IsPlaying)
                            {
                                _BGM.Stop(AudioStopOptions.AsAuthored);
                            }
                            else if (_BGM.IsStopped)
                            {
                                _BGM = _soundBank.GetCue(_musicCues[1]);
                                _BGM.Play();
                                _currentBGM = 1;
                            }
                        }
                        break;

                    //intro up
                    case 1:
                        if (_BGM.IsPlaying)
                        {
                            _BGM.Stop(AudioStopOptions.AsAuthored);
                        }
                        else if (_BGM.IsStopped)
                        {
                            _BGM = _soundBank.GetCue(_musicCues[2]);
                            _BGM.Play();
                            _currentBGM = 2;
                        }
                        break;

                    //middle
                    case 2:
                        if (nextWave > 3)
                        {
                            if (_BGM.IsPlaying)
                            {
                                _BGM.Stop(AudioStopOptions.AsAuthored);
                            }
                            else if (_BGM.IsStopped)
                            {
                                _BGM = _soundBank.GetCue(_musicCues[3]);
                                _BGM.Play();
                                _currentBGM = 3;
                            }
                        }
                        break;

                    //middle up
                    case 3:
                        if (_BGM.IsPlaying)
                        {
                            _BGM.Stop(AudioStopOptions.AsAuthored);
                        }
                        else if (_BGM.IsStopped)
                        {
                            _BGM = _soundBank.GetCue(_musicCues[4]);
                            _BGM.Play();
                            _currentBGM = 4;
                        }
                        break;

                    //high
                    case 4:
                        if (nextWave > 5)
                        {
                            if (_BGM.IsPlaying)
                            {
                                _BGM.Stop(AudioStopOptions.AsAuthored);
                            }
                            else if (_BGM.IsStopped)
                            {
                                _BGM = _soundBank.GetCue(_musicCues[5]);
                                _BGM.Play();
                                _currentBGM = 5;
                            }
                        }
                        break;

                    //with
                    case 5:
                        if (_BGM.IsPlaying)
                        {
                            _BGM.Stop(AudioStopOptions.AsAuthored);
                        }
                        else if (_BGM.IsStopped)
                        {
                            _BGM = _soundBank.GetCue(_musicCues[6]);
                            _BGM.Play();
                            _currentBGM = 6;
                        }
                        break;

                    //dark
                    case 6:
                        if (nextWave > 7)
                        {
                            if (_BGM.IsPlaying)
                            {
                                _BGM.Stop(AudioStopOptions.AsAuthored);
                            }
                            else if (_BGM.IsStopped)
                            {
                                _BGM = _soundBank.GetCue(_musicCues[7]);
                                _BGM.Play();
                                _currentBGM = 7;
                            }
                        }
                        break;

                    //dark buildup
                    case 7:
                        if (_BGM.IsPlaying)
                        {
                            _BGM.Stop(AudioStopOptions.AsAuthored);
                        }
                        else if (_BGM.IsStopped)
                        {
                            _BGM = _soundBank.GetCue(_musicCues[8]);
                            _BGM.Play();
                            _currentBGM = 8;
                        }
                        break;

                    //dubstep
                    case 8:
                        // The test is reversed here: this cue keeps playing until the wave count
                        // wraps into the low part of the next block. For example, wave 20 gives 0
                        // < 5 and starts the buildup.
                        if (nextWave < 5)
                        {
                            if (_BGM.IsPlaying)
                            {
                                _BGM.Stop(AudioStopOptions.AsAuthored);
                            }
                            else if (_BGM.IsStopped)
                            {
                                _BGM = _soundBank.GetCue(_musicCues[9]);
                                _BGM.Play();
                                _currentBGM = 9;
                            }
                        }
                        break;

                    //dubstep buildup
                    case 9:
                        if (_BGM.IsPlaying)
                        {
                            _BGM.Stop(AudioStopOptions.AsAuthored);
                        }
                        else if (_BGM.IsStopped)
                        {
                            _BGM = _soundBank.GetCue(_musicCues[10]);
                            _BGM.Play();
                            _currentBGM = 10;
                        }
                        break;

                    //boss1
                    case 10:
                        // Leaves the boss cue only once nextWave is above 0, so it holds through a
                        // wave ending in 0 and moves on at the next wave.
                        if (nextWave > 0)
                        {
                            if (_BGM.IsPlaying)
                            {
                                _BGM.Stop(AudioStopOptions.AsAuthored);
                            }
                            else if (_BGM.IsStopped)
                            {
                                _BGM = _soundBank.GetCue(_musicCues[11]);
                                _BGM.Play();
                                _currentBGM = 11;
                            }
                        }
                        break;

                    //boss end
                    case 11:
                        if (_BGM.IsPlaying)
                        {
                            _BGM.Stop(AudioStopOptions.AsAuthored);
                        }
                        else if (_BGM.IsStopped)
                        {
                            // Wraps the loop back to the intro cue and state 0.
                            _BGM = _soundBank.GetCue(_musicCues[0]);
                            _BGM.Play();
                            _currentBGM = 0;
                        }
                        break;
                }

            }
        }

        /// <summary>
        /// Starts the music from the intro state; this sets _BGM, which Update and StopBGM rely on.
        /// </summary>
        public void StartBGM()
        {
            _BGM = _soundBank.GetCue(_musicCues[0]);
            _BGM.Play();
            _currentBGM = 0;
        }

        public void StopBGM()
        {
            // Stops the cue at once, unlike the authored stop used between tracks; _currentBGM is
            // left unchanged.
            _BGM.Stop(AudioStopOptions.Immediate);
        }
               
        public void Initialise(AudioEngine audioEngine, WaveBank waveBank, SoundBank soundBank)
        {
            _audioEngine = audioEngine;
            _waveBank = waveBank;
            _soundBank = soundBank;
        }

        /// <summary>
        /// id indexes _cues, so it must be 0 to 2.
        /// </summary>
        public void PlayCue(int id)
        {
            CreateCue(_cues[id]);
        }

        public void StopCue(int id)
        {
            // Checks all 100 slots, so repeated plays of one effect are all stopped; empty slots
            // are skipped.
            for (int i = 0; i < _trackCueList.Count(); i++)
            {
                if (_trackCueList[i] != null && _trackCueList[i].Name == _cues[id])
                {
                    _trackCueList[i].Stop(AudioStopOptions.Immediate);
                }
            }
        }
        

        /// <summary>
        /// Takes the first slot that is empty or holds a stopped cue, so earlier slots are reused
        /// first. If all 100 slots hold cues still playing, the loop ends without playing anything.
        /// </summary>
        public void CreateCue(string cue)
        {
            for (int i = 0; i < _trackCueList.Count(); i++)
            {
                if (_trackCueList[i] != null)
                {
                    if (_trackCueList[i].IsStopped == true)
                    {
                        _trackCueList[i] = _soundBank.GetCue(cue);
                        _trackCueList[i].Play();
                        break;
                    }
                }
                else
                {
                    _trackCueList[i] = _soundBank.GetCue(cue);
                    _trackCueList[i].Play();
                    break;
                }
            }
        }
    }
}
