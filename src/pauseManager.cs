/*
 * Runs a pause menu with two entries through three input actions. Pause stops time, shows the
 * pause camera, turns off character and GameManager input, then enables Choose and Restart. Choose
 * flips the selection and Restart confirms it, either resuming or quitting. Pressing Pause again
 * while paused resumes directly. Update recolours both entries every frame to show which one is
 * selected.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class pauseManager : MonoBehaviour
{
    /// <summary>
    /// Static, so the paused state is shared by every instance and keeps its value between scenes.
    /// </summary>
    private static bool isPause = false;

    #region Serialize Variable 
    [SerializeField] private Material choose;
    [SerializeField] private Material notChoose;
    [SerializeField] private GameObject continueGO;
    [SerializeField] private GameObject exitGO;
    [SerializeField] private GameObject cameraPause;
    [SerializeField] private AnimAndMovementController personnageA;
    [SerializeField] private AnimAndMovementController personnageB;
    #endregion

    private PlayerInputs playerInput;
    /// <summary>
    /// true selects continue and false selects exit; because it starts false, the exit entry is
    /// highlighted first.
    /// </summary>
    private bool index;
    private void Awake()
    {
        playerInput = new PlayerInputs();
        playerInput.UIControls.Pause.started += onPause;
        playerInput.UIControls.Choose.started += onChoose;
        playerInput.UIControls.Restart.started += validateChoose;
    }

    void Start()
    {
        // OnEnable switched on every action, so this leaves only Pause live until the menu opens.
        toogleInput(false);
        // Looked up by object name, replacing any value set in the inspector.
        personnageA = GameObject.Find("Personnage A").GetComponent<AnimAndMovementController>();
        personnageB = GameObject.Find("Personnage B").GetComponent<AnimAndMovementController>();
    }

    private void OnEnable()
    {
        playerInput.Enable();
    }

    private void OnDisable()
    {
        playerInput.Disable();
    }

    /// <summary>
    /// Fonction citée par l'input système, déclenchée quand on appuie sur pause la première fois
    /// </summary>
    /// <param name="callbackContext"></param>
    void onPause(InputAction.CallbackContext callbackContext)
    {
        if (isPause == true)
        {
            // Forcing the continue entry makes a second Pause press resume rather than quit.
            index = true;
            validateChoose(default);
            return;
        } 
        cameraPause.SetActive(true);
        Time.timeScale = 0f;
        personnageA.playerInput.Disable();
        personnageB.playerInput.Disable();
        // Restart is bound both here and in GameManager; turning off GameManager's copy keeps a
        // Restart press from resetting the level while it confirms the menu choice.
        GameManager.playerInput.Disable();
        toogleInput(true);
        isPause = !isPause;
    }

    void onChoose(InputAction.CallbackContext callbackContext) => index = !index;

    /// <summary>
    /// Fonction citée par l'input système, déclenchée quand on appuie sur choisir une option du menu pause
    /// </summary>
    /// <param name="callbackContext"></param>
    void validateChoose(InputAction.CallbackContext callbackContext)
    {
        if (index == true)
        {
            toogleInput(false);
            Time.timeScale = 1f;
            GameManager.playerInput.Enable();
            // Character input stays off while the shared death flag is set.
            if (playerController.isDie == false)
            {
                personnageA.playerInput.Enable();
                personnageB.playerInput.Enable();
            }
            cameraPause.SetActive(false);
            isPause = !isPause;
        }
        else
        {
            Application.Quit();
        }
    }

    void Update()
    {
        if (index == true)
        {
            continueGO.GetComponent<MeshRenderer>().material = choose;
            exitGO.GetComponent<MeshRenderer>().material = notChoose;
        }
        else
        {
            continueGO.GetComponent<MeshRenderer>().material = notChoose;
            exitGO.GetComponent<MeshRenderer>().material = choose;
        }
    }

    private void toogleInput(bool value)
    {
        if(value == true)
        {
            playerInput.UIControls.Choose.Enable();
            playerInput.UIControls.Restart.Enable();
        }
        else
        {
            playerInput.UIControls.Choose.Disable();
            playerInput.UIControls.Restart.Disable();
        }
    }
}
