/*
 * Moves the player sideways from the Horizontal axis or a single-finger drag and clamps x to the
 * view, or to ±frame. Fires projectiles on a repeating timer whose period is the saved FireRate.
 * When an Enemy sets lose, the next Update destroys the player and spawns the explosion prefab.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public float speed = 5f;
    private Rigidbody2D rb;
    private float minX, maxX;
    public float frame;
    public GameObject projectilePrefab;
    public float fireTime;
    public bool lose;
    public GameObject boom;
    private bool isDragging = false;

    private void Awake()
    {
        lose = false;
    }

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();

        minX = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0)).x;
        maxX = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 0)).x;
         if (maxX > frame)
        {
            // The limits are computed the same way as in EnemySpawner.
            maxX = frame; minX = -1 * frame;
        }
        float fireRate = PlayerPrefs.GetFloat("FireRate", 1f); // Kayıtlı değeri al, önceki ateş etme süresi silinirse 1 sn saniyesi olsun
        // InvokeRepeating reads the period only here, so a FireRate saved later takes effect only
        // after Start runs again.
        InvokeRepeating("Projectile", 0f, fireRate); // Yeni süreyi tekrar güncelle
    }

    void Update()
    {   
        HandleTouchDrag();
        // Karakter hareketi
        float moveInput = Input.GetAxis("Horizontal");
        // Only x velocity is driven, and y keeps whatever the Rigidbody2D already has.
        rb.velocity = new Vector2(moveInput * speed, rb.velocity.y);
        
        // The clamp runs after the drag, so a touch cannot place the player outside minX to maxX.
        float xPosition = Mathf.Clamp(transform.position.x, minX, maxX);
        
        transform.position = new Vector3(xPosition, transform.position.y, transform.position.z);

        if (lose){
            Destroy(gameObject);
            Instantiate(boom, transform.position, transform.rotation);
        }
    }
    void HandleTouchDrag()
    {        
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            // Only the x of the converted touch position is used.
            Vector3 touchPosition = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 0));

            if (touch.phase == TouchPhase.Began)
            {
                isDragging = true;
            }
            else if (touch.phase == TouchPhase.Moved && isDragging)
            {
                // The player's x snaps to the finger's x rather than moving by the drag offset.
                transform.position = new Vector3(touchPosition.x, transform.position.y, transform.position.z);
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                isDragging = false;
            }
        }
    }
    void Projectile()
    {
        Instantiate(projectilePrefab,transform.position, Quaternion.identity);
    }
    
}
