// The menu scenes: SceneBeforeBoot (settings, title, the persistent store and ad objects),
// carSelectScene (the car selection) and carWinScene (the win-a-car slot machine).
using UnityEngine;
using static Build;

public static class MenuScenes
{
    /// <summary>
    /// Builds the first scene. settingsManager and bootGUI are plain scene objects. The unibill and
    /// adcolonyObj objects also carry dontDestroy.
    /// </summary>
    public static void BuildBoot()
    {
        Obj("settingsManager").Add<settingsManager>();
        Obj("bootGUI").Add<bootGUI>();

        // This object is named and tagged alike, as Sound does for the sound objects, so it can be
        // found either way.
        var unibill = Obj("unibill", tag: "unibill");
        // All three collections get the same Prices list: cars 0 to 26 cost 1.99 and cars 27 to 29
        // cost 4.99. The product ids differ by collection; for example, collection 1 car 5 gives
        // com.example.smashyroad.c1car5.
        unibill.Add<Purchaser>(p =>
        {
            p.collection1 = CarData.ProductIds(0);
            p.collection2 = CarData.ProductIds(1);
            p.collection3 = CarData.ProductIds(2);
            p.collection1Name = CarData.Names(0);
            p.collection2Name = CarData.Names(1);
            p.collection3Name = CarData.Names(2);
            p.collection1Price = CarData.Prices();
            p.collection2Price = CarData.Prices();
            p.collection3Price = CarData.Prices();
        });
        unibill.Add<dontDestroy>();

        var ads = Obj("adcolonyObj", tag: "adcolonyObj");
        ads.Add<adcolonyAds>();
        ads.Add<dontDestroy>();
    }

    /// <summary>
    /// Both menu scenes use this camera and differ only in where it sits. cameraScript gets
    /// mainScene = false and a blank texture named fadeOut.
    /// </summary>
    static Transform MenuCamera(Vector3 position)
    {
        var cam = Obj("Main Camera", tag: "MainCamera", position: position);
        cam.Add<Camera>();
        cam.Add<cameraScript>(c => { c.mainScene = false; c.fadeOutTexture = Tex("fadeOut"); });
        return cam.transform;
    }

    public static void BuildCarSelect()
    {
        Transform cam = MenuCamera(new Vector3(0, 3.6f, -10));

        // This is a local function, so each call makes 30 fresh objects named car{c}_{i} (for
        // example car1_4), each with a MeshRenderer whose texture is named locked.
        Transform[] Models(int c) => Fill(30, i => Obj("car" + c + "_" + i).Mesh("locked").transform);
        var controller = Obj("controller");
        controller.Add<carSelector>(s =>
        {
            s.mainCam = cam;
            s.car = Models(0);
            s.car2 = Models(1);
            s.car3 = Models(2);
            // The texture names follow the same car{c}_{i} pattern as the model objects, one per
            // index.
            s.carTexture = Fill<Texture>(30, i => Tex("car0_" + i));
            s.carTexture2 = Fill<Texture>(30, i => Tex("car1_" + i));
            s.carTexture3 = Fill<Texture>(30, i => Tex("car2_" + i));
            // Each new bool array holds false in all 30 entries.
            s.key = new bool[30];
            s.key2 = new bool[30];
            s.key3 = new bool[30];
            s.carName = CarData.Names(0);
            s.carName2 = CarData.Names(1);
            s.carName3 = CarData.Names(2);
            s.carDescription = CarData.Descriptions(0);
            s.carDescription2 = CarData.Descriptions(1);
            s.carDescription3 = CarData.Descriptions(2);
            // The four amounts come from CarData and add up to 30, the length of each car array:
            // 12 + 9 + 6 + 3.
            s.greenAmount = CarData.Common;
            s.blueAmount = CarData.Rare;
            s.purpleAmount = CarData.Epic;
            s.goldAmount = CarData.Legendary;
            // Each collection gets thirty zero vectors, one per model.
            s.velocity = new Vector3[30];
            s.velocity2 = new Vector3[30];
            s.velocity3 = new Vector3[30];
            s.targetScale = new Vector3(1.5f, 1.5f, 1.5f);
            s.targetScaleBasis = new Vector3(1, 1, 1);
            s.greenC = new Vector4(0.3f, 0.8f, 0.3f, 1);
            s.blueC = new Vector4(0.2f, 0.4f, 0.9f, 1);
            s.purpleC = new Vector4(0.6f, 0.2f, 0.8f, 1);
            s.goldC = new Vector4(1f, 0.8f, 0.2f, 1);
        });

        var loadingPanel = Obj("loadingPanel");
        var textPanel = Obj("textPanel");
        var text = UiText("purchaseText", textPanel.transform);
        // Both panels are switched off while the scene is being built, so guiCarSel receives them
        // inactive.
        loadingPanel.SetActive(false);
        textPanel.SetActive(false);

        Obj("gui").Add<guiCarSel>(g =>
        {
            g.controller = controller;
            g.camm = cam;
            g.loadingPanel = loadingPanel;
            g.textPanel = textPanel;
            g.textObj = text.gameObject;
        });

        // Neither sound object has a parent, and each is named and tagged after its sound.
        Sound("tikSound");
        Sound("btnSound");
    }

    public static void BuildCarWin()
    {
        Transform cam = MenuCamera(new Vector3(0, 0, -10));

        // Unlike in carSelectScene, the models here come from Cars.Load, one per collection and
        // index.
        Transform[] Models(int c) => Fill(30, i => Cars.Load(c, i).transform);
        var machine = Obj("slotMachine");
        var slot = Obj("slotController");
        slot.Add<slotController>(s =>
        {
            // The four kans values add up to 100: 60 + 25 + 12 + 3.
            s.kansCommon = 60;
            s.kansRare = 25;
            s.kansEpic = 12;
            s.kansLegendary = 3;
            s.commonAmount = CarData.Common;
            s.rareAmount = CarData.Rare;
            s.epicAmount = CarData.Epic;
            s.legendaryAmount = CarData.Legendary;
            // The four presents are built through Host.Prefab, so they are templates rather than
            // live objects. Each one has a MeshRenderer with the texture present{i}.
            s.kadootjes = Fill(4, i => Host.Prefab(() => { var p = new GameObject("present" + i); p.Mesh("present" + i); return p; }));
            s.kadoSpawn = Obj("kadoSpawn", position: new Vector3(0, -3, 0)).transform;
            s.kadoTarget = Obj("kadoTarget", position: new Vector3(0, 1, -3)).transform;
            s.secondTarget = Obj("secondTarget", position: new Vector3(0, 0, -5)).transform;
            s.cars = Models(0);
            s.cars2 = Models(1);
            s.cars3 = Models(2);
            // button and wheel are children of slotMachine, and button sits 1.55 above its origin.
            s.button = Obj("button", machine.transform, position: new Vector3(0, 1.55f, 0)).transform;
            s.spinningObj = Obj("wheel", machine.transform).transform;
            s.transPlane = Obj("transPlane").Mesh("transPlane").transform;
            s.carName = CarData.Names(0);
            s.carName2 = CarData.Names(1);
            s.carName3 = CarData.Names(2);
        });

        // radGui receives the slotController object and the menu camera.
        Obj("gui").Add<radGui>(g => { g.slot = slot; g.camm = cam; });

        // This makes five sound objects, one per tag, each also named after its tag.
        foreach (string tag in new[] { "btnSound", "tikSound", "openSound", "upSound", "downSound" }) Sound(tag);
    }
}
