/*
 * Plays footsteps and ambient music from PlaySound events. Walk requests alternate between a first
 * and second step clip on the additional source, using walk clips on levels 0 and 3 and grass
 * clips elsewhere, and are dropped while a clip still plays there. Any other sound becomes the
 * ambient track, which fades out over one second if playing, then swaps and fades in over one
 * second. The level comes from OnLevelLoadedEvent.
 */
using DG.Tweening;
using Jamming.EventBus;
using Jamming.Utils;
using UnityEngine;
 

namespace Jamming.Managers
{
    public class SoundManager : MonoBehaviour, IEventReceiver<PlaySound>, IEventReceiver<OnLevelLoadedEvent>
    {
        [SerializeField] private SerializedDictionary<SoundType, AudioClip> sounds;
        [SerializeField] private AudioSource _ambientSource; 
        [SerializeField] private AudioSource _additionalSource; 

        private AudioClip _currentAmbient;
        /// <summary>
        /// Any clip on the additional source counts as a step in progress.
        /// </summary>
        private bool isPlayingStep => _additionalSource.isPlaying;
        /// <summary>
        /// False means the next step plays the first clip, true the second.
        /// </summary>
        private bool canChangeStep;
        /// <summary>
        /// Stays 0 until a level loads, so steps before that use the walk clips.
        /// </summary>
        private int currentLevel;

        private void Awake()
        {
            EventBus.EventBus.Register(this);
        }

        private void OnDestroy()
        {
            EventBus.EventBus.UnRegister(this);
        }

        public void OnEvent(PlaySound e)
        {
            PlaySound(e.soundToPlay);
        }

        private void PlaySound(SoundType sound)
        {
            if (isPlayingStep == false)
            {
                // Example on level 1: two walk requests with the source idle play walkGrass1, then
                // walkGrass2, leaving canChangeStep false again.
                if (sound == SoundType.walk1 || sound == SoundType.walk2)
                {
                    if (canChangeStep == false)
                    {
                        if (currentLevel == 0 || currentLevel == 3)
                        {
                            _additionalSource.PlayOneShot(sounds[SoundType.walk1]);
                        }
                        else
                        {
                            _additionalSource.PlayOneShot(sounds[SoundType.walkGrass1]);
                        }
                        canChangeStep = true;
                        return;
                    }

                    if (currentLevel == 0 || currentLevel == 3)
                    {
                        _additionalSource.PlayOneShot(sounds[SoundType.walk2]);
                    }
                    else
                    {
                        _additionalSource.PlayOneShot(sounds[SoundType.walkGrass2]);
                    }
                    canChangeStep = false;
                    return;

                }
            }

            // Reached for non-walk sounds, or for walk sounds while a step plays; the latter are
            // dropped here so they never become the ambient track.
            if (sound == SoundType.walk1 || sound == SoundType.walk2)
            {
                return;
            }

            PlayAmbient(sounds[sound]);
        }

        private void PlayAmbient(AudioClip clip)
        {
            // A playing track fades out before the swap; a stopped one is swapped at once.
            if (_currentAmbient != null && _ambientSource.isPlaying)
            {
                DOVirtual.Float(1, 0, 1, value =>
                {
                    _ambientSource.volume = value;
                }).OnComplete(()=>
                {
                    SetAmbient(clip);
                });

                return;
            }

            SetAmbient(clip);
        }

        private void SetAmbient(AudioClip clip)
        {
            if (clip == sounds[SoundType.walk1] || clip == sounds[SoundType.walk2])
            {
                return;
            }
            // Volume starts at 0 so the new clip fades in over one second.
            _ambientSource.volume = 0f;
            _currentAmbient = clip;

            _ambientSource.clip = clip;
            _ambientSource.Play();

            DOVirtual.Float(0, 1, 1, value =>
            {
                _ambientSource.volume = value;
            });

        }

        public void OnEvent(OnLevelLoadedEvent e)
        {
            currentLevel = e.levelIndex;
        }
    }
}
