using UnityEngine;

/// <summary>
/// Moves the character from the horizontal axis, jumps on W or Up, and fires a flame with J at the
/// cost of one life. Jumping needs OnGround and not blocked, which MinotaurBehaviour sets while
/// touching the player.
/// </summary>
public class PlayerController : MonoBehaviour
{

    public float speed = 1;
    public float jumpVel = 2;
    bool OnGround;
    int groundContacts;
    public GameObject flame;
    public GameManager gm;
    public bool blocked;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        float move = Input.GetAxisRaw("Horizontal");

        GetComponent<Animator>().SetFloat("motion", Mathf.Abs(move));

        // Because speed is changed from outside by the nymph and minotaur, this one line applies
        // their slowing or stopping.
        transform.Translate(move * speed * Time.deltaTime, 0, 0);

        if(move > 0)
        {
            GetComponent<SpriteRenderer>().flipX = false;
        }else if(move < 0)
        {
            GetComponent<SpriteRenderer>().flipX = true;
        }

        // The freeze check blocks firing while paused or after the game ends; firing with one life
        // left calls GameOver.
        if (Input.GetKeyDown(KeyCode.J) && !gm.freeze)
        {
            Instantiate(flame, transform.position, transform.rotation);
            gm.LostALife();
        }
    }

    private void FixedUpdate()
    {
        if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
        {
            if (OnGround && !blocked)
            {
                // Adds jumpVel to the current vertical velocity; clearing OnGround right after
                // means holding W over several physics steps adds it only once.
                GetComponent<Rigidbody2D>().velocity += new Vector2(0, jumpVel);

                OnGround = false;
                GetComponent<Animator>().SetBool("jump", true);
                Debug.Log("On Air");
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if(col.gameObject.tag == "ground")
        {
            groundContacts++;
            OnGround = true;
            GetComponent<Animator>().SetBool("jump", false);
            Debug.Log("On Ground");
        }

        if(col.gameObject.tag == "goodie")
        {
            // Only a goodie named liquid_fire restores a life, but every goodie touched is
            // destroyed.
            if (col.gameObject.name == "liquid_fire")
            {
                gm.GetALife();

                Debug.Log("Replenished!");
            }
            Destroy(col.gameObject);
            
        }
    }

    private void OnCollisionExit2D(Collision2D col)
    {
        // OnGround clears only when no ground collider is still touching.
        if (col.gameObject.tag == "ground" && --groundContacts == 0)
        {
            OnGround = false;
            GetComponent<Animator>().SetBool("jump", true);
            Debug.Log("On Air");
        }
    }
}
