/*
 * Lights, a spawner and traffic cars are built from bare GameObjects and driven by stepping the
 * scene. Car aims a speed-1 car at a waypoint at x 100 and gives it a trigger stopper and a horn.
 * Zone makes a trigger box whose tag picks how the stopper reacts. Stops and releases show up as x
 * holding still or moving between runs.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Traffic lights, the traffic spawner, and the stopper that halts a traffic car.
/// </summary>
public class TrafficTests : SceneTest
{
    [Fact]
    public void TrafficLightCyclesAndTheStopColliderFollowsGreen()
    {
        var red = new GameObject("Red");
        var green = new GameObject("Green");
        var light = new GameObject("Traffic Light").AddComponent<TrafficLight>();
        light.lights = new[] { red, green };
        light.pauses = new[] { 2, 3 };
        light.stopCollider = new GameObject("Stop Collider");

        // After one step the green object is on and the collider is tagged STOP. The first phase
        // lasts 2 s and the second 3 s, matching pauses, before the cycle repeats.
        Engine.Step(0.1f);
        Assert.Equal("SemaphoreColliderSTOP", light.stopCollider.tag);
        Assert.Equal((false, true), (red.activeSelf, green.activeSelf));
        Run(2);
        Assert.Equal("SemaphoreColliderGO", light.stopCollider.tag);
        Assert.Equal((true, false), (red.activeSelf, green.activeSelf));
        Run(3);
        Assert.Equal("SemaphoreColliderSTOP", light.stopCollider.tag);
    }

    [Fact]
    public void SpawnerSendsCopiesDownTheRouteAtTheInterval()
    {
        var prefabs = new GameObject("Prefabs");
        // The template sits under an inactive parent, so it never drives itself; copies are named
        // "Car(Clone)". A copy appears at 1 s, is at x 5 and turning along z by 2.6 s, and is gone
        // by 4.1 s. The next copy exists by 6.1 s, 5 s after the first.
        prefabs.SetActive(false);
        var car = Level.Add<s_Waypoints>("Car", prefabs.transform);
        car.waypoints = new Transform[3];
        var route = new GameObject("Route");
        Level.Child("Waypoint 1", route.transform).position = new Vector3(5, 0, 0);
        Level.Child("Waypoint 2", route.transform).position = new Vector3(5, 0, 5);
        var spawner = new GameObject("Spawner").AddComponent<WaypointCarSpawner>();
        spawner.spawnPoint = new GameObject("Spawn Point").transform;
        spawner.initialDelay = 1;
        spawner.spawnDelay = 5;
        spawner.waypoints = route;
        spawner.waypointCars = new[] { car.gameObject };

        Run(1.1f);
        var copy = Assert.Single(Object.FindObjectsOfType<s_Waypoints>());
        Assert.Equal("Car(Clone)", copy.gameObject.name);
        Run(1.5f);
        Assert.Equal(5, copy.transform.position.x);
        Assert.True(copy.transform.position.z > 0);
        Run(1.5f);
        Assert.Empty(Object.FindObjectsOfType<s_Waypoints>());
        Run(2);
        Assert.Single(Object.FindObjectsOfType<s_Waypoints>());
    }

    /// <summary>A car heading along x at 1 unit a second, with its stopper's trigger and horn.</summary>
    static s_Waypoints Car()
    {
        var car = Level.Add<s_Waypoints>("Traffic Car", null);
        car.waypoints = new[] { Level.Child("Far Away", null) };
        car.waypoint = car.waypoints[0];
        car.waypoint.position = new Vector3(100, 0, 0);
        car.speedLimit = 1;
        car.gameObject.AddComponent<Rigidbody>();
        Level.Add<S_WaypointStopper>("Stopper", car.transform).gameObject.AddComponent<BoxCollider>().isTrigger = true;
        Level.Add<AudioSource>("BeepBeepSound", car.transform);
        return car;
    }

    /// <summary>
    /// The box is centred on the origin and 100 units across, so the car starting there is inside
    /// from the first step.
    /// </summary>
    static BoxCollider Zone(string tag)
    {
        var zone = Level.Add<BoxCollider>(tag, null);
        zone.tag = tag;
        zone.size = new Vector3(100, 100, 100);
        return zone;
    }

    [Fact]
    public void RedLightStopsTheCarAndGreenLetsItGo()
    {
        var car = Car();
        var light = Zone("SemaphoreColliderSTOP");

        // The stopper halts the car within the first second; once the tag reads GO, the car covers
        // more than half a unit in the next second at speed 1.
        Run(1);
        var stoppedAt = car.transform.position.x;
        Run(1);
        Assert.Equal(stoppedAt, car.transform.position.x);
        light.tag = "SemaphoreColliderGO";
        Run(1);
        Assert.True(car.transform.position.x > stoppedAt + 0.5f);
    }

    [Fact]
    public void TruckStopsTheCarForThreeSecondsAndSoundsTheHorn()
    {
        var car = Car();
        var chassis = Zone("Chasis");

        Run(0.5f);
        Assert.True(car.transform.Find("BeepBeepSound").GetComponent<AudioSource>().isPlaying);
        // The horn sounds within half a second. The chassis zone is then moved far off, yet the
        // car stays still through 3 s and moves again by 4 s.
        chassis.transform.position = new Vector3(0, 500, 0);
        var stoppedAt = car.transform.position.x;
        Run(2.5f);
        Assert.Equal(stoppedAt, car.transform.position.x);
        Run(1);
        Assert.True(car.transform.position.x > stoppedAt);
    }

    [Fact]
    public void CrossRoadTriggerLetsTheCarPassRedForSixSeconds()
    {
        var car = Car();
        Zone("CrossRoadTrigger");
        Zone("SemaphoreColliderSTOP");

        // The crossroad trigger lets the car run through the red zone past x 5 by 5.5 s, and by
        // 6.5 s the red zone holds it again.
        Run(5.5f);
        Assert.True(car.transform.position.x > 5);
        Run(1);
        var stoppedAt = car.transform.position.x;
        Run(1);
        Assert.Equal(stoppedAt, car.transform.position.x);
    }
}
