// The scenes the editor would hold, built in code: objects, children, components, prefabs and the field
// values that the scripts read. Art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.Reflection;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.UI.Extensions.Examples;

public static class Scenes
{
    /// <summary>
    /// Main accepts only these names, so each must have a builder registered below under the same
    /// string.
    /// </summary>
    public static readonly string[] Names = { "Menu", "Game", "Game1", "Example01", "Example02", "Cooldown", "Outline" };

    public static void Register()
    {
        Host.Register("Menu", Menu);
        Host.Register("Game", Game);
        Host.Register("Game1", Game1);
        // One generic builder serves both scroll examples; the type arguments choose the view,
        // cell and scene scripts.
        Host.Register("Example01", ScrollExample<Example01ScrollView, Example01ScrollViewCell, Example01Scene>);
        Host.Register("Example02", ScrollExample<Example02ScrollView, Example02ScrollViewCell, Example02Scene>);
        Host.Register("Cooldown", Cooldown);
        Host.Register("Outline", Outline);
    }

    /// <summary>
    /// Extra types go to the GameObject constructor, which is the only way to get a RectTransform
    /// instead of a plain Transform.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, params Type[] types)
    {
        var go = new GameObject(name, types);
        // A null parent leaves the object at the root. Passing false keeps the local position,
        // rotation and scale rather than the world ones.
        if (parent) go.transform.SetParent(parent, false);
        return go;
    }

    static T Make<T>(string name, Transform parent = null) where T : Component => Make(name, parent).AddComponent<T>();

