/*
 * Flies along its local up axis at speed and is destroyed after lifeTime seconds, unless an Enemy
 * destroys it first on contact.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    public float speed = 10f;
    public float lifeTime = 2f;

    void Start()
    {
        Destroy(gameObject, lifeTime);
    }

    void Update()
    {
        transform.Translate(Vector2.up * speed * Time.deltaTime);
    }
}
