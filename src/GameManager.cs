/*
 * Runs the level flow for two characters. Awake publishes this instance and the input object
 * through static fields, finds both characters and subscribes the restart action. Each frame,
 * Update checks the two end flags raised by the characters' triggers; once both are set, it fades
 * the screen and loads the next scene after one second. Static fields also carry the death count
 * and the difficulty across scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{

    #region Public Variables
    /// <summary>
    /// Static, and replaced by every Awake; pauseManager turns it off and on so the restart binding
    /// is muted during pause.
    /// </summary>
    public static PlayerInputs playerInput;
    public static playerController PersoA;
    public static playerController PersoB;
    public static bool isPersoAEnd;
    public static bool isPersoBEnd;

    public static GameManager Instance;

    /// <summary>
    /// Survives scene loads as a static value and is cleared only when the "Difficulty" scene
    /// starts.
    /// </summary>
    public static int deathsCount;
    public static bool isHard;
    #endregion

    #region SerializeFields

    [Header("NextLevel")]
    [SerializeField] private string nextLevel;

    [Header("Transition Image Reference")]
    [SerializeField] private Image carreNoir;

    #endregion

    private void Awake()
    {
        Instance = this;
        playerInput = new PlayerInputs();
        playerInput.UIControls.Restart.started += restardLevel;
        isPersoBEnd = false;
        isPersoAEnd = false;
        PersoA = GameObject.Find("Personnage A").GetComponent<playerController>();
        PersoB = GameObject.Find("Personnage B").GetComponent<playerController>();
    }

    private void Start()
    {
        if (SceneManager.GetActiveScene().name == "Difficulty")
        {
            Debug.Log("death count = 0");
            deathsCount = 0;
        }
        if (Cursor.visible)
        {
            Cursor.visible = false;
        }
    }
    void Update()
    {
        if (isPersoAEnd == true && isPersoBEnd == true)
        {
            Win();
        }
    }


    private void OnEnable()
    {
        playerInput.UIControls.Enable();
    }

    private void OnDisable()
    {
        playerInput.UIControls.Disable();
    }

    /// <summary>
    /// La fonction se déclenche quand le joueur tombe dans le vide et souhaite recommencer le niveau
    /// </summary>
    /// <param name="callbackContext"></param>
    private void restardLevel(InputAction.CallbackContext callbackContext)
    {
        if (playerController.isDie)
        {
            // The controllers are off while the positions are written directly and come back on
            // afterwards, so the controller does not undo the move.
            PersoA.CharaController.enabled = false;
            PersoB.CharaController.enabled = false;
            PersoA.GetComponent<Animator>().Play("Neutral Idle");
            PersoB.GetComponent<Animator>().Play("Neutral Idle");
            PersoA.gameObject.transform.position = PersoA.spawn.transform.position;
            PersoB.gameObject.transform.position = PersoB.spawn.transform.position;
            // isDie is shared by both characters, so one reset revives both; each isDying is
            // cleared so that a later fall can run die again.
            playerController.isDie = false;
            PersoA.isDying = false;
            PersoB.isDying = false;
            PersoA.CharaController.enabled = true;
            PersoB.CharaController.enabled = true;
            PersoA.AnimMovementcontrollerRef.setCharacterController(true);
            PersoB.AnimMovementcontrollerRef.setCharacterController(true);
        }
    }

    private void Win()
    {
        // Cleared before loading so that Update on the following frames does not call Win again
        // and restart the transition.
        isPersoAEnd = false;
        isPersoBEnd = false;

        GameManager.Instance.changeLevel(nextLevel);
    }

    /// <summary>
    /// Reference public qui permet de lancer l'animation de fin de scène
    /// </summary>
    /// <param name="levelName"></param>
    public void changeLevel(string levelName)
    {
        carreNoir.GetComponent<Animator>().Play("open");
        StartCoroutine("loadScene", levelName);
    }

    /// <summary>
    /// Après un temps d'attente de 1s, la scène spécifiée en paramètres est chargé.
    /// </summary>
    /// <param name="levelName"></param>
    /// <returns></returns>
    private IEnumerator loadScene(string levelName)
    {
        // WaitForSeconds follows scaled time, so with Time.timeScale at 0 the load waits until
        // time resumes.
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene(levelName);
    }
}