    /// <summary>
    /// Sets the position relative to the parent and returns the object so calls can be chained.
    /// </summary>
    static GameObject At(this GameObject go, float x, float y, float z)
    {
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static GameObject Hidden(this GameObject go)
    {
        // An object hidden during the build is never woken by the load, so its scripts get Awake
        // and OnEnable only when something shows it.
        go.SetActive(false);
        return go;
    }

    static Text Label(string name, Transform parent, string text)
    {
        // A component's name is its object's name, which is what Print shows before the colon.
        var label = Make<Text>(name, parent);
        label.text = text;
        return label;
    }

    static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger = false)
    {
        // Added to the given object itself, not to a new child.
        var box = go.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>Sets a private [SerializeField] field, as the editor's inspector does.</summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

    static GameObject Model(string name)
    {
        // Built as a live object, then taken out of the scene by Prefab, so the model only appears
        // where a script instantiates it.
        var model = Make(name);
        model.AddComponent<Animator>();
        return Host.Prefab(model);
    }

    static void Services()
    {
        // Menu and Game both build these two; Game1 builds only its own EconomyManager.
        Make<BetweenLevelsScript>("BetweenLevelsScript");
        Make<EconomyManager>("EconomyManager");
    }

    // The store: ScrollStore with its canvas, the item prefab, three cars (the last one a video item) and StoreManager.
    static ScrollStore Store()
    {
        // The store object is the root, with its canvas and scroll content below it, so hiding the
        // root hides them all.
        var store = Make<ScrollStore>("Store");
        var canvas = Make("MenusCanvas", store.transform);
        Label("Title", canvas.transform, "STORE");
        // StoreCanvas keeps the coin label it updates.
        canvas.AddComponent<StoreCanvas>().coinsText = Label("StoreCoins", canvas.transform, "0");
        Make("Content", Make("Horizontal Scroll Snap", canvas.transform).transform);

        // The item template is filled in before Prefab makes it an asset. Because it is built
        // during the scene build, it is never woken before that.
        var item = Make<Item>("Item");
        item.modelHolder = Make("Model", item.transform).transform;
        item.lockedMark = Make<Image>("Locked", item.transform).gameObject;
        item.buyButton = Make<Image>("Buy", item.transform).gameObject;
        item.priceText = Label("Price", item.buyButton.transform, "0");
        item.watchAdLabel = Label("Watch Ad", item.buyButton.transform, "Watch Ad").gameObject;
        item.useButton = Label("Use", item.transform, "USE").gameObject;
        item.inUseLabel = Label("In Use", item.transform, "In Use").gameObject;
        store.itemPrefab = Host.Prefab(item.gameObject);

        // Prices of 100 and 250; -1 marks the video car, which Item.Render shows with Watch Ad
        // instead of a price.
        foreach (var (price, car) in new[] { (100, "Blue Car"), (250, "Red Car"), (-1, "Video Car") })
        {
            var model = Model(car);
            // Each car's product list holds just its own model.
            store.StoreItems.Add(new StoreItem { price = price, Model = model, products = new List<GameObject> { model } });
        }

        // StoreManager learns the store here and listens to both its selection and its use events;
        // both listeners are added at build time.
        var manager = Make<StoreManager>("StoreManager");
        manager.ScrollStore = store;
        store.OnItemSelected.AddListener(manager.OnItemPurchased);
        store.OnItemUsed.AddListener(manager.OnItemUsed);
        return store;
    }

    static void Menu()
    {
        Services();
        Make<FPSManager>("FPSManager");
        Make<AdsManager>("AdsManager");
        Make<takeScreenShot>("ScreenShot");
        var store = Store();
        // In the menu, closing the store just hides its root; Game1 passes the close to its game
        // manager instead.
        store.OnClose.AddListener(() => store.gameObject.SetActive(false));

        var canvas = Make("Canvas").transform;
        var ui = canvas.gameObject.AddComponent<UiManager>();
        Label("LevelLabel", canvas, "LEVEL");
        ui.levelText = Label("Level", canvas, "0");
        Label("HighScoreLabel", canvas, "HIGHSCORE");
        ui.highScoreText = Label("HighScore", canvas, "0");
        ui.coinsText = Label("Coins", canvas, "0");
        // Play and the store button are only labels, handed to MainMenu as tween targets.
        var play = Label("Play", canvas, "Tap to start").gameObject;
        var storeButton = Label("StoreButton", canvas, "STORE").gameObject;
        // The mute button is an empty object with On and Off images under it.
        ui.muteBtn = Make("Sound", canvas);
        Make<Image>("On", ui.muteBtn.transform);
        Make<Image>("Off", ui.muteBtn.transform);

        Make<MainMenu>("MainMenu").ForTweens = new[] { play, storeButton, ui.muteBtn };
    }

    // A pillar: its top at y 2, a "Collider" trigger up to the car's height, SpawnPos at its edge.
    static GameObject Pillar(string name, Material material, bool isStart)
    {
        var pillar = Make(name);
        // The start pillar and both prefabs get the same Material object, which ColorManager also
        // holds.
        Make<MeshRenderer>("Body", pillar.transform).sharedMaterial = material;
        var collider = Make("Collider", pillar.transform);
        // A centre of 1.5 and a height of 3 make the trigger run from local y 0 up to y 3.
        Box(collider, new Vector3(0, 1.5f, 0), new Vector3(1, 3, 1), true);
        // PillarScript sits on the Collider child, not the pillar root, which is why Game hands
        // the Collider to GameManager.
        var script = collider.AddComponent<PillarScript>();
        script.isStart = isStart;
        script.SpawnPos = Make("SpawnPos", pillar.transform).At(0.5f, 2, 0).transform;
        var canvas = Make("Score Canvas", pillar.transform).At(0, 3, 0).transform;
        // The three rating marks start hidden under the score canvas, which sits at y 3.
        script.Perfect = Make("Perfect", canvas).Hidden();
        script.Great = Make("Great", canvas).Hidden();
        script.Good = Make("Good", canvas).Hidden();
        // Each score label starts at +0. Its object is then hidden and also stored in the matching
        // PerfectScore, GreatScore or GoodScore field.
        script.PerfectScoretext = Label("PerfectScore", canvas, "+0");
        script.GreatScoretext = Label("GreatScore", canvas, "+0");
        script.GoodScoretext = Label("GoodScore", canvas, "+0");
        script.PerfectScore = script.PerfectScoretext.gameObject.Hidden();
        script.GreatScore = script.GreatScoretext.gameObject.Hidden();
        script.GoodScore = script.GoodScoretext.gameObject.Hidden();
        // The start pillar stays a live scene object with no moving, growing or sound parts; the
        // other pillars become prefabs.
        if (isStart) return pillar;

        pillar.AddComponent<MovingPillar>();
        pillar.AddComponent<IncreasingPillar>();
        var sounds = pillar.AddComponent<pillar_Sounds>();
        // pillar_Sounds plays through an AudioSource on the same object, with two named clips.
        sounds.pillarAudioSource = pillar.AddComponent<AudioSource>();
        sounds.buildupSounds = new[] { new AudioClip { name = "Buildup1" }, new AudioClip { name = "Buildup2" } };
        return Host.Prefab(pillar);
    }

    static CinemachineVirtualCamera Vcam(string name, int priority)
    {
        var vcam = Make<CinemachineVirtualCamera>(name);
        vcam.Priority = priority;
        return vcam;
    }

    static CinemachineTargetGroup TargetGroup(string name, Transform player)
    {
        var group = Make<CinemachineTargetGroup>(name);
        // The first target is the player; the second has a weight and radius but no transform.
        group.m_Targets = new[] { new CinemachineTargetGroup.Target { target = player, weight = 1, radius = 1 }, new CinemachineTargetGroup.Target { weight = 1, radius = 1 } };
        return group;
    }

    static void Game()
    {
        Services();
        // Main Camera later gets the Animator that GameManager drives, and it is also
        // ColorManager's camera.
        var camera = Make<Camera>("Main Camera");
        var pillarMaterial = new Material { name = "Pillar" };

        // The Player object holds the controller, the body and a half-unit box; its Car child
        // carries the model.
        var car = Make("Player").At(0, 2.5146f, 0);
        car.AddComponent<PlayerController>();
        var body = car.AddComponent<Rigidbody>();
        // Kinematic and without gravity, the body is moved only by the scripts.
        body.isKinematic = true;
        body.useGravity = false;
        Box(car, Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f));
        Make<Animator>("Model", Make("Car", car.transform).transform);

        var start = Pillar("Start Pillar", pillarMaterial, true);

        var manager = Make("GameManager");
        var gm = manager.AddComponent<GameManager>();
        manager.AddComponent<AudioSource>();
        gm.player = car;
        // GameManager starts on the start pillar's Collider child, where its PillarScript is.
        gm.currentPillar = start.transform.Find("Collider").gameObject;
        // Pillar and EndPillar are two prefabs of the same shape; only EndPillar gets the
        // EndPillar tag.
        gm.Pillar = Pillar("Pillar", pillarMaterial, false);
        gm.EndPillar = Pillar("EndPillar", pillarMaterial, false);
        // Set on the prefab root, the tag is copied to every clone.
        gm.EndPillar.tag = "EndPillar";
        gm.startPillars = 5;
        gm.pillarsFactor = 4;
        gm.roadSpeed = 2;
        gm.roadPitchRatio = 0.5f;
        gm.releaseSound = new AudioClip { name = "Release" };
        gm.cameraAnimator = camera.gameObject.AddComponent<Animator>();

        var road = Make<RoadObjectScript>("Road");
        // CheckRoad sits one unit along the road's x axis.
        road.CheckRoad = Make("CheckRoad", road.transform).At(1, 0, 0).transform;
        road.RoadMaterial = road.gameObject.AddComponent<MeshRenderer>();
        road.RoadMaterial.sharedMaterial = new Material { name = "Road" };
        road.gameObject.AddComponent<AudioSource>();
        // GameManager gets the road prefab's transform, not its object.
        gm.SpawnObject = Host.Prefab(road).transform;

        gm.targetGroup1 = TargetGroup("TargetGroup1", car.transform);
        gm.targetGroup2 = TargetGroup("TargetGroup2", car.transform);
        gm.endTargetGroup = TargetGroup("EndTargetGroup", car.transform);
        // vcam1 outranks vcam2 (11 to 10), so Cinemachine makes it the live camera at start; the
        // end and fail cameras start at 0.
        gm.vcam1 = Vcam("CM vcam1", 11);
        gm.vcam2 = Vcam("CM vcam2", 10);
        gm.endCam = Vcam("CM EndCam", 0);
        gm.failCam = Vcam("CM FailCam", 0);

        var canvas = Make("Canvas").transform;
        // All HUD labels share the HUD object, so hiding HudUI hides them together.
        var hud = Make("HUD", canvas).transform;
        gm.HudUI = hud.gameObject;
        Label("HighScoreLabel", hud, "HIGHSCORE");
        gm.HighScore = Label("HighScore", hud, "0");
        gm.GameScore = Label("Score", hud, "0");
        Label("LevelLabel", hud, "LEVEL");
        gm.HUDLevel = Label("Level", hud, "0");
        gm.HUDScore = Label("PillarsLeft", hud, "0");
        gm.InGameCoins = Label("Coins", hud, "0");
        gm.Barfill = Make<Image>("Bar", hud);
        // The RectTransform type is passed at creation so this cast holds; a plain Make would give
        // a Transform and the cast would throw.
        gm.car2d = (RectTransform)Make("Car2D", gm.Barfill.transform, typeof(RectTransform)).transform;
        gm.OverLayPerfect = Label("OverlayPerfect", hud, "PERFECT").gameObject.Hidden();
        gm.OverLayGreat = Label("OverlayGreat", hud, "GREAT").gameObject.Hidden();
        gm.OverLayGood = Label("OverlayGood", hud, "GOOD").gameObject.Hidden();
        gm.OverLayOk = Label("OverlayOk", hud, "OK").gameObject.Hidden();
        gm.tutorial = Label("Tutorial", hud, "Hold to stretch the road").gameObject.Hidden();
        // Pause, game over and level complete start hidden. Their labels are then inactive, so
        // Print leaves them out until a script or the show command turns them on.
        gm.PauseUi = Make("Pause", canvas).Hidden();
        gm.Gameoverui = Make("GameOver", canvas).Hidden();
        Label("GameOverTitle", gm.Gameoverui.transform, "GAME OVER");
        Label("retry", gm.Gameoverui.transform, "RETRY");
        gm.LevelCompleteui = Make("LevelComplete", canvas).Hidden();
        Label("LevelCompleteTitle", gm.LevelCompleteui.transform, "LEVEL\nCOMPLETE");
        gm.levelCompleteCoins = Label("LevelCompleteCoins", gm.LevelCompleteui.transform, "0");

        gm.LevelCompleteScene = Make("LevelCompleteScene").Hidden();
        // The level complete scene's coin count is a TextMeshPro with its own Animator.
        gm.characterCoinsText = Make<TextMeshPro>("CharacterCoins", gm.LevelCompleteScene.transform);
        gm.characterCoinsText.gameObject.AddComponent<Animator>();
        gm.character = Make<CharacterManager>("Character");
        Make("Holder", gm.character.transform);
        gm.character.characters = new List<GameObject>();
        // Two character prefabs, each with its model's Animator on a Rig child.
        foreach (var name in new[] { "Cashier", "Banker" })
        {
            var character = Make(name);
            Make<Animator>("Rig", character.transform);
            gm.character.characters.Add(Host.Prefab(character));
        }

        var colors = Make<ColorManager>("ColorManager");
        colors.MainCamera = camera;
        colors.BackgroundColors = new[] { new Color(0.55f, 0.8f, 0.95f), new Color(0.95f, 0.75f, 0.55f), new Color(0.7f, 0.6f, 0.9f), new Color(0.6f, 0.9f, 0.7f) };
        colors.pillarColors = new[] { new Color(0.2f, 0.3f, 0.5f), new Color(0.5f, 0.3f, 0.2f), new Color(0.35f, 0.25f, 0.5f), new Color(0.25f, 0.45f, 0.3f) };
        colors.pillarMaterial = pillarMaterial;
        // A second pillar material that no object built here uses.
        colors.pillarMaterial2 = new Material { name = "Pillar2" };

        var tweener = Make<GameTweener>("GameTweener");
        // GameTweener tweens the high score, the level and the bar, and gets the player car.
        tweener.ForTweens = new[] { gm.HighScore.gameObject, gm.HUDLevel.gameObject, gm.Barfill.gameObject };
        tweener.Playerobj = car;
    }

