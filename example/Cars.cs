// The car models that vehicleBehaviour loads from Resources "collectionC/carN": a blank body with its
// four wheel points (tagged FR, FL, RR, RL) and, for the special cars, their parts: Santa with his arms
// and presents (collection 0 car 0), the DeLorean's sparks and force field (1/27), the rocket launcher
// (1/28) and the boom bus (2/28), each with the animation events that their Animator's trigger sends.
using UnityEngine;
using static Build;

/// <summary>
/// Builds every car model in code, so that loading a car by its resource path returns a fresh
/// object in place of a stored asset.
/// </summary>
public static class Cars
{
    /// <summary>
    /// Registers one builder per resource path: 3 collections of 30 cars gives 90 paths,
    /// "collection0/car0" to "collection2/car29".
    /// </summary>
    public static void Register()
    {
        for (int c = 0; c < 3; c++)
            for (int i = 0; i < 30; i++)
            {
                // Copies the loop counters into locals. A C# for loop has one counter for the
                // whole loop, so lambdas that captured c and i would all see 3 and 30 by the time
                // they ran.
                int collection = c, car = i;
                Host.RegisterResource("collection" + c + "/car" + i, () => Model(collection, car));
            }
    }

    /// <summary>
    /// Builds the same path that Register uses, so (1, 27) loads "collection1/car27". The cast to
    /// GameObject assumes the path was registered.
    /// </summary>
    public static GameObject Load(int collection, int car) => (GameObject)Resources.Load("collection" + collection + "/car" + car);

    static GameObject Model(int collection, int car)
    {
        // The root takes the car's display name, e.g. (1, 27) gives "DeLorean" and (0, 5) falls
        // through to "City 6". Its texture is named "car1_27" for that car.
        GameObject root = Obj(CarData.Name(collection, car));
        root.Mesh("car" + collection + "_" + car);
        // Front wheel points sit at z +1.3 and rear ones at z -1.3; right ones at x +0.8 and left
        // ones at x -0.8. Each point is tagged with its own name.
        Obj("FR", root.transform, "FR", new Vector3(0.8f, 0.7f, 1.3f));
        Obj("FL", root.transform, "FL", new Vector3(-0.8f, 0.7f, 1.3f));
        Obj("RR", root.transform, "RR", new Vector3(0.8f, 0.7f, -1.3f));
        Obj("RL", root.transform, "RL", new Vector3(-0.8f, 0.7f, -1.3f));
        if (collection == 0 && car == 0)
            Obj("santa", root.transform, null, new Vector3(0, 0.8f, 0)).Add<SantaScript>(s =>
            {
                // The arms are children of the santa object, not of the car root.
                s.arm = new[] { Obj("armL", s.transform), Obj("armR", s.transform) };
                // Four present prefabs, present0 to present3, each a 0.5 cube with a Rigidbody of
                // mass 1.
                s.kadoPrefab = Fill(4, k => Host.Prefab(() =>
                {
                    GameObject kado = Obj("present" + k);
                    kado.Mesh("present" + k);
                    kado.Box(new Vector3(0.5f, 0.5f, 0.5f));
                    kado.Body(1);
                    return kado;
                }));
                s.gooiKracht = 200;
            });
        if (collection == 1 && car == 27)
        {
            // Both spark systems carry the same "vonkjes" tag, so a lookup by that tag can return
            // either one.
            Particles("vonkjesL", root.transform, "vonkjes");
            Particles("vonkjesR", root.transform, "vonkjes");
            Obj("forceField", root.transform, "forceField").Add<forceField>();
        }
        if (collection == 1 && car == 28)
        {
            GameObject rocket = Obj("rocket", root.transform, "rocketLauncher", new Vector3(0, 1, 0));
            rocket.Add<rocketScript>(r =>
            {
                // The rocket's flame hangs under the rocket object, but the explosion hangs under
                // the car root.
                r.rocketParticles = Particles("rocketParticles", r.transform);
                r.explosionParticles = Particles("explosionParticles", root.transform);
            });
            // All three events fire on the launchRocket trigger, in time order: the flame starts
            // at 0.2 s, stops at 1.5 s, and the explosion follows 0.1 s later at 1.6 s.
            rocket.Add<Animator>(a => a.events = new System.Collections.Generic.List<AnimationEvent>
            {
                new AnimationEvent { trigger = "launchRocket", time = 0.2f, functionName = "startParticles" },
                new AnimationEvent { trigger = "launchRocket", time = 1.5f, functionName = "stopParticles" },
                new AnimationEvent { trigger = "launchRocket", time = 1.6f, functionName = "explosion" },
            });
        }
        if (collection == 2 && car == 28)
        {
            GameObject bus = Obj("boomBus", root.transform, "boomBus");
            bus.Add<boombusScript>(b => b.boomParticles = Particles("boomParticles", b.transform));
            // One event: playParticles runs 0.5 s after the boomBus trigger.
            bus.Add<Animator>(a => a.events = new System.Collections.Generic.List<AnimationEvent>
            {
                new AnimationEvent { trigger = "boomBus", time = 0.5f, functionName = "playParticles" },
            });
        }
        // The wheel points and any special parts are children of the root, so they move and are
        // destroyed with it.
        return root;
    }
}
