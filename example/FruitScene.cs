// The host's part: Unity loads the game's objects from its scene, which is not among the scripts,
// so the scene is built here in code, with blank placeholder sprites and sound clips.
using FruitRanger;
using Syrolor.Service;
using UnityEngine;
using UnityEngine.UI;

public class FruitScene
{
    public DataManager dataManager;
    public GameManager_Master gameManagerMaster;
    public GameObject[] fruits;
    public GameObject bomb;
    public Transform trigger;

    public FruitScene(bool arcade)
    {
        // Built first: the components added below reach the saved data through
        // DataManager.Instance. The mode set here decides the key under which GameManager_Score
        // saves, and whether GameManager_Timer counts down at all.
        dataManager = new GameObject("DataManager").AddComponent<DataManager>();
        if (arcade)
            dataManager.setGameToTimeChallenge();
        else
            dataManager.setGameToEndless();

        GameObject gameManager = new GameObject("GameManager");
        // The hub goes on before the other components. In Unity, AddComponent on an active object
        // runs its OnEnable at once, and each GameManager_ component's OnEnable fetches
        // GameManager_Master from this object and subscribes to it, so any component added ahead
        // of the hub would find none.
        gameManagerMaster = gameManager.AddComponent<GameManager_Master>();
        gameManager.AddComponent<GameManager_Score>();
        gameManager.AddComponent<GameManager_Lives>();
        gameManager.AddComponent<GameManager_Timer>();
        gameManager.AddComponent<GameManager_ShakeCam>();
        GameManager_Background background = gameManager.AddComponent<GameManager_Background>();
        // GameManager_Background shows the entry whose name equals DataManager's equipped
        // background name, so these names, Background1 to Background8, must match what DataManager
        // stores; the shop items Background1 and Background2 use the same names.
        background.backgrounds = new Background[8];
        for (int i = 0; i < 8; i++)
            background.backgrounds[i] = new Background { name = "Background" + (i + 1), image = new Sprite { name = "Background" + (i + 1) } };
        background.backgroundRenderer = new GameObject("Background").AddComponent<SpriteRenderer>();

        // GameManager_Audio.Play looks a clip up by its name among these, so each sound the
        // scripts play needs its AudioName in this list.
        string[] clipNames = { AudioName.Fruit_Thud, AudioName.Bomb_Spark, AudioName.Fruit_Squish_1, AudioName.Fruit_Squish_2, AudioName.Coin, AudioName.Freeze };
        GameManager_Audio audio = new GameObject("AudioManager").AddComponent<GameManager_Audio>();
        audio.clips = new AudioClip[clipNames.Length];
        for (int i = 0; i < clipNames.Length; i++)
            audio.clips[i] = new AudioClip { name = clipNames[i] };

        GameObject mainCamera = new GameObject("Main Camera");
        mainCamera.AddComponent<Camera>();
        // Camera.main finds this camera, and GameManager_ShakeCam records this position as its
        // rest position. ScreenToWorldPoint maps around it: with size 5 and 720 by 1280 pixels the
        // half width is 5 * 720 / 1280 = 2.8125, so pixel (0, 0) maps to world (-2.8125, -5) and
        // pixel (360, 640) to (0, 0).
        mainCamera.transform.position = new Vector3(0, 0, -10);

        GameObject mainMenu = new GameObject("MainMenu");
        // Dreamcoin's OnEnable finds the object named GameManager and subscribes to its hub, so
        // this has to come after the GameManager object above.
        Dreamcoin dreamcoin = mainMenu.AddComponent<Dreamcoin>();
        // GetItemPrice answers 150 for id 2, 300 for id 12 and -1 for any other id, so below
        // CDarkKnight (id 12) is priced 300 and CGreenBow (id 19) -1.
        dreamcoin.items.Add(new Equip { id = 2, price = 150 });
        dreamcoin.items.Add(new Equip { id = 12, price = 300 });
        ShopItem(mainMenu, "Background1", 0, 1);
        ShopItem(mainMenu, "Background2", 0, 2);
        ShopItem(mainMenu, "CDefault", 1, 11);
        ShopItem(mainMenu, "CDarkKnight", 1, 12);
        ShopItem(mainMenu, "CGreenBow", 1, 19);

        BuildCrossbow();
        BuildThrower();
    }

    private static GameObject Child(string name, GameObject parent, Vector3 localPosition, bool prefab = false)
    {
        GameObject child = prefab ? Host.Prefab(name) : new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = localPosition;
        return child;
    }

    // Its fields are set before it wakes, as a scene sets them.
    private static void ShopItem(GameObject mainMenu, string name, int type, int id)
    {
        GameObject itemObject = Child(name, mainMenu, Vector3.zero);
        // While the object is inactive, AddComponent does not wake Item; the final SetActive(true)
        // does, with type, id, panel and textPanel already in place.
        itemObject.SetActive(false);
        itemObject.AddComponent<Button>();
        Item item = itemObject.AddComponent<Item>();
        item.type = type;
        item.id = id;
        item.panel = Child("Panel", itemObject, Vector3.zero);
        item.textPanel = item.panel.AddComponent<Text>();
        itemObject.SetActive(true);
    }