    static Player SeeSawPlayer(string name, float x, float y)
    {
        var go = Make(name).At(x, y, 0);
        go.tag = "Player";
        // Turned 90 degrees about y.
        go.transform.localRotation = Quaternion.Euler(0, 90, 0);
        var body = go.AddComponent<Rigidbody>();
        // With position frozen on x and z and rotation frozen about x and y, a player can only
        // move up and down and turn about z.
        body.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
        // A unit box, not a trigger.
        Box(go, Vector3.zero, Vector3.one);
        var player = go.AddComponent<Player>();
        // Rotation tuning for Player, set as the inspector would.
        player.rotationTorque = 40;
        player.stopRotationTorque = 0;
        player.rotationAngularDrag = 0.05f;
        player.stopAngularDrag = 5;
        player.maxAngularVelicity = 12;
        // The model's Animator is on a child, which is why Game1 looks it up with
        // GetComponentInChildren.
        Make<Animator>("Model", go.transform);
        return player;
    }

    static void Game1()
    {
        // Game1 builds the store but not BetweenLevelsScript; this economy object is handed to
        // gameManager.
        var economy = Make<EconomyManager>("EconomyManager");
        var store = Store();
        var gm = Make<gameManager>("GameManager");
        gm.economyManager = economy;

        gm.ramp = Make<Ramp>("Ramp");
        // Tagged Ramp and kinematic, so scripts rather than forces move it.
        gm.ramp.tag = "Ramp";
        gm.ramp.rotationTime = 0.3f;
        gm.ramp.rb = gm.ramp.gameObject.AddComponent<Rigidbody>();
        gm.ramp.rb.isKinematic = true;
        // Eight units wide and half a unit thick.
        Box(gm.ramp.gameObject, Vector3.zero, new Vector3(8, 0.5f, 1));
        gm.rampAnimator = gm.ramp.gameObject.AddComponent<Animator>();
        // SeeSaw gets the ramp's object, not the Ramp script.
        Make<SeeSaw>("SeeSaw").ramp = gm.ramp.gameObject;

        // Player1 starts high at y 5 above the ramp's left half; Player2 starts low at x 3.
        gm.player1 = SeeSawPlayer("Player1", -3, 5);
        gm.player2 = SeeSawPlayer("Player2", 3, 0.75f);
        gm.player1Animator = gm.player1.GetComponentInChildren<Animator>();
        gm.player2Animator = gm.player2.GetComponentInChildren<Animator>();

        // The detection area sits at x 3, around Player2: a trigger box of 2 by 2.5 by 1.5 centred
        // 1.5 up.
        var area = Make<seeSawCaracterDetection>("SeeSawArea");
        area.gameObject.At(3, 1.5f, 0);
        area.SeeSawArea = Box(area.gameObject, Vector3.zero, new Vector3(2, 2.5f, 1.5f), true);
        area.Anim = area.gameObject.AddComponent<Animator>();
        // FollowCamera and its Camera are separate from Main Camera.
        Make<FollowCamera>("FollowCamera").gameObject.AddComponent<Camera>();

        gm.currentForce = 12;
        gm.increaseForce = 1;
        gm.increaseRotation = 5;
        gm.specialIncrease = 3;
        gm.expectedFlips = 1;
        gm.forgivnessMin = 45;
        gm.forgivnessMax = 315;
        gm.deadJumpForce = 6;
        gm.hightForTimeline = 200;
        gm.audioSource = gm.gameObject.AddComponent<AudioSource>();
        gm.spinCompletedAudio = new AudioClip { name = "Spin" };
        gm.FailedAudio = new AudioClip { name = "Failed" };
        gm.LandedAudio = new AudioClip { name = "Landed" };
        // The spin effect is a prefab, so it appears only where a script instantiates it.
        gm.SpinEffectDefault = Host.Prefab(Make("SpinEffect"));
        gm.pb = Make<PlayableDirector>("Timeline");
        gm.highetFollower = Make("HeightFollower");
        gm.mainCamera = Make<Camera>("Main Camera");
        gm.GameCam = Make("GameCam");
        gm.GameOverCam = Make("GameOverCam").Hidden();

        var canvas = Make("MainCanvas").transform;
        gm.mainCanvas = canvas.gameObject;
        gm.CanvasAnimator = canvas.gameObject.AddComponent<Animator>();
        gm.totalPointsUI = Label("Points", canvas, "0");
        gm.hightUI = Label("Height", canvas, "0");
        gm.pointsUI = Label("TurnPoints", canvas, "0");
        gm.comboUI = Label("Combo", canvas, "X0");
        gm.bar = Make<Image>("HeightBar", canvas);
        gm.barIndicator = (RectTransform)Make("HeightIndicator", gm.bar.transform, typeof(RectTransform)).transform;
        gm.tapiaho = Make<Image>("Meter", canvas);
        // The meter image starts empty.
        gm.tapiaho.fillAmount = 0;
        gm.tapiahiAnimator = gm.tapiaho.gameObject.AddComponent<Animator>();

        // Closing the store calls gameManager.OnStoreClosed, and the store and its hidden CM Store
        // object are handed to gameManager.
        store.OnClose.AddListener(gm.OnStoreClosed);
        gm.store = store.gameObject;
        gm.cmstore = Make("CM Store").Hidden();
    }

