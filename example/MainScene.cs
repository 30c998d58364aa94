// Scene1, the chase: what eventManager, GUIScript, cameraScript, the player's car, omgevingManager,
// policeAndArmyManager and trafficManager reach through their fields and tags. The world is 9 tiles
// of 51.2 (8x8 cells of 6.4), each with a road piece on top; road pieces cover every combination of
// road sides twice, so pickRandomRoad always finds a match, plus one dead end ("2") piece.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using static Build;

/// <summary>
/// Builds every object of the chase scene in code and wires the scripts' inspector fields to each
/// other.
/// </summary>
public static class MainScene
{
    /// <summary>
    /// One tile is 8 cells: 8 × 6.4 = 51.2.
    /// </summary>
    const float Tile = 51.2f, Cell = 6.4f;

    /// <summary>
    /// Objects are built before the scripts that point to them, because each Add callback runs at
    /// once. The GUI object, player car, traffic and army managers and world all exist before
    /// GUIScript and eventManager get their fields.
    /// </summary>
    public static void Build()
    {
        // Each sound is its own object, named and tagged with its string, so scripts can find it
        // by tag.
        foreach (string tag in new[] { "btnSound", "slideInSound", "wastedSound", "openSound", "addMoneySound", "drumRoll", "thunderSound", "boemSound", "bushSound", "rocketSound" })
            Sound(tag);
        // The snow system starts with emission off.
        Obj("snow").Add<ParticleSystem>(p => p.enableEmission = false).gameObject.Add<enableSneeuw>();

        // From (17, 20, -17), a pitch of 45 and a yaw of -45 point the camera down and toward -x,
        // +z.
        GameObject cam = Obj("Main Camera", null, "MainCamera", new Vector3(17, 20, -17));
        cam.transform.eulerAngles = new Vector3(45, -45, 0);
        cam.Add<Camera>(c => c.orthographicSize = 8);
        cam.Add<cameraScript>(c => { c.mainScene = true; c.fadeOutTexture = Tex("fade"); c.afstandX = -20; c.afstandZ = 20; });
        // The three image effects are attached but start disabled.
        cam.Add<GrayscaleEffect>(g => g.enabled = false);
        cam.Add<Vignetting>(v => v.enabled = false);
        cam.Add<CC_Vintage>(v => v.enabled = false);

        // Created empty here so the player car can reference it; GUIScript is added further down,
        // once the canvas and the other objects it needs exist.
        GameObject gui = Obj("GUI", null, "mainGui");
        GameObject car = PlayerCar(cam, gui);
        // This single police car is placed at (6, 1, -20) and left inactive. eventManager keeps
        // its transform, while roadside road pieces use a separate prefab.
        GameObject police = PoliceVehicle("policeCar", "_policeCar", 1200, 22);
        police.transform.position = new Vector3(6, 1, -20);
        police.SetActive(false);

        GameObject traffic = Obj("trafficManager");
        traffic.Add<trafficManager>(t =>
        {
            // trafficManager.Start instantiates trafficMax cars and picks each prefab by index i %
            // 3. With 8 that gives 3 traffic cars, 3 vans and 2 tankers.
            t.trafficCar = new[] { TrafficCar("trafficCar", false), TrafficCar("trafficVan", false), TrafficCar("tanker", true) };
            t.trafficMax = 8;
        });
        GameObject army = Obj("policeAndArmyManager");
        army.Add<policeAndArmyManager>(m =>
        {
            m.mainCar = car.transform;
            // PoliceVehicle sets drive force to mass × 12: the police car gets 14400, the swat
            // truck 30000 and the army jeep 18000.
            m.police = Host.Prefab(() => PoliceVehicle("police", "_policeCar", 1200, 22));
            m.swat = Host.Prefab(() => PoliceVehicle("swat", "_swat", 2500, 20));
            m.armyJeep = Host.Prefab(() => PoliceVehicle("armyJeep", "_armyJeep", 1500, 24));
            m.tank = Host.Prefab(() => Tank());
            m.policeHeli = Host.Prefab(() => Heli("policeHeli", "_heliPolice"));
            m.armyHeli = Host.Prefab(() => Heli("armyHeli", "_heliArmy"));
            m.roadBlockPolice = Host.Prefab(() => RoadBlock("roadBlockPolice"));
            m.roadBlockSwat = Host.Prefab(() => RoadBlock("roadBlockSwat"));
            m.roadBlockJeep = Host.Prefab(() => RoadBlock("roadBlockJeep"));
            m.roadBlockTank = Host.Prefab(() => RoadBlock("roadBlockTank"));
            m.policeMax = 5; m.swatMax = 4; m.jeepMax = 4; m.tankMax = 3;
            m.blockPoliceMax = m.blockSwatMax = m.blockJeepMax = m.blockTankMax = 2;
        });
        // The world keeps the car, traffic and army transforms, so it is built after all three.
        GameObject world = World(car, traffic, army, police.transform);

        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
        canvas.Add<Animator>();
        Text score = UiText("score", canvas.transform), money = UiText("money", canvas.transform);
        // The loading panel holds a rotating icon. Like the text panel below, it starts inactive.
        GameObject loading = Obj("loadingPanel", canvas.transform);
        GameObject icon = new GameObject("loadingIcon", typeof(RectTransform));
        icon.transform.parent = loading.transform;
        icon.Add<rotateUI>();
        loading.SetActive(false);
        GameObject textPanel = Obj("textPanel", canvas.transform);
        Text purchaseText = UiText("purchaseText", textPanel.transform);
        textPanel.SetActive(false);
        GameObject promo = Obj("promoGUI", canvas.transform);
        // Built with a RectTransform, like the loading icon, because it sits under the canvas and
        // carries an Image.
        GameObject zwaai = new GameObject("zwaailicht", typeof(RectTransform));
        zwaai.transform.parent = canvas.transform;
        zwaai.Add<Image>();
        zwaai.Add<policeLightsScript1>(p => { p.redLight = Sprite("redLight"); p.blueLight = Sprite("blueLight"); });
        GameObject flash = Obj("carButton", canvas.transform);
        flash.Add<Image>(); flash.Add<Button>();
        flash.Add<flashButton>(f => { f.baseColor = Sprite("base"); f.baseColorDruk = Sprite("baseDruk"); f.flashColor = Sprite("flash"); f.flashColorDruk = Sprite("flashDruk"); });

        GameObject offerCam = Obj("specialOfferCamera");
        // Index k loads collection k / 3 and car 27 + k % 3: k = 0 to 2 gives collection 0 cars 27
        // to 29, and k = 4 gives collection 1 car 28. These are the last three cars, which
        // CarData.Rarity rates legendary (from 12 + 9 + 6 = 27). Cars.Load only finds them after
        // Cars.Register has run, as Scenes.Boot does.
        offerCam.Add<specialOfferCameraScript>(s => s.legendVehicle = Fill(9, k => Cars.Load(k / 3, 27 + k % 3)));
        offerCam.SetActive(false);

        gui.Add<GUIScript>(g =>
        {
            g.redLight = Tex("redLight"); g.blueLight = Tex("blueLight");
            g.lightBool = new bool[4];
            // Six styles named styleSterAnim0 to styleSterAnim5.
            g.styleSterAnim = Fill(6, i => new GUIStyle { name = "styleSterAnim" + i });
            // Named and tagged "music", and parented under the GUI object.
            g.gameMusic = Sound("music", gui.transform);
            g.earnBlue = Tex("earnBlue"); g.earnOrange = Tex("earnOrange"); g.winBLue = Tex("winBlue"); g.winOrange = Tex("winOrange");
            g.carBlue = Tex("carBlue"); g.carOrange = Tex("carOrange"); g.blueEmpty = Tex("blueEmpty"); g.orangeEmpty = Tex("orangeEmpty");
            g.mainCanvas = canvas; g.mainCam = cam; g.camm = cam.transform;
            g.kado = Host.Prefab(() => { GameObject k = Obj("gift"); k.Mesh("gift"); return k; });
            g.promoGUI = promo;
            g.loadingPanel = loading; g.textPanel = textPanel; g.textObj = purchaseText.gameObject;
            g.specialOfferCameraTex = new RenderTexture { name = "specialOfferCameraTex" };
            g.specialOfferCamera = offerCam;
            g.scoreObj = score.gameObject; g.moneyObj = money.gameObject; g.zwaaiObj = zwaai;
        });

        // Built last, because its fields take the transforms of objects made above.
        Obj("eventManager", null, "eventManager").Add<eventManager>(e =>
        {
            // admob and GPGS are handed over as prefab transforms, not as scene instances.
            e.admob = Host.Prefab(() => Obj("admob", null, "admob")).transform;
            e.GPGS = Host.Prefab(() => { GameObject g = Obj("GPGS", null, "gpgs"); g.Add<startGPGS>(); return g; }).transform;
            e.omgevingManager = world.transform;
            e.GUIObject = gui.transform;
            e.policeCar = police.transform;
            e.mainCamera = cam.transform;
            e.mainCar = car.transform;
            e.trafficManager = traffic.transform;
        });
    }

