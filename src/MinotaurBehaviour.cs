using UnityEngine;

/// <summary>
/// Runs a two-state enemy. While idle it paces within 5 units either side of Target's x and attacks
/// once the player is closer than minDist. It then charges at attackSpeed until it is more than
/// maxDist from Target, and turns back to idle. Touching the player stops and blocks it, and
/// leaving contact or being destroyed restores the speed read at Start.
/// </summary>
public class MinotaurBehaviour : MonoBehaviour
{
    public GameObject player;
    public GameObject Target;

    public float maxDist = 10;
    public float minDist = 2;
    public float moveSpeed = -2;
    public float attackSpeed = -7;
    float speed;
    float playerSpeed;

    float rightLimit;
    float leftLimit;

    enum State
    {
        idle,
        attack
    }
    State state;
    // Start is called before the first frame update
    void Start()
    {
        state = State.idle;
        rightLimit = Target.transform.position.x + 5;
        leftLimit = Target.transform.position.x - 5;
        speed = moveSpeed;
        // Read once here, so releasing the player always writes back this value, replacing
        // whatever speed the player has at that time.
        playerSpeed = player.GetComponent<PlayerController>().speed;
    }

    // Update is called once per frame
    void Update()
    {
        switch (state)
        {
            case State.idle:
                float dist = Vector3.Distance(transform.position, player.transform.position);

                transform.Translate(speed*Time.deltaTime, 0, 0);

                // With Target at x 10 the limits are 5 and 15; passing below 5 with default
                // moveSpeed sets speed to 2 and flips the sprite.
                if (transform.position.x < leftLimit)
                {
                    speed = -moveSpeed;
                    GetComponent<SpriteRenderer>().flipX = true;
                }else if (transform.position.x > rightLimit)
                {
                    speed = moveSpeed;
                    GetComponent<SpriteRenderer>().flipX = false;
                }

                if (dist < minDist)
                {
                    state = State.attack;
                    Debug.Log("Attack!!");
                }
                break;

            case State.attack:
                GetComponent<Animator>().SetBool("isAttack", true);
                GetComponent<SpriteRenderer>().flipX = false;

                float attDist = Vector3.Distance(transform.position, Target.transform.position);
                // The charge always uses attackSpeed, so it heads the same way regardless of which
                // way the idle pacing was going.
                speed = attackSpeed;

                transform.Translate(speed * Time.deltaTime, 0, 0);

                if(attDist > maxDist)
                {
                    speed = -speed;
                    // This step is not scaled by deltaTime: with default attackSpeed -7 the speed
                    // becomes 7 and the minotaur moves 7 units in one frame. Idle keeps that speed
                    // until a pacing limit resets it.
                    transform.Translate(speed, 0, 0);
                    GetComponent<SpriteRenderer>().flipX = true;
                    GetComponent<Animator>().SetBool("isAttack", false);
                    state = State.idle;
                }


                break;


        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "player")
        {
            player.GetComponent<PlayerController>().speed = 0;
            player.GetComponent<PlayerController>().blocked = true;
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "player")
        {
            player.GetComponent<PlayerController>().speed = playerSpeed;
            player.GetComponent<PlayerController>().blocked = false;
        }
    }

    private void OnDestroy()
    {
        // Restores only while still blocked, so destroying a minotaur that is not touching the
        // player leaves the player's speed alone.
        if (player != null && player.GetComponent<PlayerController>().blocked)
        {
            player.GetComponent<PlayerController>().speed = playerSpeed;
            player.GetComponent<PlayerController>().blocked = false;
        }
    }
}
