using UnityEngine;

/// <summary>
/// Classe gérant la musique et les sons
/// </summary>
public class SoundManager : MonoBehaviour
{
    #region Serializable Variable

    [Header("Musique")]
    [SerializeField] public AudioSource sourceMusique;

    [Header("Effects")]
    [SerializeField] public AudioSource sourceEffect;

    [Header("Decors")]
    [SerializeField] public AudioSource sourceDecors;
    #endregion

    /// <summary>
    /// Permet de faire office de singleton
    /// </summary>
    public static SoundManager Instance;

    /// <summary>
    /// A duplicate destroys itself, but DontDestroyOnLoad is still called on it. Music keeps
    /// playing through scene loads on the surviving instance.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Permet de jouer le son spécifiée en paramètres
    /// </summary>
    /// <param name="sourceAudio"></param>
    /// <param name="clip"></param>
    public void Play(AudioSource sourceAudio, AudioClip clip)
    {
        // Assigning the clip replaces whatever the source was playing.
        sourceAudio.clip = clip;
        sourceAudio.Play();
    }

    /// <summary>
    /// Permet d'arrêter le son spécifié en paramètres
    /// </summary>
    /// <param name="sourceAudio"></param>
    public void StopPlaying(AudioSource sourceAudio)
    {
        sourceAudio.Stop();
    }
}