    /// <summary>
    /// Makes n particle systems named name0 to name(n-1) under the parent.
    /// </summary>
    static ParticleSystem[] ParticleSet(Transform parent, string name, int n) => Fill(n, i => Particles(name + i, parent));

    static GameObject PlayerCar(GameObject cam, GameObject gui)
    {
        GameObject car = Obj("mainCar", null, "mainCar", new Vector3(0, 1, 0));
        car.Box(new Vector3(2, 1, 4));
        Rigidbody rb = car.Body(1000);
        // Of the four EVP wheels, the first two (i < 2) steer.
        car.Add<EVP.VehicleController>(v => { v.maxDriveForce = 10000; v.wheels = Fill(4, i => new EVP.Wheel { steer = i < 2 }); });
        car.Add<EVP.VehicleAudio>();
        car.Add<EVP.VehicleTireEffects>();
        // The trigger reaches 0.1 beyond the solid 2×1×4 box on each side.
        Obj("carTrigger", car.transform, "carTrigger").Box(new Vector3(2.2f, 1.2f, 4.2f), default, true);
        // A target point 6 units ahead of the car along its local z.
        Obj("mainCarTarget", car.transform, "mainCarTarget", new Vector3(0, 0, 6));
        // The order is front left, front right, back left, back right, as they are assigned to
        // wheelFL to wheelBR below. That is why the rear WheelColliders go on indices 3 and 2.
        Transform[] wheels = Fill(4, i => Obj("wheel" + i, car.transform).transform);
        WheelCollider rr = wheels[3].gameObject.Add<WheelCollider>(), rl = wheels[2].gameObject.Add<WheelCollider>();
        GameObject[] tire = Fill(2, i => { ParticleSystem p = Particles("tireEffect" + i, car.transform); p.gameObject.Add<stopParticles>(); return p.gameObject; });
        // Not parented to the car, and inactive at start.
        GameObject light = Obj("bliksemLight", null);
        light.Add<Light>();
        light.SetActive(false);
        ParticleSystem[] smoke = ParticleSet(car.transform, "smoke", 6);
        car.Add<vehicleBehaviour>(v =>
        {
            v.rb = rb;
            // Two empty slots: the array holds no particle systems yet.
            v.vonkjes = new ParticleSystem[2];
            v.bliksemLight = light;
            // Oil is a 2×2 trigger prefab with oilTrigger.
            v.oilDrop = Host.Prefab(() =>
            {
                GameObject oil = Obj("oil");
                oil.Box(new Vector3(2, 1, 2), default, true);
                oil.Mesh("oil");
                oil.Add<oilTrigger>();
                return oil;
            }).transform;
            v.blubSound = Sound("blubSound", car.transform);
            v.blackTex = Tex("black");
            v.damageConstant = 4;
            // CarData.Health gives 60 + 2 × car in every collection: car 0 has 60, car 29 has 118.
            v.healthAmount = CarData.Health(0); v.healthAmount2 = CarData.Health(1); v.healthAmount3 = CarData.Health(2);
            v.explosionParticles = Particles("explosion", car.transform);
            v.WLp = smoke[0]; v.WRp = smoke[1]; v.BLp = smoke[2]; v.BRp = smoke[3]; v.FLp = smoke[4]; v.FRp = smoke[5];
            v.guiObject = gui;
            v.wheelFL = wheels[0]; v.wheelFR = wheels[1]; v.wheelBL = wheels[2]; v.wheelBR = wheels[3];
            v.mainCam = cam.transform;
            // CarData.MotorPower gives 0.5 + 0.01 × car + 0.02 × collection, so collection 2 car
            // 29 gets 0.83.
            v.motorPower = CarData.MotorPower(0); v.motorPower2 = CarData.MotorPower(1); v.motorPower3 = CarData.MotorPower(2);
            v.engineSound = CarData.EngineSound(0); v.engineSound2 = CarData.EngineSound(1); v.engineSound3 = CarData.EngineSound(2);
            v.handlingBias1 = CarData.HandlingBias(0); v.handlingBias2 = CarData.HandlingBias(1); v.handlingBias3 = CarData.HandlingBias(2);
            v.tireEffectParticles = tire;
        });
        // Of the 16 ground systems, indices 0 to 5 fill the first rear set, 6 to 11 the second,
        // and 12 to 15 go to SH1 to SH4.
        ParticleSystem[] ground = ParticleSet(car.transform, "ground", 16);
        car.Add<checkGroundmaterial>(g =>
        {
            g.RR = rr; g.RL = rl;
            g.RRg = ground[0]; g.RLg = ground[1]; g.RRs = ground[2]; g.RLs = ground[3]; g.RRw = ground[4]; g.RLw = ground[5];
            g.RRg2 = ground[6]; g.RLg2 = ground[7]; g.RRs2 = ground[8]; g.RLs2 = ground[9]; g.RRw2 = ground[10]; g.RLw2 = ground[11];
            g.SH1 = ground[12]; g.SH2 = ground[13]; g.SH3 = ground[14]; g.SH4 = ground[15];
        });
        return car;
    }

