using UnityEngine;

public class GobletBehaviour : MonoBehaviour
{
    public float speed = 2;

    GameManager gm;
    // Start is called before the first frame update
    void Start()
    {
        // Looks up the manager by object name, so the scene needs an object named AppManager with
        // a GameManager.
        gm = GameObject.Find("AppManager").GetComponent<GameManager>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!gm.freeze) 
        {
            // Moves along its own rotated x axis, so the heading comes from the spawn rotation.
            transform.Translate(speed * Time.deltaTime, 0, 0);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "player")
        {
            gm.LostALife();
            Destroy(gameObject);
        }
    }
}
