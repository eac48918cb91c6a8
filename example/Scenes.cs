// The host's part of the scenes that Unity would load from its scene files: each builder creates the objects
// that the scripts look up, with the names, tags, components and inspector values that they expect.
// All art is a blank placeholder.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

// A button as Unity's UI keeps it: the behaviour and the method that a click on it calls.
public class Button : MonoBehaviour
{
    /// <summary>
    /// The behaviour whose method a click calls; Scenes.Click sets it, together with the method's
    /// name, on each button.
    /// </summary>
    public MonoBehaviour target;
    public string method;

    /// <summary>
    /// Looks the method up by name with GetMethod, which finds only public methods, and calls it
    /// with no arguments, so the target's method must be public and take no parameters; a name that
    /// is not found gives null, and the call then throws.
    /// </summary>
    public void Click() => target.GetType().GetMethod(method).Invoke(target, null);
}

public static class Scenes
{
    /// <summary>
    /// Must run before the first SceneManager.LoadScene, since Host builds a scene by looking its
    /// name up among the names registered here; Program.Start keeps that order.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene("MainScene", MainScene);
        Host.RegisterScene("MenuScene", MenuScene);
        Host.RegisterScene("SampleScene", SampleScene);
    }

    static void MainScene()
    {
        // Tagged Music so Program.Screen lists it, and Play is called here so that it already
        // shows as playing after the first frame.
        var music = Make("Music", 0, 0, tag: "Music");
        var audio = music.AddComponent<AudioSource>();
        audio.clip = new AudioClip();
        audio.Play();
        music.AddComponent<DontDestroyAudioScript>();
        var menu = Make("menu", 0, 1);
        Click(menu, menu.AddComponent<SceneManagementScript>(), "GotoMenuScene");
        var options = Make("options", 0, 0);
        var opener = options.AddComponent<OptionsOpenScript>();
        // The panel is made inactive at once, so the main scene starts with it hidden and
        // Program.Screen lists Options only after it is switched on.
        opener.Panel = Make("Options", 0, 0);
        opener.Panel.SetActive(false);
        // OpenPanl is the method's name as it stands on OptionsOpenScript; Button.Click matches
        // the name exactly.
        Click(options, opener, "OpenPanl");
        var exit = Make("exit", 0, -1);
        Click(exit, exit.AddComponent<ExitScript>(), "Exit");
    }

    static void MenuScene()
    {
        var play = Make("play", 0, 1);
        Click(play, play.AddComponent<SceneManagementScript>(), "GotoGameScene");
        var back = Make("back", 0, -1);
        Click(back, back.AddComponent<SceneManagementScript>(), "GotoMainScene");
    }

    static void SampleScene()
    {
        // Tagged MainCamera so Camera.main finds it; Program.Point turns world points into pixels
        // through it. With the camera's size of 5 and 1920 by 1080 pixels, it sees x from about
        // -8.89 to 8.89 and y from -5 to 5.
        var camera = Make("Main Camera", 0, 0, tag: "MainCamera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<GeneralScript>();

        // Ground tiles cover the screen and allow placing; the path's tiles under the waypoints do not.
        var ground = new TileBase();
        var path = new TileBase();
        var tilemap = Make("Tilemap", 0, 0).AddComponent<Tilemap>();
        // Cells x -9 to 8 and y -5 to 4, 18 by 10 = 180 tiles, cover that view.
        for (int x = -9; x < 9; x++)
            for (int y = -5; y < 5; y++)
                tilemap.SetTile(new Vector3Int(x, y, 0), ground);
        // Each waypoint sits on a cell centre, so it falls inside one cell: (-8.5, 2.5) is in cell
        // (-9, 2).
        Vector2[] points = { new Vector2(-8.5f, 2.5f), new Vector2(0.5f, 2.5f), new Vector2(0.5f, -2.5f), new Vector2(8.5f, -2.5f) };
        var waypoints = new Transform[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            waypoints[i] = Make("Waypoint" + i, points[i].x, points[i].y).transform;
            // Walks from the previous waypoint to this one in steps of 1 and turns each cell it
            // passes into path; for the first waypoint it starts on the point itself and marks
            // only that cell. From (-8.5, 2.5) to (0.5, 2.5) it marks cells -9 to 0 on row 2, and
            // the last step lands exactly on the target because MoveTowards returns the target
            // once it is 1 or less away.
            for (var p = points[i > 0 ? i - 1 : 0]; ; p = Vector2.MoveTowards(p, points[i], 1))
            {
                tilemap.SetTile(tilemap.WorldToCell(p), path);
                // The cast makes the test use Vector3's ==, which counts a gap under 1e-5 as
                // equal.
                if ((Vector3)p == points[i]) break;
            }
        }
        var map = tilemap.gameObject.AddComponent<MapManager>();
        // Set finds fields by name, so MapManager must have fields named map and tileDatas.
        Set(map, "map", tilemap);
        // Ground tiles have PlacementAllowed set to true; the path entry leaves it at its default.
        Set(map, "tileDatas", new List<TileData>
        {
            new TileData { tiles = new[] { ground }, PlacementAllowed = true },
            new TileData { tiles = new[] { path } },
        });

        // The end point stands on the last waypoint.
        var end = waypoints[^1].gameObject;
        end.tag = "EndPoint";
        // The collider lets Host's trigger check find the end point when an enabled balloon
        // collider overlaps it.
        end.AddComponent<BoxCollider>();
        var endPoint = end.AddComponent<EndPointScript>();
        endPoint.text = Make("health", -5, 4.5f).AddComponent<Text>();
        // Program.Screen lists GameOver only once this sprite renderer is enabled.
        endPoint.gameover = Make("GameOver", 0, 0);
        var gameover = endPoint.gameover.AddComponent<SpriteRenderer>();
        gameover.sprite = new Sprite();
        gameover.enabled = false;

        var spawner = Make("Spawner", 0, 0).AddComponent<BallonLevels>();
        // Four balloon prefabs with health 1 to 4, all placed on the first waypoint.
        spawner.enemy = Balloon("red", 1, waypoints);
        spawner.enemyBlue = Balloon("blue", 2, waypoints);
        spawner.enemyGreen = Balloon("green", 3, waypoints);
        spawner.enemyPurple = Balloon("purple", 4, waypoints);

        // Shots are fast enough to meet a balloon, and slow enough not to step over it in one frame.
        var dart = Make("dart", 0, 0);
        dart.AddComponent<SpriteRenderer>();
        dart.AddComponent<BoxCollider>();
        // If speed is in units a second, then at the 1/60 s frame step a speed of 30 covers 0.5
        // units a frame, less than the 1-unit box of a balloon.
        dart.AddComponent<BulletScript>().speed = 30;
        // Taken out of the scene so that it neither runs nor collides; only copies made from it
        // take part.
        Host.Prefab(dart);
        // The ninja star's and the cannonball's parts are off until their tower fires them.
        var star = Make("ninja star", 0, 0);
        star.AddComponent<SpriteRenderer>().enabled = false;
        star.AddComponent<BoxCollider>().enabled = false;
        var starScript = star.AddComponent<NinjaStarScript>();
        starScript.speed = 30;
        starScript.enabled = false;
        Host.Prefab(star);
        var ball = Make("cannonball", 0, 0);
        ball.AddComponent<MeshRenderer>().enabled = false;
        ball.AddComponent<SphereCollider>().enabled = false;
        var ballScript = ball.AddComponent<CBallScript>();
        ballScript.speed = 30;
        ballScript.enabled = false;
        Host.Prefab(ball);

        // The four buy buttons stand in a column at x 7.5, one unit apart from y 3.5 down to 0.5;
        // Click hands back each button's object for the shop's fields.
        var shop = Make("Shop", 0, 0).AddComponent<ShopManagerScrip>();
        shop.ScoreText = Make("cash", -8, 4.5f).AddComponent<Text>();
        shop.button = Click(Make("buy-dart", 7.5f, 3.5f), shop, "buyDartMonkey");
        shop.button2 = Click(Make("buy-super", 7.5f, 2.5f), shop, "buySuperMonkey");
        shop.button3 = Click(Make("buy-ninja", 7.5f, 1.5f), shop, "buyNinjaMonkey");
        shop.button4 = Click(Make("buy-cannon", 7.5f, 0.5f), shop, "buyCannon");
        // The dart monkey and the super monkey both fire the dart prefab; the ninja monkey fires
        // the star and the cannon fires the ball.
        shop.dartMonkey = Tower<DartMonkeyScript>("DartMonkey", dart);
        shop.SuperMonkey = Tower<SuperMonkey>("SuperMonkey", dart);
        shop.NinjaMonkey = Tower<NinjaMonkeyScript>("NinjaMonkey", star);
        shop.Cannon = Tower<CannonScript>("Cannon", ball);
        shop.ninjastar = star;
        shop.Cannonball = ball;
        shop.UI = Panel();
        Click(Make("restart", -6.5f, -4.5f), shop, "RestartScene");

        var pausePanel = Make("PausePanel", 0, 0);
        // The resume button is a child of the panel, and PauseScript sits on the panel itself; the
        // panel is switched off only after the child is made, so both start hidden.
        Click(Make("resume", 0, 0, pausePanel.transform), pausePanel.AddComponent<PauseScript>(), "ClickPlay");
        pausePanel.SetActive(false);
        var pause = Make("pause", -7.5f, -4.5f);
        var menu = pause.AddComponent<GameMenu>();
        menu.pauseMenu = pausePanel;
        Click(pause, menu, "ClickPause");
    }

    // A balloon prefab; the spawner switches on its sprite, its path and its collider.
    static GameObject Balloon(string colour, int health, Transform[] waypoints)
    {
        // Each balloon starts on the first waypoint, and its Balloon tag lets Program.Screen list
        // the copies.
        var balloon = Make(colour + " balloon", waypoints[0].position.x, waypoints[0].position.y, tag: "Balloon");
        balloon.AddComponent<SpriteRenderer>().enabled = false;
        balloon.AddComponent<AudioSource>();
        var script = balloon.AddComponent<BalloonScript>();
        script.balloonHealth = health;
        script.balloonanim = balloon.AddComponent<Animator>();
        script.Balloonpopsound = new AudioClip();
        var path = balloon.AddComponent<FollowThePath>();
        // The waypoints lie outside the prefab, so Host.Copy leaves this array untouched and every
        // copied balloon follows the same scene waypoints.
        Set(path, "waypoints", waypoints);
        path.enabled = false;
        balloon.AddComponent<BoxCollider>().enabled = false;
        Host.Prefab(balloon);
        return balloon;
    }

    // A tower prefab; the shop switches on its sprite, its collider and its script.
    static GameObject Tower<T>(string tag, GameObject dart) where T : MonoBehaviour, new()
    {
        // The tower's name and its tag both come from the tag argument, which Program.Screen looks
        // up.
        var tower = Make(tag, 0, 0, tag: tag);
        tower.AddComponent<SpriteRenderer>().enabled = false;
        tower.AddComponent<BoxCollider>().enabled = false;
        var script = tower.AddComponent<T>();
        script.enabled = false;
        // A child half a unit to the right of the tower; since it lies inside the prefab,
        // Host.Copy points each copy's shootingPoint at that copy's own child. Every tower script
        // must have fields named shootingPoint and dart for Set to find.
        Set(script, "shootingPoint", Make("shootingPoint", 0.5f, 0, tower.transform).transform);
        // The projectile prefab lies outside the tower, so every copied tower shares the same
        // prefab.
        Set(script, "dart", dart);
        Host.Prefab(tower);
        return tower;
    }

    // The tower panel prefab: its canvas, with the upgrade and sell buttons, is off until the tower is clicked.
    static GameObject Panel()
    {
        var panel = Make("panel", 0, 0);
        var ui = panel.AddComponent<UIScript>();
        var canvas = Make("Canvas", 0, 0, panel.transform);
        // The canvas starts off, and Program.Shown treats the upgrade and sell buttons under it as
        // hidden until it is enabled; Program.Screen then lists it as a shown panel.
        canvas.AddComponent<Canvas>().enabled = false;
        // Click returns the button's object, so this Text is the label on the button itself.
        ui.UpgradeText = Click(Make("upgrade", 0, 0.5f, canvas.transform), ui, "UpgradeMonkey1").AddComponent<Text>();
        ui.SellText = Click(Make("sell", 0, -0.5f, canvas.transform), ui, "SellMonkey").AddComponent<Text>();
        ui.dartMonkeySprites = new[] { new Sprite(), new Sprite() };
        ui.SuperMonkeySprites = new[] { new Sprite(), new Sprite() };
        ui.NinjaMonkeySprites = new[] { new Sprite(), new Sprite() };
        ui.CannonSprites = new[] { new Sprite(), new Sprite() };
        Host.Prefab(panel);
        return panel;
    }

    /// <summary>
    /// x and y give the object's position; parent only nests it under another object.
    /// </summary>
    static GameObject Make(string name, float x, float y, Transform parent = null, string tag = "Untagged")
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.parent = parent;
        made.transform.position = new Vector3(x, y, 0);
        return made;
    }

    static GameObject Click(GameObject button, MonoBehaviour target, string method)
    {
        // Returns the button's object rather than the Button, so calls can chain, as Panel does
        // when it adds a Text.
        var click = button.AddComponent<Button>();
        click.target = target;
        click.method = method;
        return button;
    }

    // Sets a field as Unity's inspector does, private [SerializeField] ones too.
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
}