    /// <summary>A police car, swat truck or army jeep: it follows the player's car by itself.</summary>
    static GameObject PoliceVehicle(string name, string tag, float mass, float speed)
    {
        // Police vehicles share the player's 2×1×4 box but take their mass, top speed and drive
        // force (mass × 12) from the arguments.
        GameObject p = Obj(name, null, tag);
        p.Box(new Vector3(2, 1, 4));
        Rigidbody rb = p.Body(mass);
        p.Add<EVP.VehicleController>(v => { v.maxSpeedForward = speed; v.maxDriveForce = mass * 12; v.tireFriction = 2; });
        // The body mesh is a child named "mesh", textured by the vehicle name.
        Renderer mesh = Obj("mesh", p.transform).Mesh(name);
        ParticleSystem[] smoke = ParticleSet(p.transform, "smoke", 6);
        p.Add<vehicleBehaviour>(v =>
        {
            v.police = true;
            v.rb = rb;
            v.policeMesh = mesh.gameObject;
            v.policeCarAudio = Obj("siren", p.transform).Add<AudioSource>();
            v.explosionParticles = Particles("explosion", p.transform);
            v.WLp = smoke[0]; v.WRp = smoke[1]; v.BLp = smoke[2]; v.BRp = smoke[3]; v.FLp = smoke[4]; v.FRp = smoke[5];
            v.blackTex = Tex("black");
            v.damageConstant = 4;
            // Every police vehicle, tank included, starts with 100 health.
            v.startHealth = v.carHealth = 100;
        });
        // Two red and two blue lamp objects. Each lamp gets a Light, kept in the same order as the
        // lamp array.
        GameObject[] red = Fill(2, i => Obj("red" + i, p.transform)), blue = Fill(2, i => Obj("blue" + i, p.transform));
        p.Add<policeLightsScript>(l =>
        {
            l.redLight = red; l.blueLight = blue;
            l.red = red.Select(r => r.Add<Light>()).ToArray();
            l.blue = blue.Select(b => b.Add<Light>()).ToArray();
        });
        return p;
    }

