using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code, with the real scripts, what the level's scene holds: the managers, the menus,
/// Level 1 and Level 2, and the player's truck at the origin. Fields may be changed before the
/// first Engine.Step, which runs every Start.
/// </summary>
public class Level
{
    public GameManager manager;
    public MenuHandlerGameplay menu;
    public ParkingSpot spot;
    public CargoObject[] cargo;
    public GameObject truck;

    public static Level Build()
    {
        var level = new Level();
        var level1 = new GameObject("Level 1");
        new GameObject("Levels").AddComponent<SimpleLevelManager>().levels = new[] { level1, new GameObject("Level 2") };
        new GameObject("SimulatorManager").AddComponent<SimulatorManager>();
        new GameObject("AdManager").AddComponent<AdManager>();

        var manager = level.manager = new GameObject("GameManager").AddComponent<GameManager>();
        manager.coinObjectString = "Coin";
        manager.energyObjectString = "Energy";
        manager.ringObjectString = "Ring";
        manager.collectCoinsForWin = manager.passRingsForWin = true;
        manager.startingScore = 300;
        manager.impactPenalty = 50;
        manager.parkingTimerLabel = Add<Text>("Parking Timer", null);
        manager.endOfLevelSound = Add<AudioSource>("End Of Level Sound", null);

        var menu = level.menu = new GameObject("Menus").AddComponent<MenuHandlerGameplay>();
        menu.analytics = menu.gameObject.AddComponent<Analytics>();
        menu.gameplayCanvas = Child("Gameplay Canvas", menu.transform).gameObject;
        menu.coinsNumberLabel = Add<Text>("Coins Label", Child("Coins Panel", menu.gameplayCanvas.transform));
        menu.ringsNumberLabel = Add<Text>("Rings Label", Child("Rings Panel", menu.gameplayCanvas.transform));
        menu.gamewinCanvas = Child("Win Canvas", menu.transform).gameObject;
        Add<Text>("Total", menu.gamewinCanvas.transform).gameObject.AddComponent<DisplayTotal>();
        menu.gamewinCanvas.SetActive(false);
        menu.gameoverCanvas = Child("Game Over Canvas", menu.transform).gameObject;
        menu.gameoverCanvas.SetActive(false);

        var coins = Child("Collectable Objects", level1.transform);
        coins.gameObject.AddComponent<CollectableObjets>();
        for (int i = 1; i <= 3; i++)
            Child("Coin " + i, coins);
        var rings = Child("Passable Rings", level1.transform);
        rings.gameObject.AddComponent<PassableRings>();
        Child("Ring 1", rings);

        // The cargo waits high above the floor, apart from everything else.
        var cargoObjects = Child("CargoObjects", Child("Start", level1.transform));
        level.cargo = new CargoObject[2];
        for (int i = 0; i < 2; i++) {
            level.cargo[i] = Add<CargoObject>("Cargo " + (i + 1), cargoObjects);
            level.cargo[i].tag = "CargoObject";
            level.cargo[i].transform.position = new Vector3(3 * i, 10, 0);
            level.cargo[i].gameObject.AddComponent<Rigidbody>();
            level.cargo[i].gameObject.AddComponent<BoxCollider>();
        }

        var floor = Add<BoxCollider>("Floor", level1.transform);
        floor.tag = "MapFloor";
        floor.size = new Vector3(200, 1, 200);
        floor.transform.position = new Vector3(0, -0.5f, 0);

        // Spans x 17 to 23: the chassis is wholly inside with the truck at x 18 to 22.
        level.spot = Add<ParkingSpot>("Parking Spot", level1.transform);
        level.spot.tag = "ParkingSpot";
        level.spot.transform.position = new Vector3(20, 1, 0);
        var spotCollider = level.spot.gameObject.AddComponent<BoxCollider>();
        spotCollider.isTrigger = true;
        spotCollider.size = new Vector3(6, 4, 8);

        level.truck = new GameObject("Truck") { tag = "Player" };
        level.truck.AddComponent<Rigidbody>();
        level.truck.AddComponent<RCCCarControllerV2>();
        level.truck.AddComponent<PlayerHandler>();
        var chassis = Add<BoxCollider>("Chasis", level.truck.transform);
        chassis.tag = "Chasis";
        chassis.size = new Vector3(2, 1, 4);
        chassis.transform.localPosition = new Vector3(0, 1, 0);
        return level;
    }

    public static Transform Child(string name, Transform parent)
    {
        var child = new GameObject(name).transform;
        child.parent = parent;
        return child;
    }

    public static T Add<T>(string name, Transform parent) where T : Component => Child(name, parent).gameObject.AddComponent<T>();
}
