/*
 * Abstract audio service reached through the static Instance, which a subclass must set.
 */
using UnityEngine;
public abstract class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;
    public abstract bool MusicOn { get; set; }
    public abstract bool SoundOn { get; set; }
    public abstract void PlayTone(ToneId id);
    public abstract void PlayRandomTone(ToneId baseTone, int range);
}