    static GameObject Tank()
    {
        // A tank is a police vehicle of mass 8000 (drive force 96000, top speed 15) plus a turret.
        GameObject tank = PoliceVehicle("tank", "_tank", 8000, 15);
        GameObject turret = Obj("turret", tank.transform, null, new Vector3(0, 1, 0));
        turret.Add<tankShoot>(t =>
        {
            t.parent = tank;
            // Shots leave 3 units ahead of the turret.
            t.shootPos = Obj("shootPos", turret.transform, null, new Vector3(0, 0, 3)).transform;
            t.shootParticles = Particles("shootParticles", turret.transform);
            t.shootForce = 4000;
            // Bullet prefab: a 0.4 cube of mass 5. Its explosion system lasts 0.8 s and carries
            // destroyParticles, and boomScript gets radius 5 and power 400000.
            t.bullet = Host.Prefab(() =>
            {
                GameObject b = Obj("bullet");
                b.Box(new Vector3(0.4f, 0.4f, 0.4f));
                b.Body(5);
                ParticleSystem ps = Particles("bulletExplosion", b.transform, null, 0.8f);
                ps.gameObject.Add<destroyParticles>();
                b.Add<boomScript>(s => { s.ps = ps; s.radius = 5; s.power = 400000; });
                return b;
            });
        });
        return tank;
    }

