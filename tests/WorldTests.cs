// J11 endless world, J12 world obstacles, J13 special cars, in Scene1 as the example builds it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class WorldTests
{
    const float Tile = 51.2f; // a world tile's side

    /// <summary>
    /// Every active instance of T in the scene.
    /// </summary>
    static T[] All<T>() where T : Component => Object.FindObjectsOfType<T>();
    static omgevingManager World => All<omgevingManager>()[0];
    static policeAndArmyManager Army => All<policeAndArmyManager>()[0];
    static GameObject[] Traffic => All<trafficManager>()[0].trafficCar;
    static omgevingValues Values(Transform t) => t.GetComponent<omgevingValues>();
    static Vector3 Vec(float x, float y, float z) => new Vector3(x, y, z);
    /// <summary>
    /// Compares x and z only, so height makes no difference.
    /// </summary>
    static bool Near(Vector3 a, Vector3 b, float d = 0.6f) => Mathf.Abs(a.x - b.x) < d && Mathf.Abs(a.z - b.z) < d;
    /// <summary>
    /// Within half a tile's side, 25.6, of the tile centre on both axes.
    /// </summary>
    static bool OnTile(Vector3 p, Vector3 tile) => Near(p, tile, 25.6f);
    /// <summary>
    /// The index of the first true kind, or -1 if none. Walk expects tag "sand" for 1, "grass" for
    /// 2 and "Untagged" otherwise.
    /// </summary>
    static int Soort(omgevingManager m) => System.Array.IndexOf(m.omgevingSoort, true);
    static GameObject[] Cars() => GameObject.FindGameObjectsWithTag("_trafficCar");
    /// <summary>
    /// The tile move expected for a car offset d from the tile: beyond 76.8, the tile moves 153.6
    /// toward the car. For example, d = 80 gives +153.6 and d = 60 gives 0.
    /// </summary>
    static float Jump(float d) => Mathf.Abs(d) > 76.8f ? System.Math.Sign(d) * 153.6f : 0;
    static int Count(string line) => Host.log.Count(l => l == line);
    /// <summary>
    /// Clones with a box collider but no rigidbody, so moving cars are left out.
    /// </summary>
    static List<BoxCollider> Buildings() =>
        All<BoxCollider>().Where(b => b.gameObject.name.EndsWith("(Clone)") && !b.attachedRigidbody).ToList();

    static void BootCar(int collection, int car)
    {
        Scenes.Boot(1280, 720); // Play.Boot would reset the prefs
        // The prefs are set between Boot and Start so the scene starts with this car.
        PlayerPrefs.SetInt("car", car); PlayerPrefs.SetInt("collection", collection);
        Scenes.Start(); Player.Frame();
    }

    static void Until(System.Func<bool> done, float seconds) => Assert.True(Play.Until(done, seconds));

    /// <summary>
    /// Instantiates the prefab at the given point and returns the requested component from it.
    /// </summary>
    static T Spawn<T>(GameObject prefab, Vector3 at) where T : Component
    {
        GameObject g = Object.Instantiate(prefab); g.transform.position = at; return g.GetComponent<T>();
    }

    [Fact]
    public void J11_EndlessWorld()
    {
        Play.Boot(); omgevingManager m = World;
        // Records the nine tile positions before the run.
        Vector3[] start = m.omgeving.Select(t => t.position).ToArray();
        Play.StartRun(); Player.Wait(4.2f);
        // After 4.2 s, only tiles 0 to 2 have moved, each 153.6 ahead in z.
        for (int i = 0; i < 9; i++) // the row 76.8 behind jumped ahead
            Assert.Equal(start[i] + Vec(0, 0, i < 3 ? 153.6f : 0), m.omgeving[i].position);
        for (int i = 0; i < 3; i++)
        {
            Transform road = m.newRoad[i], tile = m.omgeving[i];
            // Each moved tile gets an active road piece from wegdeel, 0.5 above the tile centre.
            // Its grass texture is chosen by shape - 1, and its tile carries buildings.
            Assert.True(road.gameObject.activeSelf && m.wegdeel.Contains(road) && road.position == tile.position + Vec(0, 0.5f, 0));
            Assert.Same(m.texGrass[Values(road).shape - 1], road.GetComponent<Renderer>().material.mainTexture);
            Assert.Equal("grass", road.tag); // countryside
            Assert.Contains(Buildings(), b => OnTile(b.transform.position, tile.position));
        }
        // A traffic car stands at x 3.2 and z 118.4, the spot a road side gives on tile 0's new
        // row.
        Assert.Contains(Cars(), c => Near(c.transform.position, Vec(3.2f, 0, 118.4f)));
        Assert.Contains(m.munt, c => c.gameObject.activeSelf && Near(c.position, m.omgeving[1].position));
        Assert.True(Play.Logged("add roadblock"));
        // Setting the city kind before moving one tile makes the next row, tiles 3 to 5, take the
        // normal textures and no tag.
        m.omgevingSoort = new[] { true, false, false }; // the city: street roads, no ground tag
        Play.Car.transform.position += Vec(0, 0, Tile); Player.Frame();
        for (int i = 3; i < 6; i++)
            Assert.True(m.newRoad[i].GetComponent<Renderer>().material.mainTexture == m.texNormal[Values(m.newRoad[i]).shape - 1] && m.newRoad[i].CompareTag("Untagged"));
    }

    [Fact]
    public void TilesJumpAheadWithMatchingRoadsTrafficRoadblocksAndCoins()
    {
        // The first walk's 60 s should allow no switch of kind, while 1 s lets a switch happen at
        // a dead end.
        foreach (float switchTime in new[] { 60f, 1f })
            Walk(switchTime);
    }

    static void Walk(float switchTime)
    {
        Play.Boot(); Random.InitState(5); // meets a dead end, then switches
        // With the cap at 100 no traffic car is taken back, so cars new after a step can be told
        // apart from the old ones.
        All<trafficManager>()[0].trafficMax = 100; Player.Frame(); // none is taken back
        omgevingManager m = World; m.switchTime = switchTime; Play.StartRun();
        Transform car = Play.Car.transform; Transform[] tiles = m.omgeving;
        int moves = 0; bool deadEnds = false, switches = false;
        // Ten steps, one tile each: forward along z and x, then one back in z and one back in x.
        float[] stepX = { 0, Tile, 0, 0, Tile, 0, Tile, 0, 0, -Tile }, stepZ = { Tile, 0, Tile, Tile, 0, Tile, 0, Tile, -Tile, 0 }; // forward, then back
        for (int s = 0; s < stepX.Length; s++)
        {
            // Before each backward step, the wait lets the old tiles' buildings go away one per
            // frame.
            if (stepX[s] + stepZ[s] < 0) Player.Wait(1.2f); // old tiles' buildings go away one a frame
            // Inactive coins are recorded at a far-off point, so any coin switched on during the
            // step counts as placed.
            Vector3[] was = tiles.Select(t => t.position).ToArray(), coins = m.munt.Select(k => k.gameObject.activeSelf ? k.position : Vec(1e6f, 0, 0)).ToArray();
            int blocks = Count("add roadblock"), soort = Soort(m);
            GameObject[] cars = Cars(); car.position += Vec(stepX[s], 0, stepZ[s]); Player.Frame();
            Vector3 carAt = car.position; var coined = new List<Vector3>(); var moved = new List<int>();
            bool deadEnd = false, switched = Soort(m) != soort;
            for (int i = 0; i < 9; i++)
            {
                // Each tile must move as Jump gives for the car's offset from that tile's old
                // position.
                Vector3 fromTile = carAt - was[i], tile = tiles[i].position; // 153.6 on beyond 76.8
                Assert.True(Near(Vec(Jump(fromTile.x), 0, Jump(fromTile.z)), tile - was[i], 0.01f));
                if (tile == was[i]) continue;
                moved.Add(i); omgevingValues v = Values(m.newRoad[i]);
                if (!switched) Assert.Equal(soort == 1 ? "sand" : soort == 2 ? "grass" : "Untagged", m.newRoad[i].tag);
                // side is 1 when the tile moved along x, and 0 when it moved along z.
                int side = tile.x != was[i].x ? 1 : 0;
                // A roadblock is expected for a moved tile whose centre cell is not building
                // ground and whose centre lies within 30 of the car across the move. Its road must
                // also open on side or side + 2.
                if (!v.bouwGrond[4, 4] && Mathf.Abs(side == 1 ? tile.z - carAt.z : tile.x - carAt.x) < 30 && (v.connectedTo[side] || v.connectedTo[side + 2])) blocks++;
                // moves counts across all steps, so every second moved tile should get a coin.
                if (++moves % 2 == 0) coined.Add(tile);
                // Only tiles already settled count: those with a lower index, or those that did
                // not move.
                deadEnd |= tiles.Where((t, j) => j < i || t.position == was[j]).Any(t => Values(t).connectedTo2[0] == 2 && Near(t.position + Vec(0, 0, Tile), tile, 0.01f)); // a dead end (+z) opens to it
            }
            Assert.Equal(blocks, Count("add roadblock")); // by road centres near the car's line
            // Coins that are active and away from their recorded spot were placed during this
            // step.
            var placed = Enumerable.Range(0, 6).Where(k => m.munt[k].gameObject.activeSelf && !Near(m.munt[k].position, coins[k])).ToList();
            // The exact count is only checked when at least as many coins were free as tiles that
            // wanted one.
            if (coins.Count(p => p.x == 1e6f) >= coined.Count) Assert.Equal(coined.Count, placed.Count); // a coin on every second new tile
            Assert.All(placed, k => Assert.Contains(coined, p => Near(m.munt[k].position, p)));
            Assert.True(!switched || deadEnd && switchTime < 60); // only at a dead end, after switchTime
            deadEnds |= deadEnd; switches |= switched; Player.Wait(0.1f);
            // For tiles one tile apart (k 0 means b lies +z of a, k 1 means +x), a's side k must
            // equal b's side k + 2. Only the unequal pairs 0 and 2, or 2 and 0, may differ.
            foreach (Transform a in tiles) // neighbours' sides match, or a dead end was given up on
                foreach (Transform b in tiles)
                    for (int k = 0; k < 2; k++)
                        if (Near(b.position, a.position + Vec(k * Tile, 0, Tile - k * Tile), 0.01f))
                        { int sideA = Values(a).connectedTo2[k], sideB = Values(b).connectedTo2[k + 2]; Assert.True(sideA == sideB || sideA + sideB == 2 && sideA != 1); }
            // Cars that appeared during this step.
            var traffic = Cars().Except(cars).Select(g => g.transform.position);
            foreach (int i in moved) // a car on each side of a road centre, none elsewhere
            {
                // Each open side k of a piece that has a road centre gives a spot 3.2 to the side
                // and 16 out from the tile centre, turned by k × 90 degrees.
                omgevingValues v = Values(m.newRoad[i]); var spots = Enumerable.Range(0, 4).Where(k => v.connectedTo[k] && !v.bouwGrond[4, 4]).Select(k => tiles[i].position + Quaternion.Euler(0, k * 90, 0) * Vec(3.2f, 0, 16));
                var on = traffic.Where(t => OnTile(t, tiles[i].position)).ToList();
                Assert.True(on.Count == spots.Count() && spots.All(q => on.Any(t => Near(t, q))));
            }
        }
        // The walk must meet a dead end either way, but the kind must switch only in the 1 s walk.
        Assert.True(deadEnds && switches == switchTime < 60);
    }

    [Fact]
    public void BuildingsFillTheFreeCellsByShape()
    {
        Play.Boot(); Random.InitState(1);
        // Raised to 800 so the building pool does not run out.
        omgevingManager m = World; m.gebouwen1Amound = 800; // the example's full tiles take ~460
        Player.Frame(); Assert.True(m.omgevingSoort[0]); // city
        // One tile forward, then one to the right, then a wait for the old tiles' buildings to be
        // taken back.
        Play.StartRun(); Play.Car.transform.position += Vec(0, 0, Tile); Player.Wait(0.5f);
        Play.Car.transform.position += Vec(Tile, 0, 0); Player.Wait(1.2f);
        List<BoxCollider> city = Buildings();
        // Every city building must be a clone of one of these four prefab lists.
        var names = m.gebouw1.Concat(m.gebouwhoek1).Concat(m.gebouwrecht1).Concat(m.gebouw4).Select(p => p.name + "(Clone)").ToList();
        Assert.All(city, b => Assert.Contains(b.gameObject.name, names));
        Assert.All(city, b => Assert.Contains(m.omgeving, t => OnTile(b.transform.position, t.position))); // the old tiles' went back
        var turns = new HashSet<int>();
        for (int i = 0; i < 9; i++)
        {
            if (!m.wegdeel.Contains(m.newRoad[i])) continue; // the 5 tiles built in the run
            Vector3 tile = m.omgeving[i].position;
            // Cell (j, k) is centred at tile + (3.2 + (k - 4) × 6.4, 0, -3.2 - (j - 4) × 6.4); for
            // example, cell (0, 0) is at (-22.4, 0, 22.4). A collider's world centre within half
            // its width counts as the one building on that cell.
            for (int j = 0; j < 8; j++) // one building on each building cell, none on the road
                for (int k = 0; k < 8; k++)
                    Assert.Equal(Values(m.newRoad[i]).bouwGrond[j, k] ? 1 : 0, city.Count(b => // square ones
                        Near(b.transform.position + b.transform.rotation * b.center, tile + Vec(3.2f + (k - 4) * 6.4f, 0, -3.2f - (j - 4) * 6.4f), b.size.x / 2)));
            // Buildings wider than one cell add their y rotation, rounded to whole degrees.
            turns.UnionWith(city.Where(b => b.size.x > 6.4f && OnTile(b.transform.position, tile)).Select(b => (int)System.Math.Round(b.transform.eulerAngles.y)));
        }
        Assert.Equal(4, turns.Count); // 2x2 buildings turned every way
        Assert.True(new[] { "cornerShop", "rowHouse" }.All(n => city.Any(b => b.gameObject.name.StartsWith(n)))); // corner, straight
    }

    [Fact]
    public void J12_WorldObstacles()
    {
        Play.Boot(); Play.StartRun();
        // No road side holds a police car at the start.
        Assert.DoesNotContain(All<roadSideScript>(), r => r.policeCar);
        Player.Wait(4.2f);
        Transform police = World.newRoad[1].GetComponent<roadSideScript>().policeCar; // a straight piece came in
        // The new piece's police car is active and tagged, but it cannot move until about 1.5 s
        // later.
        Assert.True(police.gameObject.activeSelf && police.CompareTag("_policeCar") && !police.GetComponent<vehicleBehaviour>().canMove);
        Assert.True(OnTile(police.position, World.omgeving[1].position) && police.position.y < 5); // by its road piece
        Player.Wait(1.5f); Assert.True(police.GetComponent<vehicleBehaviour>().canMove);
    }

    [Fact]
    public void J13_SpecialCars()
    {
        Play.Boot(); Play.StartRun(); // Santa, the default car
        Player.Wait(0.3f);
        Transform arm = All<SantaScript>().Single().arm[0].transform;
        Rigidbody[] Presents() => All<Rigidbody>().Where(r => r.gameObject.name.StartsWith("present")).ToArray();
        // The snow particles emit while Santa drives.
        Assert.True(All<enableSneeuw>().Single().GetComponent<ParticleSystem>().enableEmission);
        int n = Presents().Length;
        float up = arm.localEulerAngles.x;
        // Each second the arm swings and one present is thrown; after the second throw the arm is
        // back at its start angle.
        Player.Wait(1f); Assert.True(Presents().Length == n + 1 && arm.localEulerAngles.x != up);
        Player.Wait(1f); Assert.True(Presents().Length == n + 2 && arm.localEulerAngles.x == up);
        Assert.Contains(Presents(), r => r.transform.position.y > 2); // thrown up
    }

    [Fact]
    public void FlippersLiftPoliceRoadblocksGoBackInPlaceAndSwitchOffWhenFallen()
    {
        Play.Boot(); Player.Frame();
        // The two pieces go to z -30 and 30 at height 100.
        int z = -90;
        foreach (Transform r in World.wegdeel.Where(r => r.GetComponent<roadSideScript>()).Take(2)) // two straight pieces over the start
        { r.position = Vec(0, 100, z += 60); r.gameObject.SetActive(true); }
        Transform[] flippers = All<flipperScript>().Select(f => f.transform).OrderBy(f => f.position.z).ToArray();
        // Traffic is put on flipper 1, a police car on flipper 0, and the player 4 off flipper 0
        // on x and z.
        Spawn<Rigidbody>(Traffic[0], flippers[1].position + Vec(0, 0.3f, 0));
        Rigidbody car = Play.Car.rb, police = Spawn<Rigidbody>(Army.police, flippers[0].position + Vec(0, 0.3f, 0));
        car.transform.position = flippers[0].position + Vec(4, 0.3f, 4);
        Player.Wait(0.1f);
        Assert.Equal(0.25f, flippers[1].localPosition.y, 3); // traffic does not lift it
        Assert.Equal(0.5f, flippers[0].localPosition.y, 3);
        Assert.True(police.velocity.y > 5 && car.velocity.y < 1); // blasts all but the player
        // Half a second later, flipper 0 is back down at 0.25.
        Player.Wait(0.5f); Assert.Equal(0.25f, flippers[0].localPosition.y, 3);
        objectPositionReset block = Spawn<objectPositionReset>(Army.roadBlockPolice, Vec(0, 0.79f, 300));
        Player.Frame();
        // The cone is moved and one object switched off. Switching the block off and on again must
        // bring back every object and the cone's stored position.
        block.pilon.position += Vec(3, 0, 1);
        block.objectToSet[2].gameObject.SetActive(false);
        block.gameObject.SetActive(false); block.gameObject.SetActive(true);
        Player.Wait(0.05f); Assert.True(block.objectToSet.All(t => t.gameObject.activeSelf) && Vector3.Distance(block.objectPosition[0], block.pilon.localPosition) < 0.1f);
        block.pilon.position += Vec(0, -8, 0); // the cone fell off the world
        // Once the cone has fallen, the whole roadblock switches off within a frame.
        Player.Frame(); Assert.False(block.gameObject.activeSelf);
        block = Spawn<objectPositionReset>(Army.roadBlockPolice, Vec(0, 0.79f, 320));
        Player.Wait(0.05f);
        block.pilon.localPosition += Vec(0, 2, 0);
        block.transform.position = Vec(0, -5.2f, 320); // the roadblock itself fell
        Player.Frame(); Assert.False(block.gameObject.activeSelf);
    }

    [Fact]
    public void OilTruckDropsOilThatTakesPoliceGripForAWhile()
    {
        // Collection 2, car 27 is the oil truck.
        BootCar(2, 27);
        Play.StartRun();
        Until(() => Count("dropping oil") == 1, 2.5f);
        float dropped = Time.time; Transform car = Play.Car.transform, oil = All<oilTrigger>().Single().transform;
        // The slick lies 2 behind the car and the blub sound plays.
        Assert.True(Vector3.Distance(oil.position, car.position - car.forward * 2) < 0.5f && Play.Car.blubSound.isPlaying);
        Player.Wait(0.5f);
        var police = Spawn<EVP.VehicleController>(Army.police, oil.position + Vec(0, 1, 0));
        float grip = police.tireFriction, top = police.maxSpeedForward;
        // Within 0.05 s of touching the oil, the police car's grip and top speed are both 0.
        Player.Wait(0.05f); Assert.True(police.tireFriction == 0 && police.maxSpeedForward == 0);
        Player.Wait(0.8f); Assert.Equal(0, police.tireFriction);
        Player.Wait(0.3f); // a police car gets them back after 1 s
        Assert.True(police.tireFriction == grip && police.maxSpeedForward == top);
        police.transform.position += Vec(20, 0, 0);
        // The first police car is moved 20 aside so the swat truck meets the oil on its own.
        var swat = Spawn<EVP.VehicleController>(Army.swat, oil.position + Vec(0, 1, 0));
        top = swat.maxSpeedForward;
        Player.Wait(0.3f); Assert.Equal(0, swat.maxSpeedForward);
        Player.Wait(0.3f); Assert.True(swat.maxSpeedForward == top && Count("dropping oil") == 2); // a swat truck after 0.5 s
        var twice = Spawn<EVP.VehicleController>(Army.police, oil.position + Vec(0, 1, 0));
        Player.Wait(0.2f); twice.transform.position = All<oilTrigger>().Single(o => o.transform != oil).transform.position + Vec(0, 1, 0);
        Player.Wait(1.1f); Assert.Equal(grip, twice.tireFriction); // a second slick within the second keeps no zero
        // Still 4.6 s after the drop, the oil takes a car's speed.
        Until(() => Time.time - dropped > 4.6f, 2f);
        var late = Spawn<EVP.VehicleController>(Army.police, oil.position + Vec(0, 1, 0));
        Player.Wait(0.05f); Assert.Equal(0, late.maxSpeedForward);
        // Until runs until the slick object has been destroyed, which is more than 4.9 s after the
        // drop.
        Until(() => !oil, 4f);
        Assert.True(Time.time - dropped > 4.9f);
        Until(() => late.tireFriction == grip, 1f); // got back after the oil went
    }

    [Fact]
    public void TankerExplodesOnceOnVehiclesAndResets()
    {
        Play.Boot(); Play.StartRun();
        // Traffic[2] is the tanker, set 14 ahead of the start, in the car's way.
        tankerScript tanker = Spawn<tankerScript>(Traffic[2], Vec(0, 1.1f, 14));
        Texture paint = tanker.truckRenderer.material.mainTexture;
        Player.Frame();
        Assert.False(tanker.fire.enableEmission);
        Until(() => tanker.explosie.isPlaying, 4); // the player's car drives into it
        Assert.True(tanker.fire.enableEmission && tanker.fire.isPlaying && Play.Find<AudioSource>("boemSound").isPlaying);
        // The explosion also blackens the truck's paint.
        Assert.Same(tanker.blackTexture, tanker.truckRenderer.material.mainTexture);
        Player.Wait(1.5f);
        Spawn<Rigidbody>(Army.police, tanker.transform.position);
        Player.Wait(0.1f); Assert.False(tanker.explosie.isPlaying); // only once
        tanker.transform.position += Vec(30, 0, 0);
        // Re-enabling the tanker brings back its paint and puts out the fire.
        tanker.gameObject.SetActive(false); tanker.gameObject.SetActive(true);
        Assert.True(tanker.truckRenderer.material.mainTexture == paint && !tanker.fire.enableEmission);
        Spawn<Rigidbody>(Traffic[0], tanker.transform.position);
        Player.Wait(0.1f); Assert.False(tanker.explosie.isPlaying); // traffic does not set it off
        Spawn<Rigidbody>(Army.swat, tanker.transform.position + Vec(0, 1, 0));
        Player.Wait(0.1f); Assert.True(tanker.explosie.isPlaying);
    }

    [Fact]
    public void TankAimsAndShootsWithin20AndItsBulletBlastsAndGoes()
    {
        Play.Boot(); Player.Frame();
        Rigidbody car = Play.Car.rb;
        // Three tanks are placed 12 behind, 30 behind, and 10 behind with 3.5 to the side. The
        // third is turned to face +x.
        tankShoot[] tanks = new[] { Vec(0, 0, -12), Vec(0, 0, -30), Vec(-3.5f, 0, -10) }
            .Select(p => Spawn<Transform>(Army.tank, car.transform.position + p).gameObject.GetComponentsInChildren<tankShoot>()[0]).ToArray();
        tanks[2].parent.transform.eulerAngles = Vec(0, 90, 0);
        Player.Frame();
        boomScript[] bullets = All<boomScript>();
        // The tank 30 away has not fired, so only two bullets exist.
        Assert.Equal(2, bullets.Length); // the one 30 away does not shoot
        boomScript hit = bullets.OrderBy(b => b.transform.position.z).First();
        ParticleSystem ps = hit.ps;
        Until(() => ps.isPlaying, 1); // it hit the player's car
        Assert.True(ps.gameObject.activeSelf); Player.Wait(0.05f);
        // The hit throws the car upward at more than 2 m/s.
        Assert.True(car.velocity.y > 2);
        // Both the bullet and its particles are gone within a second.
        Until(() => !hit && !ps, 1);
        // The third tank's facing is compared, flattened, with the direction to where the car will
        // be a second ahead.
        Vector3 aim = tanks[2].transform.forward, to = car.transform.position + car.velocity - tanks[2].transform.position;
        aim.y = to.y = 0;
        Assert.True(Vector3.Dot(aim.normalized, to.normalized) > 0.9f); // turned from +x to the car
    }

    [Fact]
    public void TimeTravelAndCar12TurnTheCameraGray()
    {
        // Car 12 of collection 0 turns on the gray and vignette effects from the start.
        BootCar(0, 12); Player.Frame();
        Assert.True(Camera.main.GetComponent<GrayscaleEffect>().enabled && Camera.main.GetComponent<Vignetting>().enabled);
        BootCar(1, 27); Play.StartRun(); // the DeLorean
        All<eventManager>()[0].policeCar.gameObject.SetActive(false); // not in the way
        GrayscaleEffect gray = Camera.main.GetComponent<GrayscaleEffect>();
        vehicleBehaviour car = Play.Car;
        Assert.False(gray.enabled || Camera.main.GetComponent<Vignetting>().enabled);
        float fast = 0;
        // Every frame, the sparks must be on exactly while the speed is over 23; fast keeps the
        // last time it was not.
        Until(() =>
        {
            bool above = car.rb.velocity.magnitude > 23;
            Assert.Equal(above, car.vonkjes.All(v => v.enableEmission));
            if (!above) fast = Time.time;
            return gray.enabled;
        }, 9);
        // Gray comes on after more than 1 s over 23, with thunder and the lightning light.
        Assert.True(Time.time - fast > 1 && Play.Find<AudioSource>("thunderSound").isPlaying && car.bliksemLight.activeSelf);
        Player.Wait(0.1f); Assert.False(car.bliksemLight.activeSelf || car.vonkjes.Any(v => v.enableEmission)); // no sparks while it recharges
        float travelled = Time.time; Until(() => !gray.enabled, 4); // the next time travel, back to colour
        // The gray lasts more than 2.9 s before the next time travel brings colour back.
        Assert.True(Time.time - travelled > 2.9f);
    }

    [Fact]
    public void RocketLauncherAndBoomBusEscapeAnArrest()
    {
        // Run 0 uses collection 1, car 28, which fires a rocket; run 1 uses collection 2, car 28,
        // the boom bus.
        for (int bus = 0; bus < 2; bus++)
        {
            BootCar(1 + bus, 28); Play.StartRun(); Player.Frame();
            Play.Car.GetComponent<EVP.VehicleController>().maxSpeedForward = 0; // boxed in
            Transform police = All<eventManager>()[0].policeCar; // caught
            police.position = Play.Car.transform.position + Vec(2.5f, 0, 0);
            police.GetComponent<EVP.VehicleController>().maxSpeedForward = 0;
            // The one animator that carries either car's script.
            Animator anim = All<Animator>().Single(a => a.GetComponent<rocketScript>() || a.GetComponent<boombusScript>());
            rocketScript rocket = anim.GetComponent<rocketScript>();
            // The first trigger must fire within 2 s of the arrest setup.
            Until(() => anim.triggers.Count > 0, 2);
            Assert.Equal(bus == 0 ? "launchRocket" : "boomBus", anim.triggers[0]);
            if (bus == 0)
            {
                Player.Wait(0.3f); Assert.True(rocket.rocketParticles.enableEmission && Play.Find<AudioSource>("rocketSound").isPlaying);
                Until(() => Play.Logged("explosion!") && rocket.explosionParticles.isPlaying, 1.5f);
            }
            else
                Until(() => Play.Logged("playing boom partciles") && Play.Logged("hit police"), 1);
            // The police car is thrown faster than 10 and no game over follows.
            Player.Wait(0.1f); Assert.True(police.GetComponent<Rigidbody>().velocity.magnitude > 10 && !rocket && !Play.Gui.GameOver); // blasted away, no arrest
        }
    }
}
