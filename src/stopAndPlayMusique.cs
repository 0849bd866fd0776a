/*
 * When a scene starts, fades the persistent SoundManager music source, waits one second, swaps in
 * this scene's clip and fades again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Classe gérant la transition audio lors d'un changement de niveau.
/// </summary>
public class stopAndPlayMusique : MonoBehaviour
{
    [SerializeField] private AudioClip newMusicToPlay;
    void Start()
    {
        StartCoroutine(startTransition());
    }

    private IEnumerator startTransition()
    {
        // The fade is started but not awaited; the one-second wait below sets when the clip is
        // swapped.
        StartCoroutine(FadeAudioSource.StartFade(SoundManager.Instance.sourceMusique, 1f, 0f));
        yield return new WaitForSeconds(1f);
        SoundManager.Instance.Play(SoundManager.Instance.sourceMusique, newMusicToPlay);
        StartCoroutine(FadeAudioSource.StartFade(SoundManager.Instance.sourceMusique, 1f, 1f));
    }
}