    static GameObject Heli(string name, string tag)
    {
        // Helicopters get a mesh and scripts but no collider or Rigidbody.
        GameObject h = Obj(name, null, tag);
        h.Mesh(name);
        h.Add<heliGedrag>();
        Obj("propellor", h.transform, null, new Vector3(0, 1, 0)).Add<propellorScript>(p => { p.asY = true; p.snelheid = 50; });
        Obj("searchLight", h.transform).Add<heliLightGedrag>();
        return h;
    }

    static GameObject RoadBlock(string name)
    {
        // Three barriers, 3 wide, with centres at x -4, 0 and 4, leave a gap of 1 between
        // neighbours.
        GameObject block = Obj(name);
        Transform[] parts = Fill(3, i =>
        {
            GameObject part = Obj("barrier" + i, block.transform, "hekBig", new Vector3(-4 + 4 * i, 0.5f, 0));
            part.Box(new Vector3(3, 1, 0.5f));
            part.Body(50);
            return part.transform;
        });
        block.Add<objectPositionReset>(o =>
        {
            o.block = true;
            o.pilon = parts[0];
            o.objectToSet = parts;
            // Starting local positions are read after Fill has placed the parts, so a reset
            // returns them there. The rotations are three zero vectors.
            o.objectPosition = parts.Select(p => p.localPosition).ToArray();
            o.objectRotation = new Vector3[3];
        });
        block.Add<disableRoadblock>();
        return block;
    }

