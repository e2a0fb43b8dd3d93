using UnityEngine;

/// <summary>
/// Slows the player to a third of its Start speed while it is inside this trigger, and restores
/// that speed on exit or when this object is destroyed. The attack animation on self toggles for
/// any collider, not only the player.
/// </summary>
public class NymphBehaviour : MonoBehaviour
{
    public GameObject player;
    public GameObject self;
    float initSpeed;
    float slowSpeed;
    // Start is called before the first frame update
    void Start()
    {
        initSpeed = player.GetComponent<PlayerController>().speed;
        // A starting speed of 3 gives a slowed speed of 1.
        slowSpeed = initSpeed / 3;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        self.GetComponent<Animator>().SetBool("isAttack", true);

        if (collision.gameObject.tag == "player")
        {
            player.GetComponent<PlayerController>().speed = slowSpeed;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        self.GetComponent<Animator>().SetBool("isAttack", false);
        if (collision.gameObject.tag == "player")
        {
            player.GetComponent<PlayerController>().speed = initSpeed;
        }
    }

    private void OnDestroy()
    {
        if(player != null)
        {
            player.GetComponent<PlayerController>().speed = initSpeed;
        }
    }
}