    // An example scene: its script, the scroll view with a ScrollPositionController, and the cell prefab.
    static void ScrollExample<TView, TCell, TScene>() where TView : MonoBehaviour where TCell : MonoBehaviour where TScene : MonoBehaviour
    {
        var view = Make<TView>("ScrollView");
        // Set writes the private serialized fields by reflection, as the inspector would.
        // ScrollPositionController sits on the view itself.
        Set(view, "scrollPositionController", view.gameObject.AddComponent<ScrollPositionController>());
        Set(view, "cellContainer", Make("Cells", view.transform).transform);
        // The cell is a root with a RectTransform; it is built live, filled in and then made a
        // prefab.
        var cell = Make("Cell", null, typeof(RectTransform)).AddComponent<TCell>();
        Set(cell, "animator", cell.gameObject.AddComponent<Animator>());
        Set(cell, "message", Label("Message", cell.transform, ""));
        // Only the second example's cell has an image field; calling Set on the first example's
        // cell would find no such field.
        if (cell is Example02ScrollViewCell) Set(cell, "image", cell.gameObject.AddComponent<Image>());
        // The view holds the prefab as cellBase. Each clone gets copies of its animator, message
        // and image, because Clone points references inside the hierarchy at the copies.
        Set(view, "cellBase", Host.Prefab(cell.gameObject));
        // The scene script's object is named after its type, for example Example01Scene, and
        // points at the view.
        Set(Make<TScene>(typeof(TScene).Name), "scrollView", view);
    }