    /// <summary>
    /// Returns the prefab. The tanker is longer (6 against 4) and heavier (5000 against 1200), and
    /// only the tanker gets tankerScript.
    /// </summary>
    static GameObject TrafficCar(string name, bool tanker) => Host.Prefab(() =>
    {
        GameObject t = Obj(name, null, "_trafficCar");
        t.Box(new Vector3(2, 1.2f, tanker ? 6 : 4));
        t.Body(tanker ? 5000 : 1200);
        Renderer r = t.Mesh(name);
        if (tanker)
            t.Add<tankerScript>(s =>
            {
                s.explosie = Particles("explosion", t.transform);
                s.fire = Particles("fire", t.transform, "fire");
                s.truckRenderer = r;
                s.blackTexture = Tex("black");
                s.power = 800000; s.radius = 8;
            });
        return t;
    });

    // ---- the endless world

    /// <summary>The cells of a road piece: true where a building stands; the road runs 2 cells wide from the
    /// centre to each connected side (0 = +z, 1 = +x, 2 = -z, 3 = -x).</summary>
    static bool[,] Cells(bool[] sides)
    {
        // Row j = 0 is the +z edge and column k = 0 is the -x edge, matching which sides fill j <
        // 4 and k < 4.
        var cells = new bool[8, 8];
        bool any = sides.Any(s => s);
        for (int j = 0; j < 8; j++)
            for (int k = 0; k < 8; k++)
            {
                // Rows and columns 3 and 4 are the two middle cells, so the road is 2 cells wide.
                bool centreRow = j == 3 || j == 4, centreCol = k == 3 || k == 4;
                // && binds tighter than ||, so a cell is road if it is in the centre block (with
                // any side), in the centre column toward a connected ±z side, or in the centre row
                // toward a connected ±x side. A dead end with only side 2 makes rows 3 to 7 of
                // columns 3 and 4 road: 10 cells. No sides leaves all 64 cells as buildings.
                bool road = any && centreRow && centreCol
                    || centreCol && (sides[0] && j < 4 || sides[2] && j > 3)
                    || centreRow && (sides[3] && k < 4 || sides[1] && k > 3);
                cells[j, k] = !road;
            }
        return cells;
    }

    static GameObject RoadPiece(string name, bool[] sides, int shape, int[] values, Transform police, bool obstacles = true)
    {
        // Every piece starts 500 units up and inactive.
        GameObject piece = Obj(name, null, null, new Vector3(0, 500, 0));
        // A 0.5-thick box centred 0.25 down puts its top face at the piece's origin.
        piece.Box(new Vector3(Tile, 0.5f, Tile), new Vector3(0, -0.25f, 0));
        piece.Mesh("road" + shape);
        bool[,] cells = Cells(sides);
        piece.Add<omgevingValues>(v =>
        {
            v.shape = shape;
            // Cloned because the sides array is shared with the kinds list; without the copy, a
            // change to connectedTo would change that kind and the Shape lookups that use it.
            v.connectedTo = (bool[])sides.Clone();
            // Without explicit values, each connected side becomes 1, e.g. a straight gives {1, 0,
            // 1, 0}.
            v.connectedTo2 = values ?? sides.Select(c => c ? 1 : 0).ToArray();
            v.hokjesLijst = Fill(8, j => new omgevingValues.BooleanList { hokje = Fill(8, k => cells[j, k]) });
        });
        // Only a straight along z with obstacles on gets fences, a flipper and a roadside car. The
        // start straights pass false.
        if (obstacles && sides[0] && sides[2] && !sides[1] && !sides[3])
        {
            // a straight road: fences by the road that go back in place, a flipper and a roadside police car
            Transform[] fences = Fill(2, i =>
            {
                // Fences stand at x -7 and 7, 10 units toward +z, each with mass 30.
                GameObject f = Obj("hek" + i, piece.transform, "hek", new Vector3(i == 0 ? -7 : 7, 0.75f, 10));
                f.Box(new Vector3(0.3f, 1, 4));
                f.Body(30);
                return f.transform;
            });
            piece.Add<objectPositionReset>(o =>
            {
                o.objectToSet = fences;
                o.objectPosition = fences.Select(f => f.localPosition).ToArray();
                o.objectRotation = new Vector3[2];
            });
            GameObject ramp = Obj("flipperRamp", piece.transform, null, new Vector3(-3.2f, 0, -12));
            Obj("flipper", ramp.transform, null, new Vector3(-0.025f, 0.25f, 1.375f)).Add<flipperScript>().gameObject.Box(new Vector3(2, 1, 2), default, true);
            piece.Add<roadSideScript>(r =>
            {
                r.policeCarPrefab = police;
                // The roadside car's spot is (-8, 1, -20) in the piece's local space.
                r.policeCarTarget = Obj("policeSpot", piece.transform, null, new Vector3(-8, 1, -20)).transform;
            });
        }
        piece.SetActive(false);
        return piece;
    }

