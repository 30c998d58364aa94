// Boot, start/pause/quit, camera, gifts, settings, special offer and purchases (J1, J2, J4, J9, J10,
// J14, J17), then the rules they rest on: settings by screen size, the gift timer, rewarded cash,
// purchase messages, product ids and the special offer's pick.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Returns the first element drawn in the last frame that is a button with this GUI style.
    /// First() throws if none is drawn, so the frame that shows the button must already have run.
    /// </summary>
    static Drawn Btn(string style) => Host.drawn.First(d => d.kind == "button" && d.style == style);
    /// <summary>
    /// Taps the centre of a drawn rect. For example, a rect at x 100 with width 200 is tapped at x
    /// 200.
    /// </summary>
    static void TapAt(Drawn d) => Player.Tap(d.rect.x + d.rect.width / 2, d.rect.y + d.rect.height / 2);
    /// <summary>
    /// Looked up by tag on every use, so it follows whichever purchaser the current scene holds.
    /// </summary>
    static Purchaser Store => Play.Find<Purchaser>("unibill");
    static string StoreText => Store.purchaseText.GetComponent<Text>().text;
    static int Money => PlayerPrefs.GetInt("money");
    /// <summary>
    /// Writes "sysString" as the time t before now, encoded with DateTime.ToBinary and then written
    /// in decimal. The gift tests use it to set how long ago the last gift was collected.
    /// </summary>
    static void Ago(TimeSpan t) => PlayerPrefs.SetString("sysString", DateTime.Now.Subtract(t).ToBinary().ToString());

    /// <summary>Starts a run and ends it by the game's own arrest: the car is stopped between two walls
    /// with the scene's police car beside it, within 3, until it has stood still 1.3 s.</summary>
    static void Crash()
    {
        // The run starts first, so the scene's police car is active before it is placed.
        Play.StartRun();
        Transform car = Play.Car.transform, police = Play.Find<eventManager>("eventManager").policeCar;
        // Walls 2.6 ahead of and behind the car along its forward axis leave it no room to move on
        // its line.
        Build.Obj("wall", null, null, car.position + car.forward * 2.6f).Box(new Vector3(2, 1, 1));
        Build.Obj("wall", null, null, car.position - car.forward * 2.6f).Box(new Vector3(2, 1, 1));
        // The police car is put 2.6 to the car's right, facing the same way and at rest, so it
        // stays beside the stopped car.
        police.position = car.position + car.right * 2.6f;
        police.rotation = car.rotation;
        police.GetComponent<Rigidbody>().velocity = Vector3.zero;
        // Until gives up after 3 game seconds, which leaves room for the 1.3 s standstill.
        Assert.True(Play.Until(() => Play.Gui.GameOver, 3));
    }

    /// <summary>Plays until the game over panels have slid in.</summary>
    static void GameOverGuiIn()
    {
        // The loop waits at most 900 frames for the last panel flag; the 0.7 s after it covers the
        // slide. If the flag never sets, the test goes on and the later asserts fail instead.
        for (int i = 0; i < 900 && !Play.Gui.gameOverGui4; i++) Player.Frame();
        Player.Wait(0.7f);
    }

    [Fact]
    public void J1_Boot()
    {
        Play.Boot();
        // bootGUI's two title boxes in the boot frame
        Assert.Contains(Host.drawn, d => d.style == "styleText1" && d.rect.x == 520 && d.rect.y == 185);
        Assert.Contains(Host.drawn, d => d.style == "styleText2" && d.rect.x == 550 && d.rect.y == 240);
        // The first-start defaults on a 1280x720 screen: "ft" marked, battery saver on, quality 2,
        // 50 fps and settings 0. The volume is still 0 because the camera's fade in raises it
        // later.
        Assert.Equal(1, PlayerPrefs.GetInt("ft"));
        Assert.Equal(1, PlayerPrefs.GetInt("battery"));
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.Equal(50, Application.targetFrameRate);
        Assert.Equal(0, PlayerPrefs.GetInt("settings"));
        Assert.Equal(0f, AudioListener.volume);
        Assert.True(Play.Logged("loaded scene Scene1"));
        Assert.Equal(1, Application.loadedLevel);
        // the store and ad objects came along and the store is set up with all 90 product ids
        Assert.True(Store.ready);
        // The store's setup logs this line while it registers its product ids. The test only
        // checks that it appears.
        Assert.True(Play.Logged("Error: IMO-SKU_Type3: 29 vs com.example.smashyroad.c2car29"));
        Assert.NotNull(GameObject.FindGameObjectWithTag("adcolonyObj"));
        Assert.False(Player.Run("wait 2s")); // a mistyped input line is refused, and the start goes on
        // This covers the whole boot, including the refused input line.
        Play.NoExceptions();
    }

    [Fact]
    public void J2_StartPauseQuit()
    {
        Play.Boot();
        var ev = Play.Find<eventManager>("eventManager");
        var drive = Play.Car.GetComponent<EVP.VehicleController>();
        Play.StartRun();
        Assert.True(ev.gameStarted);
        // Single() also requires exactly one instance in the scene.
        Assert.True(UnityEngine.Object.FindObjectsOfType<omgevingManager>().Single().gameStarted);
        Assert.True(UnityEngine.Object.FindObjectsOfType<trafficManager>().Single().gameStarted);
        // The product 0.5 × 1.05 × 12500 is 6562.5; it is compared to one decimal place.
        Assert.Equal(0.5f * 1.05f * 12500f, drive.maxDriveForce, 1); // car 0's stats
        Assert.True(Play.Gui.start);
        Assert.Equal(1, Play.Gui.aantalSterren);
        Assert.True(ev.policeCar.gameObject.activeSelf);
        // The police car starts 35 ahead of the player in z, compared to whole units.
        Assert.Equal(Play.Car.transform.position.z + 35, ev.policeCar.position.z, 0);
        Player.Wait(1.5f); // the camera's fade in sets the sound until it ends
        Assert.True(Host.drawn.Single(d => d.style == "styleText1").rect.x > 900); // the start GUI slid out

        // Pausing only works once the fade has ended; during the fade, the camera would set the
        // volume again. The first Escape stops time and sound, and the second restores both.
        Player.Escape();
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0f, AudioListener.volume);
        Player.Escape();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, AudioListener.volume);

        Crash();
        Player.Escape();
        // Escape on the game over reloads Scene1. The loop runs up to 600 frames until that scene
        // has been logged twice: once at boot and once now.
        for (int i = 0; i < 600 && Host.log.Count(l => l == "loaded scene Scene1") < 2; i++) Player.Frame();
        Assert.Equal(2, Host.log.Count(l => l == "loaded scene Scene1"));
        Assert.False(Play.Gui.GameOver);
        // The extra frame lets the reloaded scene settle, so the quit below comes from the next
        // Escape alone.
        Player.Frame();
        Assert.False(Host.quit);
        Player.Escape();
        Assert.True(Host.quit);
        Play.NoExceptions();
    }

    [Fact]
    public void J4_Camera()
    {
        Play.Boot();
        var cam = Play.Find<cameraScript>("MainCamera");
        // The camera draws its "fade" texture from the first frame after boot.
        Player.Frame();
        Assert.Contains(Host.drawn, d => d.kind == "texture" && d.text == "fade");
        Player.Wait(0.5f);
        Assert.InRange(AudioListener.volume, 0.2f, 0.8f); // the sound follows the fade in
        Player.Wait(1);
        Assert.InRange(AudioListener.volume, 0.99f, 1f);
        // After 1.5 s the fade has ended and no texture is drawn.
        Assert.DoesNotContain(Host.drawn, d => d.kind == "texture");

        // leaving a scene fades out again: the car selection's Escape back to Scene1
        Player.Tap(105, 660);
        // The tap at (105, 660) opened the car selection, which is level 2.
        Player.Wait(1.5f);
        Assert.Equal(2, Application.loadedLevel);
        // Escape in the car selection first fades out with the sound. Level 1 is only loaded once
        // the fade is done, about 1.5 s later.
        Player.Escape();
        Player.Wait(0.5f);
        Assert.Contains(Host.drawn, d => d.kind == "texture");
        Assert.InRange(AudioListener.volume, 0.2f, 0.8f);
        Player.Wait(1);
        Assert.Equal(1, Application.loadedLevel);

        // The camera is looked up again because the reload replaced it.
        cam = Play.Find<cameraScript>("MainCamera");
        Play.StartRun();
        Player.Wait(3);
        Transform car = Play.Car.transform;
        // The camera sits at the car's position minus its current offsets, compared to one decimal
        // place.
        Assert.Equal(car.position.x - cam.afstandXbegin, cam.transform.position.x, 1);
        Assert.Equal(car.position.z - cam.afstandZbegin, cam.transform.position.z, 1);
        Assert.InRange(cam.afstandXbegin, -19.99f, -17.5f); // easing from -17 to -20 after the start
        float speed = car.GetComponent<Rigidbody>().velocity.magnitude;
        Assert.True(speed > 8);
        // The orthographic size grows with speed as 8 + speed / 8; at 16 m/s it would be 10.
        Assert.Equal(8 + speed / 8, cam.GetComponent<Camera>().orthographicSize, 0);
        Play.NoExceptions();
    }

    [Fact]
    public void J9_GiftsAndRewardedCash()
    {
        Play.Boot();
        // "firstPlay" 1 means a game has been played, so the gift timer counts from "sysString".
        // Five hours ago passes the countdown that starts at "4#59".
        PlayerPrefs.SetInt("firstPlay", 1);
        Ago(TimeSpan.FromHours(5));
        Crash();
        GameOverGuiIn();
        // The label starts with two spaces and must match exactly.
        Assert.True(Play.Shows("  free gift"));
        int before = Money;
        TapAt(Btn("styleKado"));
        Player.Wait(1.8f);
        // About 1.8 s after the tap, the amount won is drawn in the styleWinText box.
        int win = int.Parse(Host.drawn.Single(d => d.style == "styleWinText").text);
        Assert.InRange(win, 70, 149);
        Player.Wait(2.3f);
        // By 4.1 s after the tap, the win has been added to the money exactly once.
        Assert.Equal(before + win, Money);
        Assert.True(Play.Shows(win + " cash earned"));
        Assert.False(Play.Gui.freeGift);
        Play.NoExceptions();
    }

    [Fact]
    public void J10_SettingsAndLinks()
    {
        Play.Boot();
        Player.Wait(1.5f); // the camera's fade sets the sound until it ends
        // The settings button sits in the bottom-right corner of a 1280x720 screen.
        Player.Tap(1175, 660);
        Assert.True(Play.Gui.settings);
        Assert.True(Play.Shows("battery saver"));
        // The consent row is only drawn while "canCollectPi" is 1, as checked further down.
        Assert.False(Play.Shows("Withdraw Consent"));

        // Each tap on this row flips the "mute" pref and the listener volume together.
        Player.Tap(960, 152);
        Assert.Equal(1, PlayerPrefs.GetInt("mute"));
        Assert.Equal(0f, AudioListener.volume);
        Player.Tap(960, 152);
        Assert.Equal(0, PlayerPrefs.GetInt("mute"));
        Assert.Equal(1f, AudioListener.volume);

        // battery saver: on at the first start, "battery" 0 is quality 1, 1 is quality 2
        Player.Tap(960, 272);
        // Switching battery saver off sets quality 1; switching it on again sets quality 2.
        Assert.Equal(0, PlayerPrefs.GetInt("battery"));
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Player.Tap(960, 272);
        Assert.Equal(1, PlayerPrefs.GetInt("battery"));
        Assert.Equal(2, QualitySettings.GetQualityLevel());

        Player.Tap(640, 667);
        Assert.True(Play.Logged("OpenURL https://policy.example/privacy"));
        // Restore is not supported here, so only the failure line is logged; the tap also closes
        // the settings.
        Player.Tap(960, 392);
        Assert.True(Play.Logged("RestorePurchases FAIL. Not supported on this platform. Current = LinuxPlayer"));
        Assert.False(Play.Gui.settings);

        Player.Tap(1175, 660);
        // The return button at the top left closes the settings. The next assert checks that the
        // tap did not also reach the run start.
        Player.Tap(78, 46);
        Assert.False(Play.Gui.settings);
        Assert.False(Play.Find<eventManager>("eventManager").gameStarted); // the return tap did not start a run

        PlayerPrefs.SetInt("canCollectPi", 1);
        Player.Tap(1175, 660);
        Assert.True(Play.Shows("Withdraw Consent"));
        // With "canCollectPi" set, the extra row at y 512 withdraws consent: the pref goes to 0
        // and the boot scene is loaded.
        Player.Tap(960, 512);
        Assert.Equal(0, PlayerPrefs.GetInt("canCollectPi"));
        Assert.True(Play.Logged("loaded scene SceneBeforeBoot"));
        Play.NoExceptions();
    }

    [Fact]
    public void J14_SpecialOffer()
    {
        Play.Boot();
        UnityEngine.Random.InitState(8); // a seed whose game over makes the offer
        Crash();
        GameOverGuiIn();
        Assert.True(Play.Gui.specialOffer);
        // legendID picks collection legendID / 3 and car 27 + legendID % 3.
        int id = Play.Gui.legendID;
        Assert.True(Play.Shows("special offer"));
        Assert.True(Play.Gui.specialOfferCamera.activeSelf);
        Drawn price = Btn("styleEmpty");
        Assert.Equal("4.99", price.text);
        int before = Money;
        // Only the next purchase is approved; without this call a purchase fails, as the purchase
        // tests show.
        UnityPurchasing.ApproveNextPurchase();
        TapAt(price);
        // Collection 0 has no prefix, and collections 1 and 2 use "2" and "3". For example, id 5
        // gives 5 / 3 = 1, so prefix "2", and 27 + 5 % 3 = 29, so the name is "2carLock29".
        string pref = (id < 3 ? "" : (id / 3 + 1).ToString()) + "carLock" + (27 + id % 3);
        Assert.Equal(1, PlayerPrefs.GetInt(pref));
        Assert.Equal(27 + id % 3, PlayerPrefs.GetInt("car"));
        Assert.Equal(id / 3, PlayerPrefs.GetInt("collection"));
        // A special offer buy also selects the car and adds 1500 cash.
        Assert.Equal(before + 1500, Money);
        Player.Wait(1.5f);
        Assert.True(Play.Shows("1500 cash earned"));
        Assert.False(Play.Shows("special offer"));
        Play.NoExceptions();
    }

    [Fact]
    public void J17_Purchases()
    {
        Play.Boot();
        Player.Tap(105, 660);
        Player.Wait(1.5f);
        var sel = UnityEngine.Object.FindObjectsOfType<carSelector>().Single();
        // A 140-pixel swipe to the left in 0.3 s moves the selection on to car 1.
        Player.Swipe(0.3f, new Vector2(700, 300), new Vector2(560, 300));
        Player.Wait(1.5f);
        Assert.Equal(1, sel.selectedCar);
        Drawn price = Btn("styleKoop");
        Assert.Equal(" 1.99", price.text);

        // This tap is not approved, so it fails: the panel shows for 1.5 s and car 1 stays locked.
        TapAt(price);
        Assert.Equal("purchase failed", StoreText);
        Assert.True(Store.purchasePanel.activeSelf);
        Assert.False(sel.key[1]);
        Player.Wait(1.5f);
        Assert.False(Store.purchasePanel.activeSelf);

        int money = Money;
        // With approval, the same tap sets "carLock1" and the key, and swaps in the car's unlocked
        // texture.
        UnityPurchasing.ApproveNextPurchase();
        TapAt(price);
        Assert.Equal("purchase succesfull", StoreText);
        Assert.Equal(1, PlayerPrefs.GetInt("carLock1"));
        Assert.True(sel.key[1]);
        Assert.Same(sel.carTexture[1], sel.car[1].GetComponent<Renderer>().material.mainTexture);
        Assert.Equal(money, Money); // no cash for a car bought in the car selection
        Player.Frame();
        // Single() also requires exactly one element in the play style, and it is a button now
        // that car 1 is owned.
        Assert.Equal("button", Host.drawn.Single(d => d.style == "stylePlay").kind);
        Play.NoExceptions();
    }

    [Fact]
    public void SettingsPref_follows_screen_size_and_battery()
    {
        // Checks the settings pref, frame rate and quality level together.
        void Check(int settings, int fps, int quality)
        {
            Assert.Equal(settings, PlayerPrefs.GetInt("settings"));
            Assert.Equal(fps, Application.targetFrameRate);
            Assert.Equal(quality, QualitySettings.GetQualityLevel());
        }
        Play.Boot(1280, 720);
        // 1280x720 and the rescaled 2048x1536 give settings 0, 50 fps and quality 2; 1024x768 and
        // 800x480 give settings 1, 30 fps and quality 0.
        Check(0, 50, 2);
        Play.Boot(1024, 768);
        Check(1, 30, 0);
        Play.Boot(2048, 1536); // a big screen is set to 1280x720
        Check(0, 50, 2);
        Assert.Equal((1280, 720), (Screen.width, Screen.height));
        Play.Boot(800, 480);
        Check(1, 30, 0);
        Player.Tap(760, 430); // the settings button of an 800x480 screen: no battery saver there
        Assert.True(Play.Gui.settings);
        Assert.False(Play.Shows("battery saver"));

        // a second start with battery saver off: 60 fps
        Scenes.Boot(1280, 720);
        // With "ft" already 1 this is not a first start, so the stored battery 0 is kept and the
        // game runs at 60 fps with quality 1.
        PlayerPrefs.SetInt("ft", 1);
        PlayerPrefs.SetInt("battery", 0);
        Scenes.Start();
        Player.Frame();
        Check(0, 60, 1);
        Assert.Equal(0, PlayerPrefs.GetInt("battery"));
    }

    [Fact]
    public void Mute_pref_keeps_sound_off_through_fade_and_pause()
    {
        Scenes.Boot(1280, 720);
        // The pref is set between Boot and Start so the scripts read it when the scene starts.
        PlayerPrefs.SetInt("mute", 1);
        Scenes.Start();
        Player.Wait(1.5f);
        Assert.Equal(0f, AudioListener.volume);
        Assert.False(Play.Gui.sound);
        Play.StartRun();
        // The pause and resume restore the time scale but leave the muted volume at 0.
        Player.Escape();
        Player.Escape();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0f, AudioListener.volume);
    }

    [Fact]
    public void GiftTimer_counts_down_from_the_last_gift()
    {
        Play.Boot();
        Play.StartRun();
        UnityEngine.Random.InitState(1); // no special offer at this game over
        Play.Gui.gameOver("wrecked"); // the first game ever starts the timer
        Assert.Equal(1, PlayerPrefs.GetInt("firstPlay"));
        GameOverGuiIn();
        // The countdown shows hours and whole minutes: a fresh timer shows "4#59".
        Assert.True(Play.Shows(" free cash in 4#59"));
        // 1:30:10 ago leaves 3:29:50 of the five hours, shown as "3#29".
        Ago(new TimeSpan(1, 30, 10));
        Play.Gui.gameOver("wrecked");
        Player.Frame();
        Assert.True(Play.Shows(" free cash in 3#29"));
        Assert.False(Play.Shows("  free gift"));
        // 5:00:10 ago is past the five hours, so the gift is offered.
        Ago(new TimeSpan(5, 0, 10));
        Play.Gui.gameOver("wrecked");
        Player.Frame();
        Assert.True(Play.Shows("  free gift"));
        TapAt(Btn("styleKado")); // collected: the timer starts again
        // 4.1 s covers the win's reveal and its payout, after which the gift is gone.
        Player.Wait(4.1f);
        Assert.False(Play.Gui.freeGift);
        Ago(new TimeSpan(26, 0, 10));
        Play.Gui.gameOver("wrecked");
        Assert.True(Play.Gui.freeGift); // shown from the next scene on: the earned box stays in this one
    }

    [Fact]
    public void RewardedCash_needs_a_loaded_video_and_pays_20_or_10_skipped()
    {
        Play.Boot();
        Play.StartRun();
        UnityEngine.Random.InitState(1);
        Play.Gui.gameOver("wrecked");
        GameOverGuiIn();
        // The earn cash box stays hidden until a video is loaded; one frame after the flag is set,
        // it appears.
        Assert.False(Play.Shows("  earn cash"));
        GalriTraUtils.THIS.isVideoLoaded = true;
        Player.Frame();
        Assert.True(Play.Shows("  earn cash"));
        Assert.Equal("button", Btn("styleEarn").kind);

        int money = Money;
        GalriTraUtils.THIS.acVideoRewarded(); // the ad network reports a watched video
        Assert.Equal(money + 20, Money);
        Player.Frame();
        Assert.True(Play.Shows("20 cash earned"));
        // A skipped video pays 10, which brings the total to 30. The failed result after it pays
        // nothing and only logs.
        Play.Gui.HandleShowResult(UnityEngine.Advertisements.ShowResult.Skipped);
        Assert.Equal(money + 30, Money);
        Play.Gui.HandleShowResult(UnityEngine.Advertisements.ShowResult.Failed);
        Assert.Equal(money + 30, Money);
        Assert.True(Play.Logged("video unityads failed"));
    }

    [Fact]
    public void Purchase_failed_unpaid_but_not_available_for_an_unknown_product()
    {
        Play.Boot();
        Player.Frame();
        // No approval is given, so special product 0 fails. The loading panel is off and the GUI
        // is hidden until the panel closes 1.5 s later.
        Store.makeSpecialPurchase(0); // unpaid
        Assert.Equal("purchase failed", StoreText);
        Assert.False(Store.loadingPanel.activeSelf);
        Assert.True(Play.Gui.hideGui);
        Player.Wait(1.5f);
        Assert.False(Store.purchasePanel.activeSelf);
        Assert.False(Play.Gui.hideGui);

        // Special index 1 maps to collection 0, car 28. Its id is replaced by one the store lacks,
        // so the purchase is "not available", the panel stays open and the car stays locked.
        Store.collection1[28] = "com.example.unknown";
        Store.makeSpecialPurchase(1);
        Assert.Equal("purchase not available", StoreText);
        Assert.True(Store.purchasePanel.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("carLock28"));
    }

    [Fact]
    public void PurchaseId_unlocks_its_collection_and_car()
    {
        Play.Boot();
        Player.Frame();
        string[] prefix = { "", "2", "3" };
        // Counts the "carLock" prefs equal to 1 over 3 prefixes and 30 cars, 90 in all.
        int Unlocked() => prefix.Sum(c => Enumerable.Range(0, 30).Count(i => PlayerPrefs.GetInt(c + "carLock" + i) == 1));
        for (int k = 0; k < 9; k++)
        {
            int money = Money, unlocked = Unlocked();
            UnityPurchasing.ApproveNextPurchase();
            // Special product k unlocks car 27 + k % 3 in collection k / 3, selects it and pays
            // 1500. For example, k 7 gives "3carLock28".
            Store.makeSpecialPurchase(k);
            Assert.Equal(1, PlayerPrefs.GetInt(prefix[k / 3] + "carLock" + (27 + k % 3)));
            Assert.Equal(unlocked + 1, Unlocked()); // that car and no other
            Assert.Equal(27 + k % 3, PlayerPrefs.GetInt("car"));
            Assert.Equal(k / 3, PlayerPrefs.GetInt("collection"));
            Assert.Equal(money + 1500, Money);
            Assert.Equal("purchase succesfull", StoreText);
        }
    }

    [Fact]
    public void SpecialOffer_never_picks_an_unlocked_legendary()
    {
        Play.Boot();
        // Indexed by legendID.
        string[] prefs = { "carLock27", "carLock28", "carLock29", "2carLock27", "2carLock28", "2carLock29", "3carLock27", "3carLock28", "3carLock29" };
        // Reloads Scene1 so each seed starts from the same state, then returns the offered
        // legendID, or -1 when there is no offer.
        int Offer(int seed)
        {
            Host.LoadScene("Scene1");
            Player.Frame();
            UnityEngine.Random.InitState(seed);
            Play.Gui.gameOver("wrecked");
            return Play.Gui.specialOffer ? Play.Gui.legendID : -1;
        }
        // With 0, 4 and 8 unlocked, each offer must be one of the six still locked.
        foreach (int k in new[] { 0, 4, 8 }) PlayerPrefs.SetInt(prefs[k], 1);
        // seeds that make an offer and whose first picks are unlocked ones (37: a locked one first)
        foreach (int seed in new[] { 14, 16, 18, 35, 37 })
            Assert.Contains(Offer(seed), new[] { 1, 2, 3, 5, 6, 7 });

        // Now only 5 is locked, so both seeds must offer it.
        foreach (int k in new[] { 1, 2, 3, 6, 7 }) PlayerPrefs.SetInt(prefs[k], 1);
        Assert.Equal(5, Offer(14));
        Assert.Equal(5, Offer(16));

        // With every legendary unlocked, there is no offer and legendID is set to 100.
        PlayerPrefs.SetInt(prefs[5], 1);
        Assert.Equal(-1, Offer(14));
        Assert.Equal(100, Play.Gui.legendID);
        Assert.True(Play.Logged("all legendaries unlocked"));
    }
}