    static void Cooldown()
    {
        var button = Make<CooldownButton>("CooldownButton");
        // A three-second cooldown.
        button.CooldownTimeout = 3;
        var effect = Make<SoftMaskScript>("CooldownEffect");
        effect.gameObject.AddComponent<CooldownEffect_SAUIM>().cooldown = button;
    }

    // A unit cube: four vertices a face, each with its face's normal.
    static Mesh Cube()
    {
        var vertices = new List<Vector3>();
        var normals = new List<Vector3>();
        var triangles = new List<int>();
        foreach (var n in new[] { Vector3.right, Vector3.left, Vector3.up, Vector3.down, Vector3.forward, Vector3.back })
        {
            // u is an axis at right angles to the normal: right for the up and down faces, up for
            // the rest.
            var u = Math.Abs(n.y) > 0 ? Vector3.right : Vector3.up;
            // v is n × u written out, the face's third axis; for n = right and u = up it gives (0,
            // 0, 1).
            var v = new Vector3(n.y * u.z - n.z * u.y, n.z * u.x - n.x * u.z, n.x * u.y - n.y * u.x);
            int first = vertices.Count;
            foreach (var (a, b) in new[] { (-1, -1), (1, -1), (1, 1), (-1, 1) })
            {
                // Corners lie at (n ± u ± v) / 2; for n = right the first is (0.5, -0.5, -0.5).
                vertices.Add((n + u * a + v * b) * 0.5f);
                // Each face gets its own four vertices, so its normals stay flat instead of being
                // shared at the corners.
                normals.Add(n);
            }
            // Two triangles per face, 0-1-2 and 0-2-3, which gives 24 vertices and 36 indices in
            // all.
            triangles.AddRange(new[] { first, first + 1, first + 2, first, first + 2, first + 3 });
        }
        return new Mesh { name = "Cube", vertices = vertices.ToArray(), normals = normals.ToArray(), triangles = triangles.ToArray() };
    }

    static void Outline()
    {
        var demo = Make<Demonstration_MeshProcessing>("Demonstration");
        demo.mat = new Material { name = "Outline" };
        var cubes = new List<GameObject>();
        // A unit cube at x -2 and a cube scaled by 2 at x 2.
        foreach (var (name, scale, x) in new[] { ("Cube", 1f, -2f), ("Big Cube", 2f, 2f) })
        {
            var cube = Make(name).At(x, 0, 0);
            cube.transform.localScale = Vector3.one * scale;
            // Each cube gets its own Mesh from Cube(), not a shared one.
            cube.AddComponent<MeshFilter>().sharedMesh = Cube();
            cube.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "Default" };
            cubes.Add(cube);
        }
        demo.g = cubes.ToArray();
    }
}
