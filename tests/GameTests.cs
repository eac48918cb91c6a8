/*
 * Drives the game end to end through its text commands. Each test's constructor sets the time
 * scale and calls Program.Start. Do then feeds commands such as press, mouse, click and wait to
 * Program.Run, and asserts that each one returns an empty string. State is read back through the
 * engine's global lookups (tags, names, FindObjectOfType) and through public fields of the game's
 * scripts. The helpers Game, Plant and Balloon set up common positions: entering the play scene,
 * buying and placing a tower, and placing a target balloon. A few tests call Host.Frame directly
 * to step an exact interval.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is one static world, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the program as the player does and plays it through the example's commands.
public class GameTests
{
    /// <summary>
    /// Time.timeScale is static and shared by every test, so it is set back to 1 before the program
    /// starts. Otherwise a value left by an earlier test would carry into this one.
    /// </summary>
    public GameTests()
    {
        Time.timeScale = 1;
        Program.Start();
    }

    static void Do(params string[] commands)
    {
        // A non-empty reply from Program.Run fails the test at that command, so every scripted
        // step must be accepted.
        foreach (var command in commands) Assert.Equal("", Program.Run(command));
    }

    /// <summary>
    /// Goes from the start scene through the menu into SampleScene, the scene where play happens.
    /// </summary>
    static void Game() => Do("press menu", "press play");

    /// <summary>
    /// The spot is passed as "x y" text, for example "-3.5 1.5", used for both the pointer move and
    /// the click.
    /// </summary>
    static void Plant(string buy, string at) => Do("press " + buy, "mouse " + at, "click " + at);

    static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);

    /// <summary>
    /// The score field on the Main Camera's GeneralScript is what the CASH label shows. The setter
    /// lets a test give itself money.
    /// </summary>
    static int Cash
    {
        get => GameObject.Find("Main Camera").GetComponent<GeneralScript>().score;
        set => GameObject.Find("Main Camera").GetComponent<GeneralScript>().score = value;
    }

    static EndPointScript EndPoint => Object.FindObjectOfType<EndPointScript>();

    // A purple balloon from the spawner's prefab, standing still at x, y.
    static BalloonScript Balloon(float x, float y)
    {
        // The copy's BoxCollider is switched on by this helper rather than left as the prefab has
        // it.
        var balloon = Object.Instantiate(Object.FindObjectOfType<BallonLevels>().enemyPurple, new Vector3(x, y), Quaternion.identity);
        balloon.GetComponent<BoxCollider>().enabled = true;
        return balloon.GetComponent<BalloonScript>();
    }

    [Fact]
    public void Start_plays_one_music_that_outlives_the_scenes()
    {
        // Single asserts that exactly one Music object exists. Same then checks that it survived
        // two scene loads rather than being replaced.
        var music = Tagged("Music").Single();
        Do("press menu", "press back");
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
        Assert.Same(music, Tagged("Music").Single());
        Assert.True(music.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void Scene_buttons_load_their_scenes_and_restart_starts_afresh()
    {
        Do("press menu");
        Assert.Equal("MenuScene", SceneManager.GetActiveScene().name);
        Do("press play");
        Assert.Equal("SampleScene", SceneManager.GetActiveScene().name);
        // Waiting 6 seconds lets the first wave, due after five seconds, start before restart. 100
        // cash and 5 health are the starting values the restart must bring back.
        Do("press buy-dart", "wait 6", "press restart");
        Assert.Equal("SampleScene", SceneManager.GetActiveScene().name);
        Assert.Equal((100, 5), (Cash, EndPoint.health));
        Assert.Empty(Tagged("DartMonkey"));
        Assert.Empty(Tagged("Balloon"));
    }

    [Fact]
    public void Options_button_shows_and_hides_the_panel()
    {
        Do("press options");
        Assert.NotNull(GameObject.Find("Options"));
        Do("press options");
        Assert.Null(GameObject.Find("Options"));
    }

    [Fact]
    public void Exit_button_ends_the_program()
    {
        var output = new StringWriter();
        // Input holds two commands. The output must end with quit and never show MenuScene, so
        // Main stops before handling "press menu".
        System.Console.SetIn(new StringReader("press exit\npress menu\n"));
        System.Console.SetOut(output);
        Program.Main();
        Assert.EndsWith("quit", output.ToString().Trim());
        Assert.DoesNotContain("MenuScene", output.ToString());
    }

    [Fact]
    public void First_wave_sends_five_red_balloons_along_the_path_after_five_seconds()
    {
        Game();
        // 4.9 seconds is just short of the first wave. Three more seconds, 7.9 in all, let all
        // five balloons appear.
        Do("wait 4.9");
        Assert.Empty(Tagged("Balloon"));
        Do("wait 3");
        var balloons = Tagged("Balloon");
        Assert.Equal(5, balloons.Length);
        Assert.All(balloons, b => Assert.Equal("red balloon", b.name));
        Do("wait 3");
        // After about 10.9 seconds the balloon found first is at x 0.5 to three places, with y
        // between -2.5 and 2.
        var first = balloons[0].transform.position;
        Assert.Equal(0.5f, first.x, 3);
        Assert.InRange(first.y, -2.5f, 2f);
    }

    [Fact]
    public void Buying_a_tower_takes_its_price_and_puts_it_at_its_button_with_a_panel()
    {
        Game();
        Do("press buy-dart");
        var tower = Tagged("DartMonkey").Single();
        // Cash starts at 100, so a dart tower priced at 50 leaves "CASH : 50".
        Assert.Equal("CASH : 50", GameObject.Find("cash").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(GameObject.Find("buy-dart").transform.position, tower.transform.position);
        // The tower's UI panel refers back to this same tower through UIScript.monkey.
        Assert.Same(tower, tower.GetComponent<DartMonkeyScript>().UI.GetComponent<UIScript>().monkey);
    }

    [Fact]
    public void A_bought_tower_follows_the_pointer_until_a_click_plants_it()
    {
        Game();
        Do("press buy-dart", "mouse -3.5 0.5");
        var tower = Tagged("DartMonkey").Single().transform;
        // While unplanted the tower sits exactly at the pointer. After the click it stays at -3.5,
        // 0.5 even when the pointer moves to 3.5, and active is true.
        Assert.Equal(new Vector3(-3.5f, 0.5f), tower.position);
        Do("click -3.5 0.5", "mouse 3.5 0.5");
        Assert.Equal(new Vector3(-3.5f, 0.5f), tower.position);
        Assert.True(tower.GetComponent<DartMonkeyScript>().active);
    }

    [Fact]
    public void A_planted_dart_tower_pops_a_balloon_for_cash()
    {
        Game();
        Plant("buy-dart", "-3.5 1.5");
        // Steps zero-length frames until cash leaves 50, at most 900 of them. One pop is worth one
        // cash, giving 51.
        for (int frame = 0; frame < 900 && Cash == 50; frame++) Do("wait 0");
        Assert.Equal(51, Cash);
        // The popped balloon is the one whose AudioSource is playing the pop clip. 0.45 seconds
        // later it has been destroyed, and == null holds because a destroyed object compares equal
        // to null.
        var popped = Tagged("Balloon").Single(b => b.GetComponent<AudioSource>().isPlaying).GetComponent<BalloonScript>();
        Assert.Same(popped.Balloonpopsound, popped.GetComponent<AudioSource>().clip);
        Do("wait 0.45");
        Assert.True(popped == null);
    }

    [Fact]
    public void A_dart_flies_at_its_speed_a_second_and_lowers_the_balloon_it_strikes()
    {
        Game();
        var target = Balloon(-1.5f, 2.5f);
        Plant("buy-dart", "3.5 2.5");
        var tower = Tagged("DartMonkey").Single().GetComponent<DartMonkeyScript>();
        // Waits up to 60 frames for the tower to lock on to the target at -1.5, 2.5, then one more
        // frame so that a dart exists. The struck balloon is then placed between them at x 1.5.
        for (int frame = 0; frame < 60 && tower.balloon == null; frame++) Do("wait 0");
        Do("wait 0");
        var struck = Balloon(1.5f, 2.5f);
        var dart = Object.FindObjectOfType<BulletScript>().transform;
        // A tiny first frame fixes the start point. Over the next 0.05 seconds the dart must cover
        // 1.5 units, which is 30 units per second.
        Host.Frame(0.001f);
        var from = dart.position;
        Host.Frame(0.05f);
        Assert.Equal(1.5f, Vector3.Distance(from, dart.position), 3);
        Do("wait 0.2");
        // The balloon in the dart's way ends one Health below the target: 3 against 4.
        Assert.Equal((4, 3), (target.balloonanim.GetInteger("Health"), struck.balloonanim.GetInteger("Health")));
    }

    [Fact]
    public void A_balloon_at_the_end_point_takes_only_the_health_it_has_left()
    {
        Game();
        var balloon = Balloon(6.5f, -2.5f);
        Do("wait 0");
        // With Health set to 1, the balloon at the end point takes the end point's health from 5
        // to 4 only.
        balloon.balloonanim.SetInteger("Health", 1);
        balloon.transform.position = EndPoint.transform.position;
        Do("wait 0");
        Assert.Equal(4, EndPoint.health);
    }

    [Fact]
    public void Balloons_at_the_end_point_take_its_health_until_the_game_is_over()
    {
        Game();
        Do("press buy-dart");
        // Runs up to 1200 zero-length frames until the first red balloon gets through, leaving
        // four of the five on the map.
        for (int frame = 0; frame < 1200 && EndPoint.health == 5; frame++) Do("wait 0");
        Assert.Equal("HEALTH: 4", EndPoint.text.text);
        Assert.Equal(4, Tagged("Balloon").Length);
        Assert.False(EndPoint.gameover.GetComponent<SpriteRenderer>().enabled);
        // 2.8 more seconds bring health to 0. Then the game-over sprite shows, and the tower, its
        // panel, the shop and each balloon's path follower are disabled while the balloons stay.
        Do("wait 2.8");
        Assert.Equal(0, EndPoint.health);
        Assert.True(EndPoint.gameover.GetComponent<SpriteRenderer>().enabled);
        var tower = Tagged("DartMonkey").Single().GetComponent<DartMonkeyScript>();
        Assert.False(tower.enabled || tower.UI.GetComponent<UIScript>().enabled);
        Assert.False(GameObject.Find("Shop").GetComponent<ShopManagerScrip>().enabled);
        Assert.NotEmpty(Tagged("Balloon"));
        Assert.All(Tagged("Balloon"), b => Assert.False(b.GetComponent<FollowThePath>().enabled));
    }

    [Fact]
    public void Clicking_a_planted_tower_toggles_its_panel()
    {
        Game();
        Plant("buy-dart", "-3.5 0.5");
        var ui = Tagged("DartMonkey").Single().GetComponent<DartMonkeyScript>().UI.GetComponent<UIScript>();
        // GetComponentInChildren looks only at objects active in the hierarchy, starting from the
        // panel object itself.
        var canvas = ui.gameObject.GetComponentInChildren<Canvas>();
        Assert.True(canvas.enabled);
        // A fresh dart tower's panel offers an upgrade for 50 and a sale for 25.
        Assert.Equal(("Upgrade  50", "Sell  25"), (ui.UpgradeText.text, ui.SellText.text));
        Do("click -3.5 0.5");
        Assert.False(canvas.enabled);
        Do("click -3.5 0.5");
        Assert.True(canvas.enabled);
        // Cash is set to 50 to pay for a second tower.
        Cash = 50;
        Plant("buy-dart", "-3.5 -0.5");
        var second = Tagged("DartMonkey").Single(t => t.transform.position.y < 0).GetComponent<DartMonkeyScript>().UI.GetComponentInChildren<Canvas>();
        // The new tower's panel starts open like the first, so clicking it closes only its own
        // panel. The first panel stays open until that tower is clicked.
        Do("click -3.5 -0.5");
        Assert.Equal((true, false), (canvas.enabled, second.enabled));
        Do("click -3.5 0.5");
        Assert.Equal((false, false), (canvas.enabled, second.enabled));
    }

    [Fact]
    public void Upgrades_change_sprite_range_and_rate_twice_at_most()
    {
        Game();
        Plant("buy-dart", "-3.5 0.5");
        var tower = Tagged("DartMonkey").Single().GetComponent<DartMonkeyScript>();
        var ui = tower.UI.GetComponent<UIScript>();
        // The first upgrade spends the remaining 50, sets range to 6 and moves the prices to
        // Upgrade 100 and Sell 40.
        Do("press upgrade");
        Assert.Equal((0, 6f), (Cash, tower.range));
        Assert.Same(ui.dartMonkeySprites[0], tower.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(("Upgrade  100", "Sell  40"), (ui.UpgradeText.text, ui.SellText.text));
        Cash = 500;
        // Of 500 cash only 100 is spent, leaving 400. The second upgrade sets range 7 and fire
        // rate 1.5, and the third press is refused.
        Do("press upgrade", "press upgrade");
        Assert.Equal((400, 7f, 1.5f), (Cash, tower.range, tower.firerate));
        Assert.Same(ui.dartMonkeySprites[1], tower.GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void Selling_pays_the_sell_price_and_removes_tower_and_panel()
    {
        Game();
        Plant("buy-dart", "-3.5 0.5");
        Do("press sell");
        // Selling an unupgraded tower returns 25, so the 50 left after buying becomes 75. Its
        // UIScript panel is destroyed too.
        Assert.Equal(75, Cash);
        Assert.Empty(Tagged("DartMonkey"));
        Assert.Empty(Object.FindObjectsOfType<UIScript>());
    }

    [Fact]
    public void Pause_stops_balloons_and_waves_until_play()
    {
        Game();
        // Five paused seconds must leave the first balloon where it was and add none. One second
        // after resume it has moved.
        Do("wait 6");
        var balloons = Tagged("Balloon");
        var at = balloons[0].transform.position;
        Do("press pause", "wait 5");
        Assert.NotNull(GameObject.Find("PausePanel"));
        Assert.Equal(at, balloons[0].transform.position);
        Assert.Equal(balloons.Length, Tagged("Balloon").Length);
        Do("press resume", "wait 1");
        Assert.Null(GameObject.Find("PausePanel"));
        Assert.NotEqual(at, balloons[0].transform.position);
    }

    [Fact]
    public void Waves_add_blue_from_three_green_from_five_and_purple_from_seven()
    {
        Game();
        var spawner = Object.FindObjectOfType<BallonLevels>();
        (spawner.spawnRate, spawner.timeBetweenWaves) = (0.02f, 0.1f);
        string[] colours = { "red", "blue", "green", "purple" };
        int Count(string colour) => Tagged("Balloon").Count(b => b.name == colour + " balloon");
        // The one purple balloon comes last in wave 7.
        for (int frame = 0; frame < 900 && Count("purple") == 0; frame++) Do("wait 0");
        // Red counts per wave run 5, 7 and on to 17. Blue starts at wave 3 with 1, 3, 5 and
        // onward, green at wave 5, and purple with one balloon at wave 7.
        Assert.Equal(new[] { 5 + 7 + 9 + 11 + 13 + 15 + 17, 1 + 3 + 5 + 7 + 9, 1 + 3 + 5, 1 }, colours.Select(Count));
    }

    [Fact]
    public void Buy_and_upgrade_are_refused_without_the_cash()
    {
        Game();
        // The ninja tower leaves 0 cash, so both the dart purchase and the upgrade are refused and
        // the ninja's range stays at 5.
        Plant("buy-ninja", "-3.5 0.5");
        Do("press buy-dart", "press upgrade");
        Assert.Empty(Tagged("DartMonkey"));
        Assert.Equal((0, 5f), (Cash, Tagged("NinjaMonkey").Single().GetComponent<NinjaMonkeyScript>().range));
    }

    [Fact]
    public void A_bought_tower_stays_off_the_path_and_off_the_map()
    {
        Game();
        // The move to -2.5, 2.5 counts as path and 9.5, 0.5 as off the map. Both leave the tower
        // at -3.5, 0.5.
        Do("press buy-dart", "mouse -3.5 0.5", "mouse -2.5 2.5", "mouse 9.5 0.5");
        Assert.Equal(new Vector3(-3.5f, 0.5f), Tagged("DartMonkey").Single().transform.position);
    }

    [Fact]
    public void A_tower_targets_the_nearest_balloon_in_range_only()
    {
        Game();
        Plant("buy-dart", "2.5 0.5");
        var tower = Tagged("DartMonkey").Single().GetComponent<DartMonkeyScript>();
        // 5.9 units below the tower, which is out of range.
        var far = Balloon(2.5f, -5.4f);
        Do("wait 0.6");
        Assert.True(tower.balloon == null);
        // At a distance of 4.0 this balloon is nearer than the one placed 4.1 above, so it becomes
        // the target.
        var near = Balloon(-1.5f, 0.5f);
        Balloon(2.5f, 4.6f);
        Do("wait 0.6");
        Assert.Same(near.transform, tower.balloon);
    }

    [Fact]
    public void A_ninja_star_goes_through_two_balloons_and_no_more()
    {
        Game();
        Plant("buy-ninja", "3.5 2.5");
        // In a line left of the ninja at x 3.5, the star lowers the first two balloons by one
        // Health each and leaves the third. Cash goes from 0 to 2.
        var balloons = new[] { Balloon(1.5f, 2.5f), Balloon(0f, 2.5f), Balloon(-1.5f, 2.5f) };
        Do("wait 0.7");
        Assert.Equal(2, Cash);
        Assert.Equal(new[] { 3, 3, 4 }, balloons.Select(b => b.balloonanim.GetInteger("Health")));
    }

    [Fact]
    public void A_cannonball_bursts_on_at_most_two_balloons()
    {
        Game();
        Cash = 150;
        Do("wait 0");
        Plant("buy-cannon", "3.5 2.5");
        var balloons = new[] { Balloon(1.5f, 2.5f), Balloon(1.5f, 3.5f), Balloon(1.5f, 1.5f) };
        Do("wait 0");
        // Darts have left each balloon with 2 health.
        foreach (var balloon in balloons) balloon.balloonanim.SetInteger("Health", 2);
        Do("wait 1");
        Assert.Equal(2, Cash);
        // Two of the three balloons lose one animator Health and the third keeps 2. balloonHealth
        // is a separate field, and it ends 3, 3 and 4.
        Assert.Equal(new[] { 3, 3, 4 }, balloons.Select(b => b.balloonHealth).OrderBy(h => h));
        Assert.Equal(new[] { 1, 1, 2 }, balloons.Select(b => b.balloonanim.GetInteger("Health")).OrderBy(h => h));
    }
}