    static GameObject World(GameObject car, GameObject traffic, GameObject army, Transform police)
    {
        var kinds = new List<bool[]>();
        // Bit 1 of m is side 0 (+z), bit 2 side 1 (+x), bit 4 side 2 (-z) and bit 8 side 3 (-x).
        // For example m = 5 is {true, false, true, false}, the straight.
        for (int m = 0; m < 16; m++) kinds.Add(new[] { (m & 1) != 0, (m & 2) != 0, (m & 4) != 0, (m & 8) != 0 });
        // Shape is the kind's index plus 1: no sides is 1, the dead end's -z only is 5, and the
        // straight is 6.
        int Shape(bool[] s) => kinds.FindIndex(k => k.SequenceEqual(s)) + 1;
        bool[] straight = { true, false, true, false }, none = new bool[4];
        Transform policePrefab = Host.Prefab(() => PoliceVehicle("roadsidePolice", "_policeCar", 1200, 22)).transform;

        var pieces = new List<Transform>();
        // 16 kinds × 2 copies gives 32 pieces. The dead end makes 33; it shares shape 5 but sets
        // connectedTo2 to {2, 0, 1, 0}.
        foreach (bool[] k in kinds)
            for (int copy = 0; copy < 2; copy++) pieces.Add(RoadPiece("road" + Shape(k) + "_" + copy, k, Shape(k), null, policePrefab).transform);
        pieces.Add(RoadPiece("deadEnd", new[] { false, false, true, false }, Shape(new[] { false, false, true, false }), new[] { 2, 0, 1, 0 }, policePrefab).transform);
        var start = new List<Transform>();
        // The start list holds straights at indices 0 to 4 and empty pieces at 5 to 12.
        for (int i = 0; i < 5; i++) start.Add(RoadPiece("startStraight" + i, straight, Shape(straight), null, policePrefab, false).transform);
        for (int i = 0; i < 8; i++) start.Add(RoadPiece("startEmpty" + i, none, Shape(none), null, null).transform);

        var tiles = new Transform[9];
        var first = new Transform[9];
        for (int i = 0; i < 9; i++)
        {
            // i = 0 to 8 maps to x and z in -1..1; i = 4 is the centre tile at (0, 0).
            int x = i % 3 - 1, z = i / 3 - 1;
            bool road = x == 0;
            tiles[i] = Obj("omgeving" + i, null, null, new Vector3(x * Tile, 0, z * Tile)).transform;
            tiles[i].gameObject.Box(new Vector3(Tile, 1, Tile), new Vector3(0, -0.5f, 0));
            tiles[i].gameObject.Add<omgevingValues>(v =>
            {
                v.omgeving = true;
                v.connectedTo = new bool[4];
                v.connectedTo2 = road ? new[] { 1, 0, 1, 0 } : new int[4];
            });
            // The middle column takes straights start[z + 1], i.e. 0 to 2. The others take start[5
            // + row × 2 + (x + 1) / 2]: i = 0 gives 5, i = 2 gives 6, and i = 8 gives 10, so no
            // two tiles share a piece.
            first[i] = road ? start[z + 1] : start[5 + (i / 3) * 2 + (x + 1) / 2];
            first[i].GetComponent<omgevingValues>().notAvailable = true;
        }

        // One texture per shape for each ground kind: 16 each, named sand0 to sand15 and so on.
        int shapes = kinds.Count;
        GameObject world = Obj("omgevingManager");
        // The same six coins go to moveMunt and to omgevingManager.
        Transform[] coins = Fill(6, i => Coin(i));
        Obj("coins").Add<moveMunt>(m => { m.munt = coins; m.mainCar = car.transform; });
        world.Add<omgevingManager>(o =>
        {
            o.trafficManager = traffic.transform;
            o.policeArmyManager = army.transform;
            o.omgeving = tiles;
            o.mainCar = car.transform;
            o.texDessert = Fill(shapes, i => (Texture)Tex("sand" + i));
            o.texGrass = Fill(shapes, i => (Texture)Tex("grass" + i));
            o.texNormal = Fill(shapes, i => (Texture)Tex("street" + i));
            o.munt = coins;
            o.newRoad = first;
            o.wegdeel = pieces.ToArray();
            o.wegdeelStart = start.ToArray();
            o.omgevingSoort = new bool[3];
            o.gebouwen9Amound = 0; o.gebouwenLangAmound = 0;
            o.gebouw1 = new[] { Building("house", 1, 6) , Building("flat", 1, 10) };
            o.gebouwhoek1 = new[] { Building("cornerShop", 1, 5) };
            o.gebouwrecht1 = new[] { Building("rowHouse", 1, 5) };
            o.gebouw4 = new[] { Building("office", 2, 14) };
            o.gebouw1Woestijn = new[] { Bush("cactus") };
            o.gebouw1WoestijnRock = new[] { Building("desertRock", 1, 3) };
            o.gebouw4Woestijn = new[] { Building("mesa", 2, 8) };
            o.gebouw1Land = new[] { Bush("bush"), Building("tree", 1, 5) };
            o.gebouw1LandRock = new[] { Building("rock", 1, 2) };
            o.gebouw4Land = new[] { Building("farm", 2, 5) };
        });
        return world;
    }

