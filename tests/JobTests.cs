/*
 * Drives the whole program through Host's text commands and checks either the returned screen
 * string or the saved values and components behind it. The scene list and PlayerPrefs are static,
 * so the constructor wipes saved values and resets axis, keys and touches before every test. Most
 * tests load a scene, advance whole frames of 1/60 s and compare fragments of the screen. Run
 * strips the spawner and its first enemy, so the only enemies left are copies of the spawner's
 * prefab that Place puts at a chosen height and speed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The jobs of shared/jobs.md through the start's scenes; one class, so that none runs in parallel.
public class JobTests
{
    public JobTests()
    {
        PlayerPrefs.DeleteAll();
        Do("axis 0", "keys", "touch");
    }

    /// <summary>
    /// Runs every command in order and returns only the last screen; ToList makes all of them run
    /// before Last is taken.
    /// </summary>
    static string Do(params string[] commands) => commands.Select(Host.Do).ToList().Last();
    /// <summary>
    /// -1 is the fallback passed to GetInt, so a result of -1 means the key is absent.
    /// </summary>
    static int Total => PlayerPrefs.GetInt("TotalScore", -1);

    static string Load(int scene, params string[] commands)
    {
        Host.Load(scene);
        return Do(commands);
    }

    // A run with no enemy but those placed; it hands back the enemy prefab.
    static GameObject Run()
    {
        // One frame lets Start run. The destroys below are only queued and take effect at the end
        // of the test's next frame, so the spawner and its enemy still update during that frame.
        Load(1, "frames 1");
        EnemySpawner spawner = Host.Find<EnemySpawner>();
        Object.Destroy(spawner.gameObject);
        Object.Destroy(GameObject.Find("Enemy"));
        return spawner.enemyPrefab;
    }

    static Enemy Place(GameObject prefab, float y, float speed)
    {
        // The copy joins the scene and gets any Awake at once; any Start follows on the next
        // frame.
        Enemy enemy = Object.Instantiate(prefab, new Vector3(0, y, 0), Quaternion.identity).GetComponent<Enemy>();
        enemy.speed = speed;
        return enemy;
    }

    [Fact]
    public void KeysDriveTheShipWithinBounds()
    {
        Load(1, "axis 0.5", "frames 1");
        Assert.Equal(2.5f, Host.Find<Rigidbody2D>().velocity.x);
        Assert.Contains("ship 2.5 -4", Do("axis 1", "frames 60"));
        Assert.Contains("ship -2.5 -4", Do("axis -1", "frames 120"));
    }

    [Fact]
    public void TouchDragPutsTheShipAtTheFinger()
    {
        // Pixel x 810 is viewport 0.75, which maps to world x (2 × 0.75 − 1) × 5 × 1080 / 1920 =
        // 1.40625, shown as 1.41.
        Assert.Contains("ship 1.41 -4", Load(1, "touch 810 960 Began", "frames 1", "touch 810 960 Moved", "frames 1"));
        // The right edge maps to world x 2.8125, but the ship is expected at 2.5, the frame Host
        // gives the player.
        Assert.Contains("ship 2.5 -4", Do("touch 1080 960 Moved", "frames 1"));
        Assert.Contains("ship 2.5 -4", Do("touch 1080 960 Ended", "frames 1", "touch 270 960 Moved", "frames 1"));
    }

    [Fact]
    public void ShipFiresEveryIntervalAndShotsExpire()
    {
        Run();
        Do("frames 30");
        Assert.Equal(1f, GameObject.Find("Projectile").transform.position.y, 3);
        Assert.Contains("Projectile x2", Do("frames 120"));
        PlayerPrefs.SetFloat("FireRate", 0.5f);
        Run();
        Assert.Contains("Projectile x5", Do("frames 150"));
    }

    [Fact]
    public void EnemiesComeInShorteningWavesAndFallStraight()
    {
        PlayerPrefs.SetFloat("FireRate", 0.5f);
        Load(1, "frames 1");
        Object.Destroy(GameObject.Find("Player"));
        Object.Destroy(GameObject.Find("Projectile"));
        Enemy first = Host.Find<Enemy>();
        float x = first.transform.position.x;
        Assert.InRange(x, -2.5f, 2.5f);
        Assert.Contains("Enemy x1", Do("frames 119"));
        Assert.Contains("Enemy x2", Do("frames 1"));
        Assert.Equal((3 - 1.96f) / 0.5f / 1.1f, Engine.objects.Last().GetComponent<Enemy>().speed, 4);
        Assert.Equal(x, first.transform.position.x, 4);
        // The first enemy has fallen for 120 frames, 2 s, since its spawn, so the test expects it
        // 2 × speed below y 5, the top edge of the stub camera.
        Assert.Equal(5 - 2 * first.speed, first.transform.position.y, 3);

        // Under 0.3 the wait is set back to 0.5.
        Host.Load(1);
        Host.Find<EnemySpawner>().spawnRate = 0.3f;
        Assert.Contains("Enemy x2", Do("frames 19"));
        Assert.Equal(0.5f, Host.Find<EnemySpawner>().spawnRate);
    }

    [Fact]
    public void BackgroundsScrollAtEnemySpeedAndLoop()
    {
        Load(1, "frames 1");
        var loopers = Engine.objects.Select(o => o.GetComponent<VerticalBackgroundLooper>()).Where(l => l != null).ToList();
        float speed = Host.Find<Enemy>().speed;
        Assert.All(loopers, l => Assert.Equal(speed, l.speed));
        // Placed just above -10; after one more frame the test expects it back at exactly 10.
        loopers[0].transform.position = new Vector3(0, -9.99f, 0);
        Do("frames 1");
        Assert.Equal(10f, loopers[0].transform.position.y);
        // The second looper started at 10 and has moved for two frames, 1/30 s, since the scene
        // loaded.
        Assert.Equal(10 - speed / 30, loopers[1].transform.position.y, 4);
    }

    [Fact]
    public void ShotsTakeHealthAndKillScores()
    {
        Enemy enemy = Place(Run(), -2, 0);
        enemy.health = 2;
        Assert.DoesNotContain("Projectile", Do("frames 20"));
        Assert.Equal(1, enemy.health);
        string screen = Do("frames 60");
        Assert.DoesNotContain("Enemy", screen);
        Assert.Contains("Boom x1", screen);
        Assert.InRange(Total, 1, 4);
    }

    [Fact]
    public void ScoreIsBankedAndBestIsKeptAcrossRuns()
    {
        PlayerPrefs.SetInt("HighScore", 5);
        PlayerPrefs.SetInt("TotalScore", 10);
        Assert.EndsWith("Skor: 0 | En Yüksek Skor: 5", Load(1, "frames 1"));
        GameManager.instance.AddScore(3);
        Assert.EndsWith("Skor: 3 | En Yüksek Skor: 5", Host.Screen());
        GameManager.instance.AddScore(4);
        Assert.EndsWith("Skor: 7 | En Yüksek Skor: 7", Host.Screen());
        Assert.Equal(17, Total);
        // The next run's GameManager takes over from the destroyed one.
        Assert.EndsWith("Skor: 0 | En Yüksek Skor: 7", Load(1, "frames 1"));
    }

    [Fact]
    public void EnemiesTouchingTheShipOrPassingTheBottomEndTheRun()
    {
        // The enemy sits 0.8 above the ship at -4, within the summed default radii of 0.5 + 0.5,
        // so the two circles touch on the first frame.
        Place(Run(), -3.2f, 0);
        string screen = Do("frames 2");
        Assert.DoesNotContain("ship", screen);
        Assert.DoesNotContain("Enemy", screen);
        Assert.Contains("Boom x2", screen);

        GameObject prefab = Run();
        // Here the enemy is 1.2 below the ship, beyond the summed radii of 1.0, so it does not
        // touch the ship.
        Place(prefab, -5.2f, 3);
        Assert.DoesNotContain("ship", Do("frames 2"));
        Place(prefab, -5.2f, 3);
        Assert.StartsWith("Assets/Scenes/Game", Do("frames 60"));
        Assert.StartsWith("Assets/Scenes/Menu", Do("frames 1"));
    }

    [Fact]
    public void SceneButtonsOpenScenesInTheBuildSettings()
    {
        // At 1/60 s a frame, the change is expected after exactly 60 frames, one second.
        Assert.StartsWith("Assets/Scenes/Menu", Load(0, "frames 1", "scene Upgrade", "frames 59"));
        Assert.StartsWith("Assets/Scenes/Upgrade", Do("frames 1"));
        // A name that is not in the build settings is expected to leave the shop open.
        Assert.StartsWith("Assets/Scenes/Upgrade", Do("scene Nowhere", "frames 120"));
    }

    [Fact]
    public void ShopSpendsPointsOnAShorterIntervalDownToTheFloor()
    {
        Assert.EndsWith("Toplam Puan: 100 | Ateş Etme Süresi: 1.0s | upgrade button off", Load(2, "frames 1"));
        PlayerPrefs.SetInt("TotalScore", 500);
        Assert.EndsWith("300 | Ateş Etme Süresi: 0.9s | upgrade button on", Load(2, "frames 1", "upgrade", "frames 1"));
        Assert.EndsWith("78 | Ateş Etme Süresi: 0.8s | upgrade button off", Do("upgrade", "frames 1"));

        PlayerPrefs.SetInt("TotalScore", 10000);
        PlayerPrefs.SetFloat("FireRate", 0.4f);
        Assert.EndsWith("9500 | Ateş Etme Süresi: 0.3s | upgrade button off", Load(2, "frames 1", "upgrade", "frames 1"));
    }

    [Fact]
    public void SavedDataIsWipedFromTheSecondResetOrByDeleteWithJ()
    {
        PlayerPrefs.SetInt("TotalScore", 50);
        Load(0, "frames 1", "reset");
        Assert.Equal(50, Total);
        Do("reset");
        Assert.Equal(-1, Total);

        PlayerPrefs.SetInt("TotalScore", 50);
        Load(2, "keys Delete", "frames 1");
        Assert.Equal(50, Total);
        Do("keys Delete J", "frames 1");
        Assert.Equal(-1, Total);
    }
}
