// J15 car selection, J16 win a car, J18 small effects, and the rules they rest on.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CarTests
{
    /// <summary>
    /// Returns the text of the last drawn entry with this style, or null when nothing with that
    /// style was drawn this frame.
    /// </summary>
    static string Box(string style) => Host.drawn.LastOrDefault(d => d.style == style)?.text;
    /// <summary>
    /// True when any drawn entry this frame is a button with this style.
    /// </summary>
    static bool Button(string style) => Host.drawn.Any(d => d.kind == "button" && d.style == style);
    /// <summary>
    /// Returns the first component of type T that is found; the array index throws if there is
    /// none.
    /// </summary>
    static T One<T>() where T : Component => Object.FindObjectsOfType<T>()[0];
    /// <summary>
    /// Reads whether the AudioSource on the object tagged "tikSound" is playing at this moment.
    /// </summary>
    static bool Tik => GameObject.FindGameObjectWithTag("tikSound").GetComponent<AudioSource>().isPlaying;
    static Transform Cam => Camera.main.transform;
    /// <summary>
    /// Drags one finger from (x1, y1) to (x2, y2) in s seconds; a smaller s gives a faster flick.
    /// </summary>
    static void Swipe(float x1, float y1, float x2, float y2, float s = 0.3f) => Player.Swipe(s, new Vector2(x1, y1), new Vector2(x2, y2));

    /// <summary>
    /// Signed shortest turn in degrees, in the range -180 to 180. C# keeps the sign of the left
    /// operand in %, so 540 is added to keep the value positive. From 350 to 10: -340 % 360 = -340,
    /// +540 = 200, %360 = 200, -180 = 20.
    /// </summary>
    static float Turn(float from, float to) => ((to - from) % 360 + 540) % 360 - 180;

    /// <summary>
    /// Boots the game and opens the car selection from the start screen, then waits for that scene
    /// to be up.
    /// </summary>
    static void BootToCarSelect()
    {
        Play.Boot();
        Player.Wait(0.2f);
        Player.Tap(100, 660); // the start screen's car button
        Player.Wait(0.3f);
    }

    /// <summary>
    /// Money is set before carWinScene loads, so the scene sees it. Random is seeded after the load
    /// and before the first frame, so each seed repeats the same draws. The seed tables in the
    /// tests below rely on this.
    /// </summary>
    static void BootToCarWin(int money, int seed)
    {
        Play.Boot();
        Player.Wait(0.2f);
        PlayerPrefs.SetInt("money", money);
        Host.LoadScene("carWinScene");
        Random.InitState(seed);
        Player.Frame();
    }

    [Fact]
    public void J15_CarSelection()
    {
        Play.Boot();
        // Set before the first wait, so the selection scene reads this car as already owned.
        PlayerPrefs.SetInt("2carLock2", 1); // a car won earlier
        Player.Wait(0.2f);
        Player.Tap(100, 660);
        Player.Wait(0.3f);
        // Level 2 is the car selection. It opens on Santa, labelled common with 2*90, and offers
        // play. No tick sound plays until a car slides.
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal("Santa", Box("styleName"));
        Assert.True(Play.Shows("common") && Play.Shows("2*90"));
        Assert.True(Button("stylePlay"));
        Assert.False(Tik);

        Swipe(900, 400, 500, 400); // two cars to the right: City 3, locked
        Player.Wait(1.5f);
        // The tick sound plays while the cars slide past.
        Assert.True(Tik);
        Assert.Equal("City 3", Box("styleName"));
        Assert.False(Button("stylePlay"));
        // Single: a locked car draws exactly one price box and no play button. Tapping the play
        // position then starts a purchase, which fails here.
        Assert.Equal(" 1.99", Host.drawn.Single(d => d.style == "styleKoop").text);
        Player.Tap(1150, 660);
        Assert.Equal("purchase failed", One<Text>().text);

        // A vertical swipe changes the collection. Desert 3 is owned, so play is offered again.
        Swipe(640, 500, 640, 300); // up: the next collection
        Player.Wait(1.5f);
        Assert.Equal("Desert 3", Box("styleName"));
        Assert.True(Button("stylePlay"));
        // Play stores car 2 and collection 1 at once, and level 1 loads 1.5 s later.
        Player.Tap(1150, 660);
        Assert.Equal(2, PlayerPrefs.GetInt("car"));
        Assert.Equal(1, PlayerPrefs.GetInt("collection"));
        Player.Wait(1.5f);
        Assert.Equal(1, Application.loadedLevel);

        Player.Tap(100, 660); Player.Wait(0.3f); // back to the car selection: Desert 3 in front
        Swipe(900, 400, 700, 400); Player.Wait(1.5f); // Desert 4, locked
        Assert.Contains(Host.drawn, d => d.style == "styleKoop");
        // Builds a touch for finger 0 at the screen centre, with the given phase and delta.
        Touch Finger(TouchPhase phase, float dx, float dy) => Player.Finger(0, new Vector2(640, 360), phase, new Vector2(dx, dy));
        Player.Frame(new[] { Finger(TouchPhase.Began, 0, 0) }); Player.Frame(new[] { Finger(TouchPhase.Moved, 0, -10) }); // one finger: up, then sideways
        // y is read after the upward step. An unchanged height after the sideways step shows that
        // the sideways move does not shift the camera vertically.
        float y = Cam.position.y; Player.Frame(new[] { Finger(TouchPhase.Moved, 30, 0) }); Player.Frame(new[] { Finger(TouchPhase.Ended, 0, 0) });
        Assert.Equal(y, Cam.position.y);
        Player.Escape(); Player.Wait(1.5f);
        // n marks the log length, so only lines written after the tap are searched. "urchase"
        // matches both "Purchase" and "purchase".
        int n = Host.log.Count;
        Player.Tap(1175, 660); Player.Frame(); // Scene1's settings button, not the store's price button
        Assert.True(Play.Shows("mute") && !Host.log.Skip(n).Any(l => l.Contains("urchase")));
        Play.NoExceptions();
    }

    [Fact]
    public void J16_WinACar()
    {
        Play.Boot();
        Player.Wait(0.2f); // the first game gives 100 cash
        Host.LoadScene("carWinScene");
        Random.InitState(1);
        Player.Frame();
        // With the first game's 100 cash, the spin button is drawn.
        Assert.True(Button("styleSpin"));
        Assert.Equal("100", Box("styleMoneyText"));
        // Spinning costs all 100 cash at once.
        Player.Tap(1150, 660);
        Assert.Equal(0, PlayerPrefs.GetInt("money"));
        // 8.5 s lets the wheel stop. Seed 1 lands on Desert 3, which is car 2 of collection 1, so
        // its unlock key is "2carLock2".
        Player.Wait(8.5f);
        Assert.True(Play.Shows("Desert 3"));
        Assert.Equal("new", Box("styleName"));
        Assert.Equal(2, PlayerPrefs.GetInt("car"));
        Assert.Equal(1, PlayerPrefs.GetInt("collection"));
        Assert.Equal(1, PlayerPrefs.GetInt("2carLock2"));
        // After a win the spin button is gone.
        Assert.False(Button("styleSpin"));
        Player.Tap(100, 660); // radGui's play button
        Player.Wait(1.5f);
        Assert.Equal(1, Application.loadedLevel);
        Play.NoExceptions();
    }

    [Fact]
    public void J18_SmallEffects()
    {
        Play.Boot();
        // Kept so the test can check later that the very same object survives the trip back to
        // level 1.
        GameObject unibill = GameObject.FindGameObjectWithTag("unibill");
        Image lights = One<policeLightsScript1>().GetComponent<Image>();
        GameObject carButton = One<flashButton>().gameObject;
        var seen = new HashSet<string>();
        // Twelve samples 0.1 s apart cover 1.2 s. The lights' sprite and the car button's
        // normal/pressed sprite pair are each collected.
        for (int i = 0; i < 12; i++)
        {
            Player.Wait(0.1f);
            seen.Add(lights.sprite.name);
            seen.Add(carButton.GetComponent<Image>().sprite.name + "/" + carButton.GetComponent<Button>().spriteState.pressedSprite.name);
        }
        // Exactly four names appear in all: two light sprites and two button sprite pairs, so both
        // alternate.
        Assert.Equal(new[] { "base/baseDruk", "blueLight", "flash/flashDruk", "redLight" }, seen.OrderBy(s => s));

        checkGroundmaterial ground = Play.Car.GetComponent<checkGroundmaterial>();
        Assert.True(ground.RRg2.enableEmission && ground.RLg2.enableEmission); // the start road is grass
        Assert.False(ground.RRs2.enableEmission || ground.RLs2.enableEmission);

        Player.Tap(100, 660);
        Player.Wait(0.2f);
        Player.Escape();
        Player.Wait(1.5f);
        Assert.Equal(1, Application.loadedLevel);
        // After the round trip there is exactly one unibill object, and it is the original, plus
        // exactly one adcolonyObj.
        Assert.Same(unibill, GameObject.FindGameObjectsWithTag("unibill").Single());
        Assert.Single(GameObject.FindGameObjectsWithTag("adcolonyObj"));
        Play.NoExceptions();
    }

    [Fact]
    public void SlotChancesPickRarityAndCarRange()
    {
        // seed: kansEnd at the edge of each chance band -> rarity, car, collection
        foreach (var (seed, turn, car, collection) in new[] { (1265, -90, 11, 2), (1221, 90, 12, 0), (117, 180, 21, 1), (1193, 0, 29, 1) })
        {
            // Each case reboots with exactly the 100 cash a spin needs, under its own seed.
            BootToCarWin(100, seed);
            Player.Tap(1150, 660);
            // By 5.3 s the wheel's target angle is set.
            Player.Wait(5.3f);
            Assert.Equal(turn, One<slotController>().turnTarget);
            Assert.Equal(car, PlayerPrefs.GetInt("car"));
            Assert.Equal(collection, PlayerPrefs.GetInt("collection"));
            // The key's prefix depends on the collection: "" for 0, "2" for 1, "3" for 2. For
            // example (117, 180, 21, 1) checks "2carLock21".
            Assert.Equal(1, PlayerPrefs.GetInt(new[] { "", "2", "3" }[collection] + "carLock" + car));
        }
        Play.NoExceptions();
    }

    [Fact]
    public void SpinNeeds100CashAndAnOwnedCarSaysTryAgain()
    {
        // One cash short: no spin button, and a tap at its place changes neither money nor the
        // stored car.
        BootToCarWin(99, 1221);
        Assert.False(Button("styleSpin"));
        Player.Tap(1150, 660);
        Player.Wait(0.6f);
        Assert.Equal(99, PlayerPrefs.GetInt("money"));
        Assert.Equal(0, PlayerPrefs.GetInt("car"));

        BootToCarWin(100, 1221); // wins car 12 of collection 0, already owned
        // Marked owned after the load and before the spin, so the win lands on a car that is
        // already unlocked.
        PlayerPrefs.SetInt("carLock12", 1);
        Player.Tap(1150, 660);
        Player.Wait(8.5f);
        // An owned car shows "try again" next to its name, and its key stays 1.
        Assert.Equal("try again", Box("styleName"));
        Assert.True(Play.Shows("Noir"));
        Assert.Equal(1, PlayerPrefs.GetInt("carLock12"));
        Player.Escape();
        Player.Wait(1.5f);
        Assert.Equal(1, Application.loadedLevel);
        Play.NoExceptions();
    }

    [Fact]
    public void CarSelectorMomentumEdgesAndRarityBands()
    {
        BootToCarSelect();
        var selector = One<carSelector>();
        // A fast flick to the right pushes the camera more than 3 past the left edge at x 0. A
        // second later it is pulled back to 0.
        Swipe(300, 400, 900, 400, 0.1f); // past the left edge
        Assert.True(Cam.position.x < -3);
        Player.Wait(1);
        Assert.Equal(0, Cam.position.x, 1);

        var rarities = new HashSet<string>();
        float furthest = 0;
        // Three quick flicks to the left. After each one, 60 frames record the rarity label and
        // the furthest camera x.
        for (int k = 0; k < 3; k++)
        {
            Swipe(1200, 400, 100, 400, 0.05f); // flicks: the camera slides on
            float released = Cam.position.x;
            for (int i = 0; i < 60; i++)
            {
                Player.Frame();
                rarities.Add(Host.drawn.First(d => d.style == "styleName2").text);
                furthest = System.Math.Max(furthest, Cam.position.x);
            }
            // On the first flick the camera goes on more than 30 past where the finger let go.
            if (k == 0) Assert.True(Cam.position.x > released + 30);
        }
        Assert.True(furthest > 85); // past the right edge
        Player.Wait(1.5f);
        Assert.Equal(80, Cam.position.x, 1); // the last car, after 3 rarity gaps
        // Index 29 is the car shown as City 30, the last one. Its price is 4.99.
        Assert.Equal(29, selector.selectedCar);
        Assert.True(Play.Shows("City 30") && Play.Shows("legendary"));
        Assert.Equal(" 4.99", Box("styleKoop"));
        // All four rarity labels were shown during the slide.
        Assert.Equal(new[] { "common", "epic", "legendary", "rare" }, rarities.OrderBy(r => r));
        Color bg = Camera.main.backgroundColor;
        // The last car's background is close to (1, 0.8, 0.2). The message prints the colour if
        // the check fails.
        Assert.True(Mathf.Abs(bg.r - 1) < 0.05f && Mathf.Abs(bg.g - 0.8f) < 0.05f && Mathf.Abs(bg.b - 0.2f) < 0.05f, bg.ToString());
        Play.NoExceptions();
    }

    [Fact]
    public void CarSelectorOpensOnStoredCarAndChecksRarityTotals()
    {
        Play.Boot();
        Player.Frame();
        // The stored car 12 of collection 1 opens as Desert 13, labelled rare. The default counts
        // log no amount error.
        PlayerPrefs.SetInt("car", 12);
        PlayerPrefs.SetInt("collection", 1);
        Host.LoadScene("carSelectScene");
        Player.Wait(0.3f);
        Assert.True(Play.Shows("Desert 13") && Play.Shows("rare"));
        Assert.DoesNotContain(Host.log, l => l.StartsWith("Error: amount"));

        // Builds the normal car selection but sets goldAmount to 2, so the colour totals no longer
        // add up and the error line is logged.
        Host.RegisterScene("carSelectOdd", () => { MenuScenes.BuildCarSelect(); One<carSelector>().goldAmount = 2; });
        Host.LoadScene("carSelectOdd");
        Player.Frame();
        Assert.Contains("Error: amount of cars are not equal to the amount of cars devided into colors", Host.log);
        Player.Escape();
        Player.Wait(1.5f);
        Assert.Equal(1, Application.loadedLevel);
        Play.NoExceptions();
    }

    [Fact]
    public void GroundTagPicksTyreParticles()
    {
        Play.Boot();
        Player.Wait(0.1f);
        checkGroundmaterial g = Play.Car.GetComponent<checkGroundmaterial>();
        // A ray 1 unit down from the RR wheel finds the road collider under the car. Retagging
        // that road changes which particle systems the car switches on.
        Physics.Raycast(g.RR.transform.position, -Vector3.up, out RaycastHit hit, 1f);
        GameObject road = hit.collider.gameObject;
        // On sand, both sand emitters are on and both grass emitters are off.
        road.tag = "sand";
        Player.Frame();
        Assert.True(g.RRs2.enableEmission && g.RLs2.enableEmission);
        Assert.False(g.RRg2.enableEmission || g.RLg2.enableEmission);
        ParticleSystem[] sh = { g.SH1, g.SH2, g.SH3, g.SH4 };
        // Each tag sh1 to sh4 starts its own system. Each one is checked to be idle before its tag
        // is set.
        for (int i = 0; i < 4; i++)
        {
            Assert.False(sh[i].isPlaying);
            road.tag = "sh" + (i + 1);
            Player.Frame();
            Assert.True(sh[i].isPlaying && sh[i].enableEmission);
        }
        // An untagged road switches off emission on all eight systems.
        road.tag = "Untagged";
        Player.Frame();
        Assert.DoesNotContain(new[] { g.RRs2, g.RRg2, g.RLs2, g.RLg2, g.SH1, g.SH2, g.SH3, g.SH4 }, p => p.enableEmission);
        Play.NoExceptions();
    }

    [Fact]
    public void LowSettingsKeepParticlesOff()
    {
        // A boot at 800x480 leaves settings at 1. Both tyre systems under the car and the grass
        // emitters stay off.
        Play.Boot(800, 480);
        Player.Wait(0.2f);
        Assert.Equal(1, PlayerPrefs.GetInt("settings"));
        stopParticles[] tyres = Play.Car.GetComponentsInChildren<stopParticles>();
        Assert.Equal(2, tyres.Length);
        Assert.All(tyres, t => Assert.False(t.GetComponent<ParticleSystem>().enableEmission));
        checkGroundmaterial g = Play.Car.GetComponent<checkGroundmaterial>();
        Assert.False(g.RRg2.enableEmission || g.RLg2.enableEmission); // on grass, but off
        Play.NoExceptions();
    }

    [Fact]
    public void LoadingIconTurnsWhileShown()
    {
        Play.Boot();
        Player.Frame();
        GameObject panel = Play.Gui.loadingPanel;
        panel.SetActive(true); // as Purchaser does while the store works
        Transform icon = panel.GetComponentsInChildren<rotateUI>().Single().transform;
        Player.Wait(0.5f);
        float z = icon.eulerAngles.z;
        // Precision 0 rounds both values, so the icon is at about 100 degrees after half a second.
        Assert.Equal(100, z, 0);
        panel.SetActive(false);
        Player.Wait(0.5f);
        // Once the panel is hidden, the angle no longer changes.
        Assert.Equal(z, icon.eulerAngles.z);
        Play.NoExceptions();
    }

    [Fact]
    public void PersistentObjectsStayOneAfterReboot()
    {
        Play.Boot();
        Player.Frame();
        GameObject unibill = GameObject.FindGameObjectWithTag("unibill"), ads = GameObject.FindGameObjectWithTag("adcolonyObj");
        // Loading SceneBeforeBoot ends in level 1 with exactly one of each persistent object, and
        // they are the same instances as before.
        Host.LoadScene("SceneBeforeBoot");
        Player.Wait(0.2f);
        Assert.Equal(1, Application.loadedLevel);
        Assert.Same(unibill, GameObject.FindGameObjectsWithTag("unibill").Single());
        Assert.Same(ads, GameObject.FindGameObjectsWithTag("adcolonyObj").Single());
        Play.NoExceptions();
    }

    /// <summary>
    /// A prefab whose name and tag are both the given tag, so its clones can be counted by tag.
    /// </summary>
    static GameObject Prefab(string tag) => Host.Prefab(() => new GameObject(tag) { tag = tag });

    /// <summary>
    /// Builds one wheel, with one prefab per frame colour and one car per rarity. The real chances
    /// default to 25 each, which adds up to 100, and the wheel has 4 slots.
    /// </summary>
    static void Rad(GameObject[] prefabs, int common, int rare, int epic, int legendary, int realCommon = 25, int realRare = 25, int realEpic = 25, int realLegendary = 25)
    {
        radController rad = new GameObject("rad").AddComponent<radController>();
        rad.frameGroen = prefabs[0].transform; rad.frameBlauw = prefabs[1].transform; rad.framePaars = prefabs[2].transform; rad.frameGoud = prefabs[3].transform;
        rad.commonCar = new[] { prefabs[4].transform }; rad.rareCar = new[] { prefabs[5].transform };
        rad.epicCar = new[] { prefabs[6].transform }; rad.legendaryCar = new[] { prefabs[7].transform };
        rad.kansCommon = common; rad.kansRare = rare; rad.kansEpic = epic; rad.kansLegendary = legendary;
        rad.echtekansCommon = realCommon; rad.echtekansRare = realRare; rad.echtekansEpic = realEpic; rad.echtekansLegendary = realLegendary;
        rad.aantalInRad = 4;
    }

    [Fact]
    public void RadControllerFillsTheWheelByItsChances()
    {
        Play.Boot();
        string[] tags = { "green", "blue", "purple", "gold", "common", "rare", "epic", "legendary" };
        Host.RegisterScene("rad", () =>
        {
            GameObject[] p = tags.Select(Prefab).ToArray();
            // Each of these four wheels gives 100 to one band, so that band's frame and car fill
            // all 4 of its slots.
            Rad(p, 100, 0, 0, 0); Rad(p, 0, 100, 0, 0); Rad(p, 0, 0, 100, 0); Rad(p, 0, 0, 0, 100);
            Rad(p, 60, 25, 12, 2);                // 99%: nothing
            Rad(p, 60, 25, 12, 3, 50, 50, 0, 1);  // real chances 101%: nothing
        });
        Host.LoadScene("rad");
        Player.Frame();
        // The expected slot positions: radius 25 in the y-z plane, starting at +z and going on
        // through +y, -z and -y.
        var ring = new[] { new Vector3(0, 0, 25), new Vector3(0, 25, 0), new Vector3(0, 0, -25), new Vector3(0, -25, 0) };
        for (int k = 0; k < 4; k++)
        {
            GameObject[] frames = GameObject.FindGameObjectsWithTag(tags[k]), cars = GameObject.FindGameObjectsWithTag(tags[k + 4]);
            // Exactly 4 of each tag also shows that the two wheels with bad totals added none of
            // these objects.
            Assert.Equal(4, frames.Length);
            Assert.Equal(4, cars.Length);
            for (int i = 0; i < 4; i++)
            {
                Assert.True((frames[i].transform.position - ring[i]).magnitude < 0.01f, frames[i].transform.position.ToString());
                // Each car is placed exactly on its frame.
                Assert.Equal(frames[i].transform.position, cars[i].transform.position);
            }
        }
        // Both totals are reported: the first for the chances and the second for the real chances.
        Assert.Contains("de kansen opgeteld zijn niet gelijk aan 100%, check wat je hebt ingevuld", Host.log);
        Assert.Contains("de echte kansen opgeteld zijn niet gelijk aan 100%, check wat je hebt ingevuld", Host.log);
        Play.NoExceptions();
    }

    [Fact]
    public void RadCameraRisesWhenTold()
    {
        Play.Boot();
        var cam = new GameObject("radCam").AddComponent<radCameraScript>();
        cam.transform.position = new Vector3(2, 0, -10);
        // Before makeRadGo the camera does not move.
        Player.Wait(0.5f);
        Assert.Equal(new Vector3(2, 0, -10), cam.transform.position);
        cam.makeRadGo();
        Player.Wait(0.1f);
        float y = cam.transform.position.y;
        // 0.1 s after the call the camera is on its way up. After 2 s more it rests at about 132,
        // with x and z unchanged.
        Assert.InRange(y, 1, 131);
        Player.Wait(2);
        Assert.Equal(132, cam.transform.position.y, 1);
        Assert.Equal(2, cam.transform.position.x);
        Assert.Equal(-10, cam.transform.position.z);
        Play.NoExceptions();
    }

    [Fact]
    public void CarControllerTiltsAndSteersByTouch()
    {
        Play.Boot();
        carController car = null;
        // A bare car: a Rigidbody, a child tagged mainMesh, a turn rate of 100 around y, and two
        // skidmark systems.
        Host.RegisterScene("drift", () =>
        {
            var go = new GameObject("car");
            go.AddComponent<Rigidbody>();
            new GameObject("mesh") { tag = "mainMesh" }.transform.parent = go.transform;
            car = go.AddComponent<carController>();
            car.eulerAngleVelocity = new Vector3(0, 100, 0);
            car.skidmarks = new[] { new GameObject("skidL").AddComponent<ParticleSystem>(), new GameObject("skidR").AddComponent<ParticleSystem>() };
        });
        Host.LoadScene("drift");
        Player.Frame();
        Transform mesh = GameObject.FindGameObjectWithTag("mainMesh").transform;
        float yaw = car.transform.eulerAngles.y;

        Player.Hold(1, new Vector2(200, 400)); // left half
        // Holding on the left gives kantel between -6 and -4.6. The mesh shows it as a wrapped
        // angle, so -5 becomes 355.
        Assert.InRange(car.kantel, -6, -4.6f);
        Assert.Equal(360 + car.kantel, mesh.localEulerAngles.z, 1);
        Assert.True(car.skidmarks[0].isPlaying && car.skidmarks[1].isPlaying);
        // Turn handles the wrap, so a drop from a small yaw to one in the 350s counts as a
        // negative turn.
        Assert.True(Turn(yaw, car.transform.eulerAngles.y) < -20);

        yaw = car.transform.eulerAngles.y;
        Player.Hold(1.5f, new Vector2(1000, 400)); // right half
        // The right half mirrors this: a positive kantel and a positive turn of more than 20
        // degrees.
        Assert.InRange(car.kantel, 4.6f, 6);
        Assert.True(Turn(yaw, car.transform.eulerAngles.y) > 20);

        Player.Wait(1.5f); // let go: straight again
        // Without touch, kantel settles near 0 and both skidmarks stop.
        Assert.InRange(car.kantel, 0, 0.2f);
        Assert.False(car.skidmarks[0].isPlaying || car.skidmarks[1].isPlaying);
        Play.NoExceptions();
    }
}
