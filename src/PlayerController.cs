/*
 * Runs the endless-runner player. Each frame it checks for ground with an overlap circle and sets
 * horizontal speed from GlobalVariables.gameSpeed. Jumps are buffered and get a grace period after
 * leaving the ground, and holding the button keeps the jump going while it spends the shared
 * energy pool. Takeoff and landing switch sounds through AudioManager, and the animator is fed
 * every frame. Energy potions refill the pool, while death saves the best score and loads the
 * GameOver scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{
    
    public float jumpforce;

    public int jump;

    public float movespeed;
    private bool jumpStarted;

    private Rigidbody2D playerbody;

    public bool isGrounded;

    public LayerMask whatIsGround;

    private Animator myAnimator;

    public float jumptime;

    private float jumptimeCounter;

    public Transform groundCheck;

    public float groundCheckRadius;

    public float beforex;

    public float afterx;

    public float jumpRememberTime;
    private float jumpPressedTime;

    public float groundRememberTime;
    private float groundedTime;

    public float energyTimes;
    public float energyPotionTimes;

    public GameObject gameOverCanvas;
    // Start is called before the first frame update
    private void Start()
    {
        AudioManager.Instance.Play("backgroundmusic");
        playerbody = GetComponent<Rigidbody2D>();

        myAnimator = GetComponent<Animator>();

        jumptimeCounter = jumptime;
        // Energy is measured in seconds of held jump, for example energyTimes 3 and jumptime 0.25
        // give 0.75.
        GlobalVariables.actualEnergy = energyTimes*jumptimeCounter;
        GlobalVariables.currentEnergy = GlobalVariables.actualEnergy;

        GlobalVariables.startSpeed = movespeed;
        GlobalVariables.currentState = 3;
        // Removing ads on game play
        gameObject.GetComponent<AdsManager>().HideBannerAd();
    }

    // Update is called once per frame
    private void Update()
    {
        isGrounded = Physics2D.OverlapCircle(groundCheck.position, groundCheckRadius, whatIsGround);

        // The jump field acts as an airborne flag, so these sounds switch only on the first frame
        // after leaving the ground.
        if (isGrounded == false && jump == 0)
        {
            AudioManager.Instance.Stop("running");
            AudioManager.Instance.Stop("kidland");
            jump = 1;
            AudioManager.Instance.Play("kidjump");

        }
        else if (isGrounded == true)
        {
            // Landing sounds play only on a grounded frame that follows airborne ones and has a
            // vertical speed below 0.5.
            if (playerbody.velocity.y < 0.5f && jump == 1)
            {
                AudioManager.Instance.Stop("kidjump");
                AudioManager.Instance.Play("kidland");
                AudioManager.Instance.Play("running");
            }

            jump = 0;
            jumptimeCounter = jumptime;
            // Takeoff resets afterx to 0, so it records the x of the first grounded frame after a
            // jump, paired with beforex.
            if (afterx == 0)
            {
                afterx = playerbody.position.x;
            }
            groundedTime = groundRememberTime;
        }
        // The horizontal speed always comes from gameSpeed, and movespeed is only copied into
        // startSpeed.
        playerbody.velocity = new Vector2(GlobalVariables.gameSpeed, playerbody.velocity.y);


        // Both timers count down, so a press made up to jumpRememberTime before landing, or up to
        // groundRememberTime after leaving ground, still jumps.
        jumpPressedTime -= Time.deltaTime;

        groundedTime -= Time.deltaTime;

        if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetMouseButtonDown(0))
        {
            jumpPressedTime = jumpRememberTime;
        }
        if (jumpPressedTime > 0 && groundedTime > 0)
        {
            // Clearing both timers stops one press or one grounded spell from starting a second
            // jump.
            jumpPressedTime = 0;
            groundedTime = 0;
            beforex = playerbody.position.x;
            afterx = 0;
            playerbody.velocity = new Vector2(playerbody.velocity.x, jumpforce);
            jumpStarted = true;
            Debug.Log("Jump= "  + jump);
        } 

        if (Input.GetKeyUp(KeyCode.UpArrow) || Input.GetMouseButtonUp(0))
        {
           jumptimeCounter = 0;
            jumpStarted = false;
        }

        if (Input.GetKey(KeyCode.UpArrow) || Input.GetMouseButton(0))
        {
            if (jumpStarted == true)
            {


                // Each held frame sets the upward speed back to jumpforce and spends the same time
                // from jumptimeCounter and from energy, so gravity takes over when either runs
                // out.
                if (jumptimeCounter > 0 && GlobalVariables.currentEnergy>0)
                {
                    playerbody.velocity = new Vector2(playerbody.velocity.x, jumpforce);
                    jumptimeCounter -= Time.deltaTime;
                    GlobalVariables.currentEnergy -= Time.deltaTime;
                }

            }



        }

        myAnimator.SetInteger("Jump", jump);

        myAnimator.SetFloat("fallspeed", Mathf.Abs(playerbody.velocity.y));

        myAnimator.SetBool("IsGrounded", isGrounded);
        Debug.Log(jump);
    }
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag.Equals("energypotion"))
        {
            col.gameObject.SetActive(false);
            if (GlobalVariables.currentEnergy < GlobalVariables.actualEnergy)
            {
                // The bound is checked only before adding, for example energy 0.6 with a maximum
                // of 0.75 and energyPotionTimes 3 becomes 0.85.
                GlobalVariables.currentEnergy += GlobalVariables.actualEnergy / energyPotionTimes;
            }
        }

        else if (col.gameObject.tag.Equals("death"))
        {
            if (GlobalVariables.currentScore > GlobalVariables.BestScore)
            {
                GlobalVariables.BestScore = GlobalVariables.currentScore;
                // The best score is saved in PlayerPrefs under "BestScore".
                PlayerPrefs.SetInt("BestScore", GlobalVariables.BestScore);
            }
            gameObject.GetComponent<AdsManager>().ShowBannerAd();
            Invoke("Dead", 0);
        }

    }

    void Dead()
    {
        
        gameObject.SetActive(false);
        AudioManager.Instance.Stop("backgroundmusic");
        AudioManager.Instance.Stop("running");
        // Loading gameovver screen
        SceneManager.LoadScene("GameOver");
    }
}