    /// <summary>A building of 1x1 or 2x2 cells, its pivot on the centre of its first cell.</summary>
    static GameObject Building(string name, int cells, float height) => Host.Prefab(() =>
    {
        GameObject b = Obj(name, null, "obstacle");
        // A 1-cell building is 5.6 wide and a 2-cell one 12.0, leaving 0.8 of space. For 2 cells
        // the box centre moves by 3.2 toward +x and -z, so it covers the 2×2 block from its first
        // cell, with its base at the pivot.
        float size = cells * Cell - 0.8f, offset = (cells - 1) * Cell / 2;
        b.Box(new Vector3(size, height, size), new Vector3(offset, height / 2, -offset));
        b.Mesh(name);
        return b;
    });

    static GameObject Bush(string name) => Host.Prefab(() =>
    {
        GameObject b = Obj(name);
        // A 4×2×4 trigger lifted 1, so its bottom rests at the pivot.
        b.Box(new Vector3(4, 2, 4), new Vector3(0, 1, 0), true);
        b.Add<bushTrigger>(t =>
        {
            t.treeMesh = Obj("mesh", b.transform);
            t.treeMesh.Mesh(name);
            t.bushParticles = Particles("leaves", b.transform);
        });
        return b;
    });

    static Transform Coin(int i)
    {
        // Coins start inactive with a 1.5 trigger cube; the visible mesh is a child.
        GameObject coin = Obj("munt" + i, null, null, new Vector3(0, 0.5f, 0));
        coin.Box(new Vector3(1.5f, 1.5f, 1.5f), default, true);
        coin.Add<AudioSource>();
        coin.Add<muntTrigger>(m => { m.child = Obj("coinMesh", coin.transform); m.child.Mesh("coin"); });
        coin.SetActive(false);
        return coin.transform;
    }
}
