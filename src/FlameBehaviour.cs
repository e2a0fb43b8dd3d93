using UnityEngine;

public class FlameBehaviour : MonoBehaviour
{
    public float speed = 3;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(speed*Time.deltaTime, 0, 0);
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // Hitting ground or an enemy removes the projectile; an enemy is destroyed with it.
        if(col.gameObject.tag == "ground")
        {
            Destroy(gameObject);
        }

        if (col.gameObject.tag == "enemy")
        {
            Destroy(col.gameObject);
            Destroy(gameObject);
        }
    }
}
