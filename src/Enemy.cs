/*
 * Moves an enemy straight down while it spins, and ends the run when it falls past the bottom of
 * the view or touches the object named "Player". Hits from objects tagged "Projectile" lower its
 * health, and at zero or below it awards random points through GameManager, removes itself and
 * spawns its explosion prefab. Ending the run sets the player's lose flag, which PlayerController
 * acts on; if no player was found, scene 0 is loaded through LevelLoader.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public float speed = 3f;
    public int health = 1; 
    private GameObject player;
    private float limitY;
    public GameObject boom;
    private float turnSpeed;

    void Start()
    {
        player = GameObject.Find("Player");
        // World y of the camera's bottom edge, used as the line the enemy must not pass.
        limitY = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, Camera.main.nearClipPlane)).y;
        // The integer overload of Random.Range excludes the upper bound, so the spin is a whole
        // number from -100 to 99 degrees per second.
        turnSpeed = Random.Range(-100, 100);
    }

    void Update()
    {
        // Space.World keeps the fall straight down even while the sprite rotates.
        transform.Translate(Vector3.down * speed * Time.deltaTime, Space.World);
        transform.Rotate(0, 0, turnSpeed * Time.deltaTime);
        if (transform.position.y < limitY)
        {        
            FinishGame();
        }
        
    }
    void OnTriggerEnter2D(Collider2D other)
    {
         if (other.CompareTag("Projectile")) 
        {
            Destroy(other.gameObject);
            health--; // Her çarpmada can azalsın

            if (health <= 0) 
            {
                DestroyThis(); // Can sıfırlanırsa öldür
            }
        }
        if (player != null && other.gameObject == player)
        {
            FinishGame();
        }
    }

    private void FinishGame()
    {
        if (player != null)
        {
            player.GetComponent<PlayerController>().lose = true;
            DestroyThis();
        }
        else
        {
            LevelLoader.instance.OpenLevel(0);
            Destroy(gameObject);
        }
    }
    private void DestroyThis()
    {
        if (GameManager.instance != null)
        {
            // The integer overload excludes the upper bound, so each kill adds 1 to 4 points.
            GameManager.instance.AddScore(Random.Range(1,5));
        }
        Destroy(gameObject);
        // Destroy takes effect only at the end of the frame, so the transform can still be read
        // here.
        Instantiate(boom, transform.position, transform.rotation);
    }
}
