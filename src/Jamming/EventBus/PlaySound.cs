/*
 * Event asking for one of the sound types to be played.
 */
namespace Jamming.EventBus
{
    public struct PlaySound: IEvent
    {
        public SoundType soundToPlay;
        public PlaySound(SoundType sound)
        {
            soundToPlay = sound;
        }
    }
}
