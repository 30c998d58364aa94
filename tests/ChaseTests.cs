// The chase in Scene1: driving the player's car (J3), the police (J5), the wanted level (J6), score and
// cash (J7), damage and game over (J8), then the rules they rest on: star thresholds, pool top-ups and
// spawn points, damage per thing hit, and busted against wrecked.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ChaseTests
{
    /// <summary>
    /// One point on each half of the screen.
    /// </summary>
    static readonly Vector2 Left = new Vector2(200, 400), Right = new Vector2(1000, 400);

    /// <summary>
    /// FindGameObjectsWithTag returns only active objects, so pooled vehicles that are switched off
    /// are not counted.
    /// </summary>
    static int Active(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;
    /// <summary>
    /// Text of the first UI Text on an object with this name. First throws if there is none.
    /// </summary>
    static string Hud(string name) => UnityEngine.Object.FindObjectsOfType<Text>().First(t => t.gameObject.name == name).text;
    /// <summary>
    /// The police car that the scene's eventManager holds.
    /// </summary>
    static vehicleBehaviour ScenePolice => Play.Find<eventManager>("eventManager").policeCar.GetComponent<vehicleBehaviour>();
    /// <summary>
    /// Yaw in the range 0 to 360. A small left turn reads just under 360.
    /// </summary>
    static float Heading => Play.Car.transform.eulerAngles.y;
    /// <summary>
    /// Speed along the car's own forward axis. It is negative while reversing.
    /// </summary>
    static float Forward => Vector3.Dot(Play.Car.rb.velocity, Play.Car.transform.forward);

    /// <summary>Takes the scene's police car (35 ahead at the start, coming head-on) out of the run.</summary>
    static void NoScenePolice() => ScenePolice.gameObject.SetActive(false);

    /// <summary>
    /// Seeding after the boot makes each seed repeat the same random road and spawns.
    /// </summary>
    static void Boot(int seed = 0)
    {
        Play.Boot();
        UnityEngine.Random.InitState(seed);
    }

    [Fact]
    public void J3_Drive()
    {
        Boot();
        EVP.VehicleController vc = Play.Car.GetComponent<EVP.VehicleController>();
        Play.StartRun();
        NoScenePolice();
        // Top speed is the first motor power of car 0, times 1.05, times 45.
        Assert.Equal(CarData.MotorPower(0)[0] * 1.05f * 45f, vc.maxSpeedForward, 3);
        Player.Wait(3);
        Assert.True(Forward > 9 && Heading < 1, $"drives ahead: {Forward} {Heading}");

        // A 0.15 s touch on the left leaves the heading between 345 and 359, which is a left turn
        // of 1 to 15 degrees.
        Player.Hold(0.15f, Left);
        Player.Frame();
        float left = Heading;
        Assert.True(left > 345 && left < 359, $"a finger on the left turns left: {left}");
        Player.Wait(1);
        // Without touch, the heading climbs back toward 360, that is, toward straight ahead.
        Assert.True(Heading > left + 1, $"no finger straightens toward the axis: {left} -> {Heading}");

        Player.Hold(0.4f, Right);
        Assert.True(Heading > 5 && Heading < 90, $"a finger on the right turns right: {Heading}");

        float before = vc.speed;
        // Two fingers first brake: no throttle, full handbrake, and more than 1 of speed lost.
        Player.Hold(0.2f, Left, Right);
        Assert.True(vc.throttleInput == 0 && vc.handbrakeInput == 1 && vc.speed < before - 1, $"two fingers brake: {before} -> {vc.speed}");
        // Held on, the brake turns into reverse, and the car ends up moving backwards.
        Player.Hold(2f, Left, Right);
        Assert.True(vc.throttleInput == -1 && Forward < -1, $"then reverse below speed 10: {Forward}");
        Play.NoExceptions();
    }

    [Fact]
    public void J5_PoliceChase()
    {
        Boot();
        vehicleBehaviour police = ScenePolice, car = Play.Car;
        Play.StartRun();
        Assert.True(police.gameObject.activeSelf);
        // The police car starts 35 ahead in z.
        Assert.Equal(car.transform.position.z + 35, police.transform.position.z, 1);
        // At 1.1 s it still may not move and stands still. By 1.4 s it may move and has throttle
        // on.
        Player.Wait(1.1f);
        Assert.False(police.canMove);
        Assert.True(police.rb.velocity.magnitude < 0.1f, "it waits");
        Player.Wait(0.3f);
        Assert.True(police.canMove && police.GetComponent<EVP.VehicleController>().throttleInput > 0);

        // Within 6 s more than 20 of its velocity points toward the car.
        Assert.True(Play.Until(() => Vector3.Dot(police.rb.velocity, car.transform.position - police.transform.position) > 20, 6), "the police turns toward the car");
        int score = Play.Gui.score;
        Assert.True(Play.Until(() => police.carDestroyed, 2), "the police wrecks itself on the car");
        Assert.True(police.carHealth < 0 && police.explosionParticles.isPlaying);
        Assert.True(Play.Gui.score >= score + 45, $"+15 for the crash, +30 for the wreck: {score} -> {Play.Gui.score}");
        // The wreck stays in the scene until between 4.8 s and 5.2 s after the check. Then it is
        // switched off with full health, not destroyed, and unable to move.
        Player.Wait(4.8f);
        Assert.True(police.gameObject.activeSelf);
        Player.Wait(0.4f);
        Assert.False(police.gameObject.activeSelf);
        Assert.True(police.carHealth == police.startHealth && !police.carDestroyed && !police.canMove, "back to the pool, mended");
        Play.NoExceptions();
    }

    [Fact]
    public void J6_WantedLevel()
    {
        Boot(3);
        Play.StartRun();
        // Seed 3: the run starts at 1 star with one police car, and the first round at about 2.2 s
        // adds a second one.
        Assert.Equal(1, Play.Gui.aantalSterren);
        Assert.Equal(1, Active("_policeCar"));
        Player.Wait(2.2f);
        Assert.Equal(2, Active("_policeCar"));
        Assert.Equal(0, Active("_heliPolice"));

        Assert.True(Play.Until(() => Play.Gui.score >= 30, 8), "the score reaches 30");
        // A score of 30 gives 2 stars. The next round brings 4 police cars and a police heli.
        Assert.Equal(2, Play.Gui.aantalSterren);
        Player.Wait(2.1f);
        Assert.Equal(4, Active("_policeCar"));
        Assert.Equal(1, Active("_heliPolice"));
        Play.NoExceptions();
    }

    [Fact]
    public void J7_ScoreAndCash()
    {
        Boot(4);
        Play.StartRun();
        NoScenePolice();
        Player.Wait(3.2f);
        // After 3.2 s of driving the score is 3, and the HUD shows it along with the 100 starting
        // cash.
        Assert.Equal(3, Play.Gui.score);
        Assert.Equal("3", Hud("score"));
        Assert.Equal("100", Hud("money"));
        Assert.True(Play.Until(() => PlayerPrefs.GetInt("money") == 101, 6), "a coin on the road adds 1 cash");
        Player.Frame();
        Assert.Equal("101", Hud("money"));
        PlayerPrefs.SetInt("settings", 1); // particles off: a bush still grows back
        // A clone of the first environment manager's gebouw1Land[0], placed on the car, trips its
        // bushTrigger on the next frame. It hides the tree mesh and adds 5 points.
        var bush = UnityEngine.Object.Instantiate(UnityEngine.Object.FindObjectsOfType<omgevingManager>()[0].gebouw1Land[0], Play.Car.transform.position, Quaternion.identity).GetComponent<bushTrigger>();
        int score = Play.Gui.score; Player.Frame();
        Assert.True(!bush.treeMesh.GetComponent<MeshRenderer>().enabled && Play.Gui.score == score + 5);
        Assert.True(Play.Until(() => bush.treeMesh.GetComponent<MeshRenderer>().enabled, 10.5f), "the bush is back after 10 s");
        Play.NoExceptions();
    }

    [Fact]
    public void J8_DamageAndGameOver()
    {
        Boot(11);                                   // a seed whose road ends in a wall, then a police car rams it
        vehicleBehaviour car = Play.Car;
        Play.StartRun();
        NoScenePolice();
        Assert.True(Play.Until(() => car.carHealth < 60, 9), "the car crashes");
        // The first crash takes 2 × maxSpeedForward off the starting 60 health.
        Assert.Equal(60 - 2 * car.GetComponent<EVP.VehicleController>().maxSpeedForward, car.carHealth, 1);
        // Under a quarter of health only the back smoke emitters (BLp, BRp) are on.
        Assert.True(car.BLp.enableEmission && car.BRp.enableEmission && !car.FLp.enableEmission && !car.WLp.enableEmission, "smoke for under a quarter of health");
        Assert.False(Play.Gui.GameOver);

        Assert.True(Play.Until(() => Play.Gui.GameOver, 4), "a second crash wrecks it");
        Assert.True(car.carHealth < 0);
        Player.Frame();
        Assert.True(Play.Shows("wrecked"));
        int score = Play.Gui.score;
        // The best score is saved as soon as the game ends, before the slow motion and the
        // animation.
        Assert.Equal(score, PlayerPrefs.GetInt("bestScore"));
        Player.Wait(1);
        Assert.True(Time.timeScale < 1, "slow motion");
        Assert.True(Play.Until(() => Play.Shows("top# " + score), 3), "the best score after the animation");
        Assert.True(Play.Shows("  win a new car"));
        Play.NoExceptions();
    }

    [Fact]
    public void StarThresholds()
    {
        Boot();
        Play.StartRun();
        Player.Wait(0.3f);                          // the score's count-down at the start is over
        GUIScript gui = Play.Gui;
        Assert.Equal(1, gui.aantalSterren);
        int stars = 1;
        // One point below each limit keeps the star count, and the next point adds a star: 30
        // gives 2, 80 gives 3, 150 gives 4, 250 gives 5 and 400 gives 6.
        foreach (int limit in new[] { 30, 80, 150, 250, 400 })
        {
            gui.addScore(limit - 1 - gui.score);
            Assert.Equal(stars, gui.aantalSterren);
            gui.addScore(1);
            Assert.Equal(++stars, gui.aantalSterren);
        }
        // Six stars is the top; 1000 more points add none.
        gui.addScore(1000);
        Assert.Equal(6, gui.aantalSterren);

        Boot();
        Play.StartRun();
        Player.Wait(0.3f);
        gui = Play.Gui;
        // Here a jump of 500 raises the stars by only one, and the next call, even with 0, raises
        // them by one more.
        gui.addScore(500);
        Assert.Equal(2, gui.aantalSterren);
        gui.addScore(0);
        Assert.Equal(3, gui.aantalSterren);

        // Dropping the car to y -6 ends the game. After that, addScore changes neither the score
        // nor the stars.
        Play.Car.transform.position = new Vector3(0, -6, 0);
        Player.Frame();
        Assert.True(gui.GameOver);
        int score = gui.score;
        gui.addScore(100);
        Player.Wait(2);
        Assert.Equal(score, gui.score);
        Assert.Equal(3, gui.aantalSterren);
        Play.NoExceptions();
    }

    /// <summary>Walls round the car so that it stands still and nothing reaches it.</summary>
    static void BoxIn(Vector3 p, bool sides)
    {
        // Walls 2.6 ahead and behind. With sides, there are also walls 7 long at 1.7 on either
        // side.
        Build.Obj("wall", null, null, p + new Vector3(0, 0, 2.6f)).Box(new Vector3(2, 1, 1));
        Build.Obj("wall", null, null, p + new Vector3(0, 0, -2.6f)).Box(new Vector3(2, 1, 1));
        if (!sides) return;
        Build.Obj("wall", null, null, p + new Vector3(1.7f, 0, 0)).Box(new Vector3(1.2f, 1, 7));
        Build.Obj("wall", null, null, p + new Vector3(-1.7f, 0, 0)).Box(new Vector3(1.2f, 1, 7));
    }

    [Fact]
    public void PoolTopUpsAndSpawnPoints()
    {
        Boot();
        Transform car = Play.Car.transform;
        Play.StartRun();
        BoxIn(car.position, true);                  // no new road tiles, no roadside police
        string[] tags = { "_policeCar", "_swat", "_armyJeep", "_tank", "_heliPolice", "_heliArmy" };
        // Active counts in the order of tags.
        int[] Counts() => tags.Select(Active).ToArray();
        // plays until the manager's next round has added what it adds (over a few frames); returns each
        // vehicle as it appeared, with its place relative to the car
        string[] Round()
        {
            // Pairs of object and description, so a vehicle seen over several frames is listed
            // once.
            var spawned = new System.Collections.Generic.HashSet<(GameObject, string)>();
            int[] before = Counts();
            int after = -1;
            // Stops after 2.1 s, or on the third frame after the frame in which any count first
            // rose. That frame sets after to 0, and the loop ends when it reaches 3.
            for (float end = Time.time + 2.1f; Time.time < end && after < 3; )
            {
                Player.Frame();
                foreach (string tag in tags)
                    foreach (GameObject o in GameObject.FindGameObjectsWithTag(tag).Where(o => Math.Abs(o.transform.position.y - 0.29f) < 0.005f))
                        spawned.Add((o, $"{tag} {o.transform.position.x - car.position.x:F0},{o.transform.position.z - car.position.z:F0}"));
                if (after >= 0 || Counts().Where((n, i) => n > before[i]).Any()) after++;
            }
            Assert.True(after >= 0, "a round tops up");
            return spawned.Select(x => x.Item2).OrderBy(x => x).ToArray();
        }

        // one star: a second police car; two: a police heli and two more police cars; at spawn points 20
        // from the car in the corners in turn, 10 back in z
        Assert.Equal(new[] { "_policeCar 20,-30" }, Round());
        Assert.Equal(2, Active("_policeCar"));
        Play.Gui.addSter();
        string[] second = Round();
        Assert.Equal(4, Active("_policeCar"));
        Assert.Equal(1, Active("_heliPolice"));
        string[] corners = { "20,-30", "-20,-30", "-20,10", "20,10" };
        Assert.Contains("_heliPolice -20,-30", second);
        // Spawn points rotate through the corners: the first police car took corner 0 and the heli
        // took corner 1. The police cars that follow take corners 2, 3 and so on; two cars give
        // "-20,10" and "20,10".
        Assert.Equal(Enumerable.Range(2, second.Length - 1).Select(i => "_policeCar " + corners[i % 4]).OrderBy(x => x), second.Where(x => x.StartsWith("_police")));

        // then, counted once each round is done: police car, swat, army jeep, tank, police heli, army heli
        // (-1: not topped up at that level, left as it is)
        int[][] levels = { new[] { 4, 2, 0, 0, 1, 0 }, new[] { -1, 4, 0, 0, 1, 0 }, new[] { -1, -1, 4, 0, 0, 1 }, new[] { -1, -1, 4, 3, 0, 1 } };
        foreach (int[] want in levels)
        {
            Play.Gui.addSter();
            Round();
            // Counts are compared as one string, with -1 masking each kind that is not checked at
            // that level.
            Assert.Equal(string.Join(",", want), string.Join(",", Counts().Select((n, i) => want[i] < 0 ? -1 : n)));
        }
        // With an army heli gone, the next round at six stars adds one back.
        UnityEngine.Object.Destroy(GameObject.FindGameObjectWithTag("_heliArmy")); Player.Frame();
        Round(); Assert.Equal(1, Active("_heliArmy")); // six stars make up a lost army heli
        Play.NoExceptions();
    }

    /// <summary>
    /// A 2.5 × 1 × 1 box body without gravity, so a hit pushes it without its height changing.
    /// </summary>
    static GameObject Block(string tag, Vector3 position)
    {
        GameObject block = Build.Obj("block", null, tag, position);
        block.Box(new Vector3(2.5f, 1, 1));
        block.Body(1).useGravity = false;
        return block;
    }

    [Fact]
    public void DamagePerThingHit()
    {
        Boot();
        vehicleBehaviour car = Play.Car;
        GUIScript gui = Play.Gui;
        Play.StartRun();
        NoScenePolice();
        Vector3 Ahead(float d) => car.transform.position + car.transform.forward * d;

        // A block 3.2 ahead, pushed at low speed, costs no health: health stays at the start value
        // of 60.
        GameObject slow = Block("obstacle", Ahead(3.2f));
        Assert.True(Play.Until(() => slow.GetComponent<Rigidbody>().velocity.z > 0.5f, 1), "the car pushes the block");
        Assert.Equal(60, car.carHealth);
        slow.SetActive(false);

        car.carHealth = car.startHealth = 1000;   // room for every hit
        Assert.True(Play.Until(() => car.rb.velocity.magnitude > 11, 5));
        const float k = 4 / 2f;                     // the inspector's damageConstant, halved in Start
        // Each entry is a tag, its damage factor and the points for hitting it. The hek tags cost
        // no health but score 2 and 10.
        foreach (var (tag, factor, points) in new[] { ("obstacle", 1f, 0), ("_policeCar", 0.8f, 15), ("_swat", 1f, 15), ("_armyJeep", 1.2f, 15), ("_tank", 2f, 15), ("hek", 0f, 2), ("hekBig", 0f, 10) })
        {
            float health = car.carHealth;
            int score = gui.score;
            GameObject block = Block(tag, Ahead(3.2f));
            Rigidbody body = block.GetComponent<Rigidbody>();
            // Waits up to 30 frames for the hit. The score is read each frame before the step, so
            // the difference holds only the hit's points.
            for (int i = 0; i < 30 && body.velocity.magnitude < 1; i++) { score = gui.score; Player.Frame(); }
            float speed = car.rb.velocity.magnitude;
            // The damage is k × factor × speed, within 2% plus 0.01. For example, a tank at speed
            // 12 costs 2 × 2 × 12 = 48.
            Assert.Equal(k * factor * speed, health - car.carHealth, 0.02f * k * factor * speed + 0.01f);
            Assert.True(points == gui.score - score, $"{tag}: {points} points, got {gui.score - score}");
            block.SetActive(false);
            Player.Wait(0.15f);
        }

        vehicleBehaviour police = ScenePolice;
        police.gameObject.SetActive(true);
        // The police car is placed standing 4.2 ahead, facing the same way, so the moving car runs
        // into it.
        police.transform.position = Ahead(4.2f);
        police.transform.rotation = car.transform.rotation;
        police.rb.velocity = Vector3.zero;
        float before = car.carHealth;
        Assert.True(Play.Until(() => car.carHealth < before, 0.5f));
        // The police car loses 3/0.8 = 3.75 times as much health as the player's car.
        Assert.Equal(3 / 0.8f, (police.startHealth - police.carHealth) / (before - car.carHealth), 2);
        Play.NoExceptions();
    }

    [Fact]
    public void BustedAgainstWrecked()
    {
        // boxed in by two walls: standing still with a police car alongside but more than 3 away is nothing;
        // within 3, arrested once the car has stood still for 1.3 s
        foreach (float apart in new[] { 3.4f, 2.6f })
        {
            Boot();
            Play.StartRun();
            Vector3 p = Play.Car.transform.position;
            BoxIn(p, false);
            // The police car is placed alongside, apart units away in x.
            ScenePolice.transform.position = p + new Vector3(apart, 0, 0);
            Player.Wait(1.1f);
            Assert.False(Play.Gui.GameOver);
            // At 3.4 apart the game never ends. At 2.6 it ends within the next 0.6 s.
            Assert.Equal(apart < 3, Play.Until(() => Play.Gui.GameOver, 0.6f));
        }
        // Time counts from the second boot, so this bounds the arrest to the 1.1 s wait plus the
        // 0.6 s window.
        Assert.True(Time.time < 1.6f);
        Player.Frame();
        Assert.Equal("arrested", Play.Gui.gameOverText);
        Assert.True(Play.Shows("arrested") && !Play.Shows("wrecked"));

        // falling below y -5
        Boot();
        Play.StartRun();
        vehicleBehaviour car = Play.Car;
        // y -4.5 is still in play. At -5.5 the game is over within two frames, shown as wrecked.
        car.transform.position = new Vector3(0, -4.5f, 0);
        Player.Frame();
        Assert.False(Play.Gui.GameOver);
        car.transform.position = new Vector3(0, -5.5f, 0);
        Player.Frame();
        Player.Frame();
        Assert.True(Play.Gui.GameOver);
        Assert.True(Play.Shows("wrecked") && !Play.Shows("arrested"));

        // upside down: 50 health every half second until it is gone
        Boot();
        Play.StartRun();
        car = Play.Car;
        // Rolled 180 degrees: within 0.6 s health goes from 60 to 10, and the next half second
        // ends the game.
        car.transform.eulerAngles = new Vector3(0, 0, 180);
        Assert.True(Play.Until(() => car.carHealth < 60, 0.6f));
        Assert.Equal(10, car.carHealth);
        Assert.False(Play.Gui.GameOver);
        Assert.True(Play.Until(() => Play.Gui.GameOver, 0.6f));
        Assert.Equal("wrecked", Play.Gui.gameOverText);
        Play.NoExceptions();
    }
}
