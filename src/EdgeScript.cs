using UnityEngine;

public class EdgeScript : MonoBehaviour
{
    public GameObject player;
    public GameObject god;
    public GameManager gm;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Both checks run independently, so whichever tagged object touches the edge first decides win
    /// or loss.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "player")
        {
            gm.Won();
        }

        if (collision.gameObject.tag == "god")
        {
            gm.GameOver("Dionysus was faster than you.");
        }
    }
}