    // The crossbow: the holder aims and carries the loaded arrow; its trigger rests at y -3.5 and
    // slides along the holder's up axis, so a touch below pulls it.
    private void BuildCrossbow()
    {
        GameObject crossbow = new GameObject("Crossbow");
        crossbow.transform.position = new Vector3(0, -3, 0);
        GameObject holder = Child("Holder", crossbow, Vector3.zero);
        GameObject pointRotate = Child("PointRotate", holder, new Vector3(0, -1, 0));
        pointRotate.transform.localRotation = Quaternion.Euler(0, 0, 90);
        // Trace: PointRotate sits at holder y -1, which is world y -4, and its 90 degree turn maps
        // the trigger's local x 0.5 onto world y +0.5. That puts the trigger at y -3.5, with its
        // local x axis along the holder's up axis.
        trigger = Child("Trigger", pointRotate, new Vector3(0.5f, 0, 0)).transform;
        TriggerController controller = trigger.gameObject.AddComponent<TriggerController>();
        controller.crossbowBoneAtas = Child("BoneAtas", holder, new Vector3(0, 0.3f, 0)).transform;
        controller.crossbowBoneLeft = Child("BoneLeft", holder, new Vector3(-0.8f, 0.3f, 0)).transform;
        controller.crossbowBoneRight = Child("BoneRight", holder, new Vector3(0.8f, 0.3f, 0)).transform;
        controller.crossbowLineLeft = Child("LineLeft", controller.crossbowBoneLeft.gameObject, Vector3.zero).AddComponent<LineRenderer>();
        controller.crossbowLineRight = Child("LineRight", controller.crossbowBoneRight.gameObject, Vector3.zero).AddComponent<LineRenderer>();

        GameObject arrow = Host.Prefab("Arrow");
        arrow.tag = Tags.Arrow;
        // A kinematic body is skipped by Rigidbody2D.Step, so the arrow stays put; Program's hit
        // input counts an Arrow-tagged object as shot only once its body is no longer kinematic.
        arrow.AddComponent<Rigidbody2D>().isKinematic = true;
        arrow.AddComponent<BoxCollider2D>();
        controller.theArrow = arrow.transform;
    }

    private void BuildThrower()
    {
        ThrowerController thrower = new GameObject("Thrower").AddComponent<ThrowerController>();
        thrower.throwers = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            // x = -2.1 + 1.4i places the four throwers at -2.1, -0.7, 0.7 and 2.1, all at y -6,
            // above Boundary.Bottom at -7; 8 - 16i/3 turns them by 8, about 2.67, about -2.67 and
            // -8 degrees.
            thrower.throwers[i] = Child("Thrower" + i, thrower.gameObject, new Vector3(-2.1f + 1.4f * i, -6, 0)).transform;
            thrower.throwers[i].localRotation = Quaternion.Euler(0, 0, 8 - 16 * i / 3f);
        }
        Transform[] splats = { Effect<Splats>("Splat1", true), Effect<Splats>("Splat2", true) };
        fruits = new GameObject[] { Fruit("FruitApple", true, splats), Fruit("FruitOrange", true, splats) };
        bomb = Fruit("Bomb", false, splats);
        thrower.fruits = fruits;
        thrower.bomb = bomb;
    }

    /// <summary>
    /// The prefab gets a body, a collider, the Fruit script and its own effect prefabs. isFruit
    /// picks Piece for a fruit and a Splash explosion for the bomb, and Program's status line
    /// counts the object as a fruit or a bomb by that same flag.
    /// </summary>
    private static GameObject Fruit(string name, bool isFruit, Transform[] splats)
    {
        GameObject prefab = Host.Prefab(name);
        prefab.AddComponent<Rigidbody2D>();
        prefab.AddComponent<BoxCollider2D>();
        Fruit fruit = prefab.AddComponent<Fruit>();
        fruit.isFruit = isFruit;
        fruit.particle = isFruit ? Effect<Piece>("Pieces", false) : Effect<Splash>("Explosion", false);
        fruit.Splat = splats;
        fruit.SplatColor = new Color32(200, 40, 40, 255);
        fruit.SplatSize = 1f;
        fruit.FreezeImage = Child("FreezeImage", prefab, Vector3.zero, true);
        fruit.FreezeImage.SetActive(false);
        fruit.DoubleScoreImage = Child("DoubleScoreImage", prefab, Vector3.zero, true);
        fruit.DoubleScoreImage.SetActive(false);
        fruit.FreezeText = Effect<Splash>("FreezeText", false).gameObject;
        fruit.DoubleScoreText = Effect<Splash>("DoubleScoreText", false).gameObject;
        fruit.Freeze = Effect<Splash>("Freeze", false);
        fruit.Gold = Effect<Splash>("Gold", false);
        return prefab;
    }

    // A prefab that removes itself; a splat's sprite and animator sit on its first child.
    private static Transform Effect<T>(string name, bool splat) where T : MonoBehaviour, new()
    {
        GameObject prefab = Host.Prefab(name);
        if (splat)
        {
            GameObject sprite = Child("Sprite", prefab, Vector3.zero, true);
            sprite.AddComponent<SpriteRenderer>();
            sprite.AddComponent<Animator>();
        }
        prefab.AddComponent<T>();
        return prefab.transform;
    }
}
