using UnityEngine;
using UnityEngine.InputSystem;

[RequireComponent(typeof(CapsuleCollider2D))]
[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(PlayerInput))]

public class Movment : MonoBehaviour
{
    // Components
    private PlayerInput playerInput;
    private Rigidbody2D character;

    //Input variables
    private Vector2 look;
    private Vector2 move;
    private Vector2 velocity = Vector2.zero;
    private Vector2 targetVelocity;
    private bool playerInputHasBeenInit    = false;
    private bool isFacingRight             = true;
    private bool sprinting;
    private bool crouching;

    //Player settings variables
    [Tooltip("Can we move use move input in air")]
    [SerializeField] private bool airControl = true;
    /// <summary>
    /// Movment speed
    /// </summary>
    [Range(0, 10)]
    [SerializeField] private float speed = 1;
    /// <summary>
    /// this variable sets the speeds ofF sprinting
    /// </summary>
    [Range(0.2f, 5)]
    [Tooltip ("Sprint modifier")]
    [SerializeField] private float sprintMod = 2;
    /// <summary>
    /// this variable sets the speed joump
    /// </summary>
    [Range(0, 10)]
    [SerializeField] private float jumpingPower = 2;
    private float checkRedius;
    /// <summary>
    /// Is rotation on or off
    /// </summary>
    [SerializeField] private bool rotation;
    [Range(0, 1)]
    [SerializeField] private float movmentSmothing = 0.5f;

    [Space(10)]
    [SerializeField] private LayerMask groundLayer;
    private float movment;
    
    //Movment methode
    //Input methode
    /// <summary>
    /// Jump runs when jump button is pressed
    /// </summary>
    /// <param name="context"></param>
    public void OnJump(InputAction.CallbackContext context)
    {
      //when the button is pressed
      if (context.performed && IsGrounded())
      {
        // aply uppwards force
        character.velocity = new Vector2(character.velocity.x, jumpingPower);
      }
      //when you let go off the button
      else if (context.canceled && character.velocity.y > 0f)
      {  
        // cut the character velocity to half preventing it from jumping as high
        character.velocity = new Vector2(character.velocity.x, character.velocity.y * 0.5f);
      }
    }
    /// <summary>
    /// Checks is the player character is on the ground 
    /// </summary>
    /// <returns>playerOnGround</returns>
    public bool IsGrounded()
    {
      // The hit result converts to true only when a collider on groundLayer was struck.
      return Physics2D.Raycast(transform.position, Vector2.down, checkRedius, groundLayer);
      
    }
    /// <summary>
    /// Set move value when move key is pressed
    /// </summary>
    /// <param name="context"></param>
    public void OnMove(InputAction.CallbackContext context)
    {
      // Canceled also lands here and reads zero, which stops movement when the input is released.
      move = context.ReadValue<Vector2>();
    }
    /// <summary>
    /// Set sprint bool when sprint key is pressed
    /// </summary>
    /// <param name="context"></param>
    public void OnSprint(InputAction.CallbackContext context)
    {
      sprinting = context.ReadValueAsButton();
    }

    /// <summary>
    /// Flip player
    /// </summary>
    void Flip()
    {
      isFacingRight = !isFacingRight;
      Vector3 flip = transform.localScale;
      // Only x is negated, so the y scale used for sizing is unchanged.
      flip.x *= -1f;
      transform.localScale = flip;
    }

    // Methodes
    // Awake is called when the script instance is loaded
    private void Awake()
    {
      //Get players components
      playerInput         = GetComponent<PlayerInput>();
      character           = GetComponent<Rigidbody2D>();

      if (!rotation)
      {
        character.constraints = RigidbodyConstraints2D.FreezeRotation;
      }

      //Set players input settingss
      
      Vector3 char_SIZE = character.gameObject.transform.localScale;
      // Ray length is a fifth of the vertical scale, e.g. scale 2 gives 0.4 units down from the
      // pivot, so the pivot must sit within that distance of the ground.
      checkRedius = char_SIZE.y * 0.2f;
      // Scaled once here, so a scale of 3 turns speed 1 into 3 and jumping power 2 into 6.
      speed *= char_SIZE.y;
      jumpingPower *= char_SIZE.y;
      // An empty mask falls back to the layer named "Ground".
      if (groundLayer.value == 0)
      {
        groundLayer = LayerMask.GetMask("Ground");
      }
    }
    /// <summary>
    /// Runs every frame
    /// </summary>
    void Update()
    {
      // Subscribing is retried every frame until PlayerInput is active; OnDisable clears the flag
      // so re-enabling subscribes again.
      if (!playerInputHasBeenInit)
      { InitPlayerInput(); }
      

      // Player movement checks
      //Check if character is off the ground 
      if (IsGrounded() || airControl)
      {     
        movment = move.x * speed;
        // Apply move modifier 
        if (sprinting && movment != 0 && !crouching)
        {
          movment *= sprintMod;
        }
        //Apply movment to players velocity 
        targetVelocity = new Vector2(movment,character.velocity.y );
        // The velocity field carries SmoothDamp's state between frames, so it must stay dedicated
        // to this smoothing.
        character.velocity = Vector2.SmoothDamp(character.velocity, targetVelocity, ref velocity, movmentSmothing); 
      }

      // Zero movement keeps the current facing.
      if (!isFacingRight && movment > 0f)
      {
        Flip();
      }
      else if (isFacingRight && movment < 0f)
      {
        Flip();
      }
      


    }
    /// <summary>
    /// Unsubscribe from callbacks
    /// </summary>
    private void OnDisable()
    {
      // These must match the handlers added in InitPlayerInput, or re-enabling would add a second
      // copy and each input would be handled twice.
      playerInput.actions["Move"].performed -= OnMove;
      playerInput.actions["Move"].canceled -= OnMove;

      playerInput.actions["Jump"].performed -= OnJump;
      playerInput.actions["Jump"].started -= OnJump;
      playerInput.actions["Jump"].canceled -= OnJump;

      playerInput.actions["Sprint"].performed -= OnSprint;
      playerInput.actions["Sprint"].canceled -= OnSprint;

      playerInputHasBeenInit = false;
    }
    /// <summary>
    /// Init player input callbacks
    /// </summary>
    private void InitPlayerInput()
    {
      if (!playerInput.isActiveAndEnabled)
      {
        // The flag stays false so the next Update tries again.
        return;
      }

      //Subscribe inputs methods to the input action
      playerInput.actions["Move"].performed += OnMove;
      playerInput.actions["Move"].canceled  += OnMove;

      playerInput.actions["Jump"].performed += OnJump;
      playerInput.actions["Jump"].started   += OnJump;
      playerInput.actions["Jump"].canceled  += OnJump;
      
      playerInput.actions["Sprint"].performed += OnSprint;
      playerInput.actions["Sprint"].canceled  += OnSprint;
      playerInputHasBeenInit = true;
    }
}
