/*
 * Moves this object along its local x axis every frame. While the player is right of the launch
 * point and within range, it throws a goblet each time a wait-second countdown runs out, aimed at
 * the player with random spread. Touching the player ends the game through the GameManager.
 */
using UnityEngine;

public class DionysusBehaviour : MonoBehaviour
{
    public GameObject player;
    public GameObject launchPoint;
    public GameManager gm;
    public GameObject goblet;

    float dist;
    public float speed;
    public float range;
    float counter;
    bool weee;

    public float wait = 2.0f;
    public float deviate = 10;

    // Start is called before the first frame update
    void Start()
    {
        counter = wait;
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(speed*Time.deltaTime, 0, 0);

        counter -= Time.deltaTime;

        Debug.DrawLine(launchPoint.transform.position,
            new Vector3(launchPoint.transform.position.x + range, launchPoint.transform.position.y, launchPoint.transform.position.z));

        if(player.transform.position.x > launchPoint.transform.position.x){

            if(player.transform.position.x < launchPoint.transform.position.x+range)
            {
                if(counter < 0)
                {
                    // Atan2 gives the player's direction from the launch point in radians,
                    // converted to degrees; a player 3 right and 3 up gives 45.
                    float angle = Mathf.Atan2(player.transform.position.y - launchPoint.transform.position.y,
                        player.transform.position.x - launchPoint.transform.position.x)*180/Mathf.PI;

                    // With angle 45 and deviate 10 the throw angle falls between 35 and 55.
                    float relativeAngle = Random.Range((int)angle-deviate, (int)angle+deviate);
                    launchPoint.transform.eulerAngles = new Vector3(0, 0, relativeAngle);
                    GetComponent<Animator>().SetBool("hit", true);
                    Instantiate(goblet, launchPoint.transform.position,launchPoint.transform.rotation);

                    // The counter resets only after a throw, so it keeps falling while the player
                    // is out of range and the next throw comes as soon as the player enters it.
                    counter = wait;
                }
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "player")
        {
            gm.GameOver("Dionysus catched you.");
        }
    }


}
