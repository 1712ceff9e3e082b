/*
 * Moves a CharacterController-driven body each frame from player input: MoveStateHandler picks a
 * movement state and speed multiplier, MoveHandler applies horizontal motion, jumps, gravity and
 * crouch scaling, and SlideHandler pushes the body along a stored velocity while a slide timer
 * runs. isGrounded is refreshed only after all three handlers run, so they act on the previous
 * frame's ground check. The handlers pass state to each other through shared fields such as
 * speedMult, slideTime, slideEndCrouch and currentVelocity.
 */
using UnityEngine;

public class Move : MonoBehaviour
{
    private float speedMult = 1f;
    public float baseSpeed = 8f;
    public float gravity = -20f;
    public float jumpHeight = 2f;
    public float walkMult = 1f;
    public float sprintMult = 1.5f;
    public float crouchMult = 0.5f;
    public float airStrafe = 10f;
    public CharacterController controller;

    private int jumpAmount = 2;
    public float crouchYMult = 0.5f;
    private float startYMult = 1f;
    

    private Vector3 readVelocity;

    //states
    private float speed;
    public float timeToWait;
    private int timeToWaitInt;
    private float slideTime;
    private bool slideEndCrouch;

    public MovementState state;
    public enum MovementState
    {
        sliding,
        crouching,
        sprinting,
        walking,
        air
    }

    //movement
    private Vector3 currentVelocity;
    private Vector3 finalVelocity;
    private Vector3 slideStartVelocity;

    //ground check
    public Transform groundCheck;
    public float groundDistance = 0.5f;
    public LayerMask groundMask;

    Vector3 velocity;
    bool isGrounded;

     // Start is called before the first frame update
    void Start()
    {
        startYMult = transform.localScale.y;
    }

    // Update is called once per frame
    void Update()
    {
        MoveStateHandler();
        MoveHandler();
        SlideHandler();
        // This sphere check feeds the next frame's handlers, because they have already run this
        // frame.
        isGrounded = Physics.CheckSphere(groundCheck.position, groundDistance, groundMask);

        if(isGrounded && velocity.y < 0)
        {
            //this is to ground the player to the floor better, gravity acceleration will build up result in lots of jitters if player is set to 0 exactly
            velocity.y = -5f;
        }
        if(controller.transform.position.y < -50f)
        {
            // The controller is disabled around the teleport because an enabled
            // CharacterController can override a direct position change.
            controller.enabled = false;
            controller.transform.position = new Vector3(0f, 5f, 0f);
            controller.enabled = true;
        }
        
    }
    private void MoveStateHandler()
    {
        //Check if the player is in crouch/sprint state
        if(isGrounded && Input.GetButton("Sprint") && Input.GetButtonDown("Crouch"))
        {
            // readVelocity holds the last move vector from MoveHandler. On the ground, that is
            // already scaled by speed and clamped to 10.
            slideStartVelocity = readVelocity;
            slideTime = 10f;
        }
        else if(slideTime > 0)
        {
            // While a slide runs, grounded input movement is zeroed, and SlideHandler sets the
            // sliding state.
            speedMult = 0;
        }
        else if(isGrounded && Input.GetButton("Crouch") || slideEndCrouch)
        {
            state = MovementState.crouching;
            speedMult = crouchMult;
        }
        else if(isGrounded && Input.GetButton("Sprint"))
        {
            state = MovementState.sprinting;
            speedMult = sprintMult;
        }
        else if(isGrounded)
        {
            state = MovementState.walking;
            speedMult = walkMult;
        }
        else
        {
            // speedMult keeps whatever value the last grounded state set.
            state = MovementState.air;
        }

        
    }

    private void MoveHandler()
    {
        speed = speedMult * baseSpeed;

        //get player movement direction
        float x = Input.GetAxis("Horizontal");
        float z = Input.GetAxis("Vertical");

        Vector3 move = transform.right * x + transform.forward * z;

        //check state
        if(isGrounded)
        {
            move *= speed;
            // A full sprint gives 1.5 * 8 = 12, which this clamp cuts to 10.
            move = Vector3.ClampMagnitude(move, 10f);
            controller.Move(move * Time.deltaTime);

            // The controller's measured velocity after this move becomes the momentum carried into
            // the air.
            currentVelocity = controller.velocity;
        }
        else if(Input.GetButtonDown("Jump") && jumpAmount > 0)
        {
            //air jump with air strafe
            currentVelocity += move * speed * 0.2f * airStrafe;
            currentVelocity = Vector3.ClampMagnitude(currentVelocity, 10f);
            controller.Move(currentVelocity * Time.deltaTime);
        }
        else if(!Input.GetButtonDown("Jump"))
        {
            //normal midair friction
            finalVelocity = currentVelocity + move * airStrafe;
            finalVelocity = Vector3.ClampMagnitude(finalVelocity, 10f);
            controller.Move(finalVelocity * Time.deltaTime);
        }

        readVelocity = move;
        

        //check if player wants to jump and is grounded
        if(Input.GetButtonDown("Jump") && isGrounded)
        {
            // With jumpHeight 2 and gravity -20, this is sqrt(80), about 8.94.
            velocity.y = Mathf.Sqrt(jumpHeight * -2f * gravity);
        }
        else if(Input.GetButtonDown("Jump") && jumpAmount > 0)
        {
            // An air jump aims 1.2 times higher: sqrt(96), about 9.80. It also spends one of the
            // two jumps.
            velocity.y = Mathf.Sqrt(jumpHeight * 1.2f * -2f * gravity);
            jumpAmount--;
        }

        if(isGrounded)
        {
            // Landing restores both air jumps.
            jumpAmount = 2;
        }

        if(isGrounded)
        {
            controller.stepOffset = .5f;   
        }
        else
        {
            controller.stepOffset = 1f;   
        }

        

        // velocity.y keeps building up every frame, and the grounded reset in Update is the only
        // thing that caps it.
        velocity.y += gravity * Time.deltaTime;

        //using a seperate controller.move function, because character controller is meh and his velocity is different than just moving
        controller.Move(velocity * Time.deltaTime);

        

        if(state == MovementState.crouching || slideTime > 0)
        {
            transform.localScale = new Vector3(transform.localScale.x, crouchYMult, transform.localScale.z);
        }
        else
        {
            transform.localScale = new Vector3(transform.localScale.x, startYMult, transform.localScale.z);
        }
    }

    private void SlideHandler()
    {
        if(slideTime > 0)
        {
            state = MovementState.sliding;
            speedMult = 0;
            
            // The push starts at 3 times slideStartVelocity (10 * 0.3) and fades as the timer
            // drops.
            controller.Move(slideStartVelocity * Time.deltaTime * (slideTime * .3f));
            // At 30 units per second, a slide from 10 lasts about a third of a second.
            slideTime -= 30 * Time.deltaTime;
        }

        

        // The timer almost always passes below zero rather than landing on it, so crouch stays
        // locked on until Sprint is pressed.
        if(slideTime < 0)
        {
            slideEndCrouch = true;
        }

        if(Input.GetButtonDown("Sprint"))
        {
            // Pressing Sprint cancels any slide and releases the post-slide crouch.
            slideTime = 0f;
            slideEndCrouch = false;
        }
    }
}
