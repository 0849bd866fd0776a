/*
 * Handles life, spawn and trigger logic for one character. Touching a "BadPlatform" sets the
 * static isDie, which every instance's Update reads, so both characters run die once, each guarded
 * by its own isDying. Trigger entries are routed by tag or object name to elevators, checkpoints,
 * end zones and menu triggers. Leaving an end zone lowers its flag again, so GameManager sees a
 * win only while both characters stand in their zones at once. GameManager uses spawn, isDying and
 * the controller references to restart the level.
 */
using UnityEngine;

public class playerController : MonoBehaviour
{
    #region Boolleans
    [Header("Life State")]
    public static bool isDie = false;
    public bool isDying = false;
    #endregion
    
    #region SerializeVariable
    [Header("SoundReferences")]
    [SerializeField] private AudioClip dyingSound;
    #endregion

    #region References
    [Header("References")]
    public AnimAndMovementController AnimMovementcontrollerRef;
    public CharacterController CharaController;
    public Animator anim;
    public Transform spawn;
    #endregion

    private void Awake()
    {
        AnimMovementcontrollerRef = GetComponent<AnimAndMovementController>();
        CharaController = GetComponent<CharacterController>();
        anim = GetComponent<Animator>();
        // Resets the static flag so that a newly loaded scene starts with both characters alive.
        isDie = false;
        isDying = false;
    }

    void Start()
    {
        if (useSpawn)
        {
            gameObject.transform.position = spawn.position;
        }
    }

    void Update()
    {
        // With two characters each running this check, one fall calls die twice and adds 2 to
        // deathsCount.
        if (isDie == true && isDying == false)
        {
            die();
            isDying = true;
        }
    }
    
    /// <summary>
    /// Fonction déclenchante l'animation de chute dans le vide
    /// </summary>
    private void die()
    {
        SoundManager.Instance.Play(SoundManager.Instance.sourceEffect, dyingSound);
        AnimMovementcontrollerRef.setCharacterController(false);
        anim.Play("Dying");
        GameManager.deathsCount++;
    }
    private void OnControllerColliderHit(ControllerColliderHit hit)
    {
        if (hit.gameObject.tag == "BadPlatform")
        {
            if (isDie == false)
            {
                isDie = true;
            }
        }
    }

    [SerializeField]
    private bool useSpawn = true;
    /// <summary>
    /// The checks run in order and the first match returns, so an object that meets two conditions
    /// only triggers the first action.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Elevator")
        {
            float elevatorHeight = other.gameObject.GetComponent<Elevator>().elevatorHeight;
            Elevate(elevatorHeight);
            return;
        }
        if (other.gameObject.tag == "CheckPoint")
        {
            other.GetComponent<CheckPoint>().activeCP();
            return;
        }
        // Each end zone counts only for its own character, chosen by isPersoA.
        if (other.gameObject.name == "END A" && AnimMovementcontrollerRef.isPersoA == true)
        {
            Debug.Log("A = true");
            GameManager.isPersoAEnd = true;
            return;
        }
        if (other.gameObject.name == "END B" && AnimMovementcontrollerRef.isPersoA == false)
        {
            Debug.Log("B = true");
            GameManager.isPersoBEnd = true;
            return;
        }
        if (other.gameObject.name == "DifficultyTrigger")
        {
            GameManager.Instance.changeLevel("Difficulty");
            return;
        }
        if (other.gameObject.name == "ExitTrigger")
        {
            Application.Quit();
            return;
        }
        if (other.gameObject.name == "StartHardTrigger")
        {
            GameManager.isHard = true;
            GameManager.Instance.changeLevel("Level 1");
            return;
        }
        if (other.gameObject.name == "StartBeginnerTrigger")
        {
            GameManager.isHard = false;
            GameManager.Instance.changeLevel("Level 1");
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name == "END A" && AnimMovementcontrollerRef.isPersoA == true)
        {
            GameManager.isPersoAEnd = false;
            return;
        }
        if (other.gameObject.name == "END B" && AnimMovementcontrollerRef.isPersoA == false)
        {
            GameManager.isPersoBEnd = false;
        }
    }

    /// <summary>
    /// Eléve le perso en fonction d'une valeur en paramètre.
    /// </summary>
    /// <param name="elevatorheight"></param>
    private void Elevate(float elevatorheight)
    {
        // The horizontal parts stay zero, so the whole velocity is replaced by a purely upward
        // one.
        Vector3 playerVelocity = Vector3.zero;
        float gravityValue = AnimMovementcontrollerRef.gravityScale;
        // Needs a negative gravityScale to give a real root: a height of 2 with gravity -9.81
        // gives sqrt(2 × -3 × -9.81) = sqrt(58.86) ≈ 7.67, while a positive scale gives NaN.
        playerVelocity.y += Mathf.Sqrt(elevatorheight * -3.0f * gravityValue);
        AnimMovementcontrollerRef.playerVelocity = playerVelocity;
    }

}
