/*
 * Spawns enemies at a random x along the top edge of the view, on a coroutine loop whose interval
 * shrinks with each spawn. Each new enemy's fall speed comes from the current interval and the
 * saved FireRate. That speed is copied to both scrolling backgrounds so they keep pace with the
 * enemies.
 */
using UnityEngine;
using System.Collections;

public class EnemySpawner : MonoBehaviour
{
    public GameObject enemyPrefab; 
    public float spawnRate = 2f;   
    private float minX, maxX;
    public float frame;
    public GameObject background1;
    public GameObject background2;
    void Start()
    {
        minX = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0)).x;
        maxX = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 0)).x;
        if (maxX > frame)
        {
            // When the view is wider than frame, spawns are limited to the range -frame to frame.
            maxX = frame; minX = -1 * frame;
        }
        StartCoroutine(SpawnEnemies());
        // Uses the same formula as the enemy speed in SpawnEnemy.
        background1.GetComponent<VerticalBackgroundLooper>().speed  =  (3 - spawnRate) / PlayerPrefs.GetFloat("FireRate",1f) / 1.1f;
    }

    IEnumerator SpawnEnemies()
    {
        while (true)
        {   
            SpawnEnemy();
            yield return new WaitForSeconds(spawnRate);
            // For example, 2 s becomes 1.96 s after one spawn, and once the interval drops below
            // 0.3 it is set back to 0.5.
            spawnRate *= 0.98f;
            if (spawnRate < 0.3f){
                spawnRate = 0.5f;
            }
               
           
        }
    }

    void SpawnEnemy()
    {
         float randomX = Random.Range(minX, maxX);
        float spawnY = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, 0)).y; 
        Vector3 spawnPosition = new Vector3(randomX, spawnY, 0);

        Enemy enemy = Instantiate(enemyPrefab, spawnPosition, Quaternion.identity).GetComponent<Enemy>();
        // A shorter interval gives faster enemies: with spawnRate 2 and FireRate 1, speed = (3 -
        // 2) / 1 / 1.1 ≈ 0.91.
        enemy.speed = (3 - spawnRate) / PlayerPrefs.GetFloat("FireRate",1f) / 1.1f;

        background1.GetComponent<VerticalBackgroundLooper>().speed = enemy.speed;
        background2.GetComponent<VerticalBackgroundLooper>().speed = enemy.speed;
    }
}
