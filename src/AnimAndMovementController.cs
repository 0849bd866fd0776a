using UnityEngine;

/// <summary>
/// Déplacement et animation d'un personnage. Les deux personnages lisent le même Move : un joueur dirige les deux.
/// </summary>
public class AnimAndMovementController : MonoBehaviour
{
    public PlayerInputs playerInput;
    public bool isPersoA;
    public float gravityScale = -9.81f;
    public Vector3 playerVelocity;

    [SerializeField] private float playerSpeed = 2f;

    private CharacterController characterController;
    private Animator animator;

    private void Awake()
    {
        playerInput = new PlayerInputs();
        characterController = GetComponent<CharacterController>();
        animator = GetComponent<Animator>();
    }

    private void OnEnable()
    {
        playerInput.Enable();
    }

    private void OnDisable()
    {
        playerInput.Disable();
    }

    void Update()
    {
        if (characterController.isGrounded && playerVelocity.y < 0)
        {
            playerVelocity.y = 0f;
        }
        Vector2 input = playerInput.CharacterControls.Move.ReadValue<Vector2>();
        Vector3 move = new Vector3(input.x, 0f, input.y);
        characterController.Move((move * playerSpeed + playerVelocity) * Time.deltaTime);
        animator.SetBool("isWalking", move != Vector3.zero);
        playerVelocity.y += gravityScale * Time.deltaTime;
    }

    /// <summary>
    /// Coupe (à la mort) ou rend (au restart) l'entrée de déplacement du personnage.
    /// </summary>
    /// <param name="value"></param>
    public void setCharacterController(bool value)
    {
        if (value)
        {
            playerInput.CharacterControls.Enable();
        }
        else
        {
            playerInput.CharacterControls.Disable();
        }
    }
}
