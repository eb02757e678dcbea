using UnityEngine;

/// <summary>
/// Random sound selection for troop animation events. Each array must be non-empty before its
/// method is called.
/// </summary>
public class AnimAudio : MonoBehaviour
{
    public AudioSource source; // AudioSource on the Troops
    public AudioClip[] engageSounds; // All engage sounds
    public AudioClip[] fightSounds; // all attack sounds
    public AudioClip[] deathSounds; // All death sounds

    // Picks a random engage sound to play
    public void PlayEngage()
    {
        // The int overload excludes its upper bound, so any index from 0 to Length-1 can be
        // picked.
        source.PlayOneShot(engageSounds[Random.Range(0, engageSounds.Length)]);
    }

    // Picks a random attack sound to play
    public void PlayFight()
    {
        source.PlayOneShot(fightSounds[Random.Range(0, fightSounds.Length)]);
    }
    
    // Pciks a random death sound to play
    public void PlayDeath()
    {
        source.PlayOneShot(deathSounds[Random.Range(0, deathSounds.Length)]);
    }
}
