// The start: it builds the scenes in code and plays them from typed commands, as Unity's host would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public static class Host
{
    /// <summary>
    /// Registers the scenes in build order: index 0 is the menu, 1 the game and 2 the upgrade shop.
    /// Load(0) in Main, the paths printed by Screen, and the tests' Load(1) and Load(2) all rely on
    /// this order.
    /// </summary>
    static Host()
    {
        Engine.buildSettings.Add(("Assets/Scenes/Menu.unity", Menu));
        Engine.buildSettings.Add(("Assets/Scenes/Game.unity", Game));
        Engine.buildSettings.Add(("Assets/Scenes/Upgrade.unity", Upgrade));
    }

    public static void Main()
    {
        Load(0);
        Console.WriteLine(Screen());
        // Reads until the end of input, when ReadLine gives null, and prints the screen after each
        // command.
        for (string line; (line = Console.ReadLine()) != null;)
            Console.WriteLine(Do(line));
    }

    public static void Load(int scene) => Engine.Load(scene);

    public static T Find<T>() => Engine.objects.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);

    /// <summary>
    /// The new object is already in the scene, so AddComponent sends Awake at once, before the
    /// caller assigns any field; any Awake on LevelLoader therefore runs while transition is still
    /// unset.
    /// </summary>
    static T Make<T>(string name, float y = 0) where T : Component, new()
    {
        GameObject o = new GameObject(name);
        o.transform.position = new Vector3(0, y, 0);
        return o.AddComponent<T>();
    }

    // Every scene's camera and transition.
    static void Common()
    {
        Make<Camera>("Camera");
        LevelLoader loader = Make<LevelLoader>("LevelLoader");
        loader.transition = loader.gameObject.AddComponent<Animator>();
    }

    static void Menu()
    {
        Common();
        Make<SceneChanger>("SceneChanger");
        Make<ResetGame>("ResetGame");
    }

    static void Game()
    {
        Common();
        // Boom is a blank placeholder for the explosion art.
        GameObject boom = Engine.Prefab("Boom"), enemy = Engine.Prefab("Enemy"), shot = Engine.Prefab("Projectile");
        // Prefabs sit outside Engine.objects, so components added here get no Awake, Start or
        // Update; only the copies that Instantiate puts into the scene run.
        enemy.AddComponent<Enemy>().boom = boom;
        enemy.AddComponent<Collider2D>();
        shot.tag = "Projectile";
        shot.AddComponent<Projectile>();
        // Colliders default to radius 0.5, so with a radius of 0.1 the shot touches an enemy only
        // when their centres are within 0.6.
        shot.AddComponent<Collider2D>().radius = 0.1f;

        PlayerController player = Make<PlayerController>("Player", -4);
        player.frame = 2.5f;
        player.projectilePrefab = shot;
        player.boom = boom;
        player.gameObject.AddComponent<Rigidbody2D>();
        player.gameObject.AddComponent<Collider2D>();

        GameManager manager = Make<GameManager>("GameManager");
        manager.scoreText = Make<TMP_Text>("ScoreText");
        manager.scoreText.text = "Skor: 0";
        manager.highScoreText = Make<TMP_Text>("HighScoreText");

        EnemySpawner spawner = Make<EnemySpawner>("EnemySpawner");
        spawner.enemyPrefab = enemy;
        spawner.frame = 2.5f;
        spawner.background1 = Make<VerticalBackgroundLooper>("Background").gameObject;
        spawner.background2 = Make<VerticalBackgroundLooper>("Background", 10).gameObject;
    }

    static void Upgrade()
    {
        Common();
        UpgradeManager shop = Make<UpgradeManager>("UpgradeManager");
        shop.totalScoreText = Make<TMP_Text>("TotalScoreText");
        shop.fireRateText = Make<TMP_Text>("FireRateText");
        shop.upgradeButton = Make<Button>("UpgradeButton");
        Make<SceneChanger>("SceneChanger");
    }

    // A button not in the scene does nothing.
    static readonly Dictionary<string, Action<string[]>> commands = new()
    {
        ["frames"] = w =>
        {
            // Each step is 1/60 s, so "frames 60" advances game time by one second.
            for (int i = int.Parse(w[1]); i > 0; i--)
                Engine.Frame(1 / 60f);
        },
        ["axis"] = w => Input.axes["Horizontal"] = Parse(w[1]),
        ["keys"] = w => Input.keys = w.Skip(1).Select(Enum.Parse<KeyCode>).ToHashSet(),
        ["touch"] = w => Input.touches = w.Length > 1 ? new() { new Touch(new Vector2(Parse(w[1]), Parse(w[2])), Enum.Parse<TouchPhase>(w[3])) } : new(),
        ["scene"] = w => Find<SceneChanger>()?.ChangeScene(w[1]),
        // As in Unity, a button that is not interactable takes no press.
        ["upgrade"] = w =>
        {
            if (Find<Button>()?.interactable == true)
                Find<UpgradeManager>().UpgradeFireRate();
        },
        ["reset"] = w => Find<ResetGame>()?.ResetThis(),
    };

    // Runs one command and returns the screen, or the list of commands.
    public static string Do(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            // An unknown word fails the dictionary lookup, an empty line fails w[0], and bad
            // numbers or enum names fail to parse. Each of these returns the help text; other
            // exceptions propagate.
            commands[w[0]](w);
            return Screen();
        }
        catch (Exception e) when (e is KeyNotFoundException or FormatException or IndexOutOfRangeException or ArgumentException)
        {
            return "commands: frames N, axis V, keys K..., touch X Y PHASE, touch, scene NAME, upgrade, reset";
        }
    }

    // The scene, the ship, the other objects by name, the texts and the upgrade button.
    public static string Screen()
    {
        // The parts come in a fixed order: scene path, ship position, counts of the other scene
        // objects by name (prefabs excluded), every text in object order, then the button state.
        // Absent parts are dropped before joining with " | ", so a game screen ends like "Skor: 0
        // | En Yüksek Skor: 5".
        GameObject ship = GameObject.Find("Player");
        Button button = Find<Button>();
        return string.Join(" | ", new[] {
            Engine.buildSettings[Engine.activeScene].path,
            ship == null ? null : "ship " + Show(ship.transform.position.x) + " " + Show(ship.transform.position.y),
            string.Join(", ", Engine.objects.Where(o => o != ship).GroupBy(o => o.name).Select(g => g.Key + " x" + g.Count())) }
            .Concat(Engine.objects.Select(o => o.GetComponent<TMP_Text>()?.text))
            .Append(button == null ? null : "upgrade button " + (button.interactable ? "on" : "off"))
            .Where(part => part != null));
    }

    /// <summary>
    /// Shows at most two decimals, drops trailing zeros and uses a dot in every culture, so 1.40625
    /// shows as 1.41 and 2.5 as 2.5.
    /// </summary>
    static string Show(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);
    static float Parse(string word) => float.Parse(word, CultureInfo.InvariantCulture);
}
