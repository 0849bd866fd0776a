using System.Collections;
using UnityEngine;

/// <summary>
/// Fondu du volume d'une source audio.
/// </summary>
public static class FadeAudioSource
{
    /// <summary>
    /// Mène le volume de sa valeur actuelle à targetVolume en duration secondes de temps de jeu, un pas par frame.
    /// </summary>
    public static IEnumerator StartFade(AudioSource audioSource, float duration, float targetVolume)
    {
        float currentTime = 0f;
        float start = audioSource.volume;
        while (currentTime < duration)
        {
            currentTime += Time.deltaTime;
            audioSource.volume = Mathf.Lerp(start, targetVolume, currentTime / duration);
            yield return null;
        }
    }
}
