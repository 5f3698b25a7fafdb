// The host's part, standing in for the scene and prefab files: each scene's objects, components and
// references, named as the scripts look them up. Scene files are not written; art is left out.
using UnityEngine;

/// <summary>
/// Builds every scene and prefab in code: Register hands each builder to Player under the name the
/// scripts load, and each builder creates objects, adds components and fills the references the
/// scripts read.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // The Loading prefab is an overlay object carrying the Spinner parts plus a
        // LoadingWidgetInstance.
        Player.RegisterPrefab("Prefab/Loading", () => Spinner(Obj("LoadingOverlay")).AddComponent<LoadingWidgetInstance>().gameObject);
        Player.RegisterPrefab("Prefab/WinMenu", WinMenu);
        // Each loop pass has its own kind variable, so each closure builds goods of its own kind;
        // the four prefabs differ only in name.
        foreach (string kind in new[] { "Box", "Stone", "Bag", "Pipe" }) Player.RegisterPrefab("Prefab/" + kind, () => Goods(kind));
        Player.RegisterPrefab("housead", HouseAd);
        Player.RegisterScene("StartSurface", StartSurface);
        Player.RegisterScene("Setting", Setting);
        Player.RegisterScene("Help", Help);
        Player.RegisterScene("ChooseLevel", ChooseLevel);
        Player.RegisterScene("LoadLevelScene", LoadLevelScene);
        // One scene per level, Level1 up to Level plus GameData.totalLevel, all built by the same
        // Level method.
        for (int n = 1; n <= GameData.totalLevel; n++) Player.RegisterScene("Level" + n, Level);
    }

    /// <summary>
    /// The position is set after parenting, so x, y and z are local to the parent, and world values
    /// for a root object.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject g = new GameObject(name);
        if (parent != null) g.transform.parent = parent.transform;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static T Add<T>(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) where T : Component, new()
    {
        return Obj(name, parent, x, y, z).AddComponent<T>();
    }

    /// <summary>
    /// A sprite's ids follow the order of spriteNames, the first name being id 0; the Renderer on
    /// the same object is what ChooseLevel switches off for the digits.
    /// </summary>
    static tk2dSprite Sprite(string name, GameObject parent, params string[] spriteNames)
    {
        tk2dSprite s = Add<tk2dSprite>(name, parent);
        s.spriteNames = spriteNames;
        s.gameObject.AddComponent<Renderer>();
        return s;
    }

    static GameObject Loading { get { return (GameObject)Resources.Load("Prefab/Loading"); } }

    /// <summary>The menu scenes' camera: tagged MainCamera, with the music, 100 pixels to a unit.</summary>
    static void MenuCamera()
    {
        // z -10 puts the camera in front of the scene; orthographic size is half the view height,
        // so 2.4 gives 4.8 units, 480 pixels at 100 to a unit.
        GameObject g = Obj("MainCamera", null, 0, 0, -10);
        g.tag = "MainCamera";
        g.AddComponent<Camera>().orthographicSize = 2.4f;
        g.AddComponent<AudioSource>();
    }

    /// <summary>
    /// The control goes on the given object itself: the stripe is a child sprite, while the
    /// animator sits on the same object.
    /// </summary>
    static GameObject Spinner(GameObject g)
    {
        LoadingWidgetControl w = g.AddComponent<LoadingWidgetControl>();
        w.LoadingStripe = Sprite("LoadingStripe", g);
        w.animation1 = g.AddComponent<tk2dSpriteAnimator>();
        w.rotatioinSpeed = 5;
        return g;
    }

    static void StartSurface()
    {
        MenuCamera();
        StartSurfaceControl c = Add<StartSurfaceControl>("StartSurface");
        // The buttons are children of the control object: Start Game centred below the middle, and
        // More Game, Setting and Help in a row at y -1.8, 2.5 apart.
        c.b_StartGame = Add<tk2dUIItem>("b_StartGame", c.gameObject, 0, -0.5f);
        c.b_MoreGame = Add<tk2dUIItem>("b_MoreGame", c.gameObject, -2.5f, -1.8f);
        c.b_Setting = Add<tk2dUIItem>("b_Setting", c.gameObject, 0, -1.8f);
        c.b_Help = Add<tk2dUIItem>("b_Help", c.gameObject, 2.5f, -1.8f);
        c.loadingPlayerPrefs = Loading;
        // The Box is a separate root up and to the right, with its picture and, 0.5 above that,
        // its text as children.
        StartSurfaceButtonControl box = Add<StartSurfaceButtonControl>("Box", null, 2.5f, 1);
        box.t_Pic = Sprite("Pic", box.gameObject);
        box.t_txt = Sprite("Txt", box.gameObject);
        box.t_txt.transform.localPosition = new Vector3(0, 0.5f, 0);
        box.animator = box.gameObject.AddComponent<tk2dSpriteAnimator>();
    }

    static void Setting()
    {
        MenuCamera();
        SettingControl c = Add<SettingControl>("Setting");
        // The two sliders sit 0.3 apart, each holding its own dot and strip; positionLimit is
        // given as -1 to 1.
        GameObject sound = Obj("SoundSlider", c.gameObject, 0, 0), bgm = Obj("BgmSlider", c.gameObject, 0, -0.3f);
        c.soundDot = Sprite("soundDot", sound);
        c.soundStrip = Add<tk2dTiledSprite>("soundStrip", sound);
        c.BgmDot = Sprite("BgmDot", bgm);
        c.bgmStrip = Add<tk2dTiledSprite>("bgmStrip", bgm);
        c.positionLimit = new Vector2(-1, 1);
        c.b_Goback = Add<tk2dUIItem>("b_Goback", c.gameObject, -3.5f, 2);
    }

    static void Help()
    {
        MenuCamera();
        HelpControl c = Add<HelpControl>("Help");
        c.pagesParent = Obj("Pages", c.gameObject);
        c.helpPages = new GameObject[3];
        c.dots = new tk2dSprite[3];
        for (int i = 0; i < 3; i++)
        {
            // Pages are spaced by HelpControl's own pageInterval, read after the component is
            // added: Page1 at 0, Page2 at one interval, Page3 at two.
            c.helpPages[i] = Obj("Page" + (i + 1), c.pagesParent, i * c.pageInterval);
            // Each dot lists DarkDot then LightDot, ids 0 and 1; only the first dot is then set to
            // start on LightDot.
            c.dots[i] = Sprite("Dot" + (i + 1), c.gameObject, "DarkDot", "LightDot");
        }
        c.dots[0].spriteId = 1;
        c.titles = new[] { Sprite("Title1", c.gameObject), Sprite("Title2", c.gameObject) };
        c.b_Goback = Add<tk2dUIItem>("b_Goback", c.gameObject, -3.5f, 2);
    }

    static void ChooseLevel()
    {
        MenuCamera();
        ChooseLevelControl c = Add<ChooseLevelControl>("ChooseLevel");
        c.pagesParent = Obj("Pages", c.gameObject);
        c.scaleVector = new Vector3(1.2f, 1.2f, 1);
        c.pages = new GameObject[GameData.totalLevel];
        for (int i = 0; i < c.pages.Length; i++)
        {
            string n = (i + 1).ToString();
            // Page i sits at (i - 1) times pageInterval, so Page1 is one interval left of the
            // origin and Page2 at 0.
            GameObject page = c.pages[i] = Obj("Page" + n, c.pagesParent, (i - 1) * c.pageInterval);
            LevelButtonControl b = page.AddComponent<LevelButtonControl>();
            b.button = Add<tk2dUIItem>("Button_" + n, page);
            b.lockLevel = Sprite("Lock_" + n, page);
            b.one = Sprite("One_" + n, page);
            b.ten = Sprite("Ten_" + n, page);
            // The ones and tens digit renderers start hidden.
            b.one.renderer.enabled = b.ten.renderer.enabled = false;
            // Stars list DarkStar then LightStar, ids 0 and 1.
            b.star1 = Sprite("Star1_" + n, page, "DarkStar", "LightStar");
            b.star2 = Sprite("Star2_" + n, page, "DarkStar", "LightStar");
            b.star3 = Sprite("Star3_" + n, page, "DarkStar", "LightStar");
        }
        c.b_Goback = Add<tk2dUIItem>("b_Goback", c.gameObject, -3.5f, 2);
        c.loadingPlayerPrefs = Loading;
        DisplayWidgetsControl d = Add<DisplayWidgetsControl>("Overlay");
        d.widgets = new[] { Obj("Widget1", d.gameObject), Obj("Widget2", d.gameObject) };
        // Widget2 starts at zero scale while Widget1 keeps full scale.
        d.widgets[1].transform.localScale = Vector3.zero;
        d.buttons = new[] { Add<tk2dUIItem>("OverlayButton", d.gameObject, 0, -1.5f) };
        d.buttonTextMesh = Add<tk2dTextMesh>("OverlayText", d.buttons[0].gameObject);
    }

    static void LoadLevelScene()
    {
        MenuCamera();
        // The spinner here is its own root object, apart from the changeScene object with the
        // progress text.
        changeScene c = Add<changeScene>("changeScene");
        c.text = Add<tk2dTextMesh>("ProgressText", c.gameObject);
        Spinner(Obj("LoadingWidget"));
    }

    static tk2dButton Button(string name, GameObject ui, float x, float y)
    {
        tk2dButton b = Add<tk2dButton>(name, ui, x, y);
        b.gameObject.AddComponent<tk2dSprite>();
        return b;
    }

    static tk2dUIToggleButton Toggle(string name, GameObject ui, float x, float y)
    {
        tk2dUIToggleButton t = Add<tk2dUIToggleButton>(name, ui, x, y);
        // Off and on states are child sprite objects named after the toggle, such as GearOff and
        // GearOn.
        t.offStateGO = Sprite(name + "Off", t.gameObject).gameObject;
        t.onStateGO = Sprite(name + "On", t.gameObject).gameObject;
        return t;
    }

    /// <summary>
    /// A root object scaled to size with a Collider on the same object; callers that need a trigger
    /// set isTrigger afterwards.
    /// </summary>
    static T Solid<T>(string name, float x, float y, float z, Vector3 size) where T : Component, new()
    {
        T c = Add<T>(name, null, x, y, z);
        c.transform.localScale = size;
        c.gameObject.AddComponent<Collider>();
        return c;
    }

    /// <summary>Level1 to Level20: the truck, the controls and menus under tk2dUIManager, and the yard.</summary>
    static void Level()
    {
        // The truck is a root at y 0.6 with a Rigidbody, Collider and physicStop; the wheels,
        // lights, cameras, carrier and supports are its children.
        Car car = Add<Car>("Car", null, 0, 0.6f, 0);
        GameObject g = car.gameObject;
        g.AddComponent<Rigidbody>();
        g.AddComponent<Collider>();
        g.AddComponent<physicStop>();
        car.motoSound = g.AddComponent<AudioSource>();
        WheelCollider[] wheels = new WheelCollider[4];
        string[] names = { "FL", "FR", "BL", "BR" };
        for (int i = 0; i < 4; i++)
        {
            // Even i is left (x -0.8) and i below 2 is front (z 1.2): i = 3 gives x 0.8, z -1.2,
            // the BR wheel; each visible wheel shares its collider's spot and links to it.
            float x = i % 2 == 0 ? -0.8f : 0.8f, z = i < 2 ? 1.2f : -1.2f;
            wheels[i] = Add<WheelCollider>("WheelCollider" + names[i], g, x, 0, z);
            wheels[i].radius = 0.4f;
            wheels[i].suspensionDistance = 0.2f;
            Add<wheelbang>("Wheel" + names[i], g, x, 0, z).CorrespondingCollider = wheels[i];
        }
        // These follow the FL, FR, BL, BR order of names.
        car.wfl = wheels[0]; car.wfr = wheels[1]; car.wbl = wheels[2]; car.wbr = wheels[3];
        car.leftLight = Add<Light>("LeftLight", g, -0.6f, 0.3f, -1.5f);
        car.rightLight = Add<Light>("RightLight", g, 0.6f, 0.3f, -1.5f);
        car.godPoint = Obj("GodPoint", g, 0, 4, -8);
        car.fistCamera = Add<Camera>("FirstCamera", g, 0, 1, 0.5f);
        // The carrier is turned 270 about y and the tailgate sits one unit along the carrier's
        // local x; the tilt ranges are given as 0 to 65 and 0 to 60.
        GameObject carrier = Obj("Carrier", g, 0, 0.5f, -0.5f);
        carrier.transform.localRotation = Quaternion.Euler(0, 270, 0);
        carrier.AddComponent<AudioSource>();
        UnloadControl unload = g.AddComponent<UnloadControl>();
        unload.carriage = carrier;
        unload.door = Obj("Tailgate", carrier, 1, 0, 0);
        unload.carriageRotationLimit = new Vector2(0, 65);
        unload.doorRotationLimit = new Vector2(0, 60);
        unload.support1 = Supports("Support1", g, -0.4f);
        unload.support2 = Supports("Support2", g, 0.4f);

        // The UI root sits 100 units above the yard; its camera, at local z -10, ends at world (0,
        // 100, -10), and its 2.4 half-height spans the controls placed at local y -1.8 to 2.
        GameObject ui = Obj("tk2dUIManager", null, 0, 100, 0);
        GameMain main = Add<GameMain>("GameMain");
        main.uiManager = ui.AddComponent<tk2dUIManager>();
        main.bgmSound = main.gameObject.AddComponent<AudioSource>();
        main.Timetext = Add<tk2dTextMesh>("TimeText", ui, 0, 2);
        // Gas and Brake sit bottom right, Unload, Gear and View up the right side, Pause top left.
        main.gasButton = Button("Gas", ui, 3.5f, -1.8f);
        main.breakeButton = Button("Brake", ui, 2.5f, -1.8f);
        main.unloadButton = Button("Unload", ui, 3.5f, 0);
        main.TierodButton = Toggle("Gear", ui, 3.5f, 1);
        main.changeViewButton = Toggle("View", ui, 3.5f, 2);
        main.stopButton = Toggle("Pause", ui, -3.5f, 2);
        main.time = 60;
        // Every level gets the same time, 60, and the same thresholds 10, 8 and 6.
        main.winGold = 10; main.winGilver = 8; main.winCopper = 6;
        main.loadingPlayerPrefs = Loading;
        Camera uiCamera = Add<Camera>("UICamera", ui, 0, 0, -10);
        uiCamera.orthographicSize = 2.4f;
        main.pan = Add<PanCtrl>("Pan", ui, -3, -1.5f);
        main.pan.UIcamera = uiCamera;
        main.pan.gameObject.AddComponent<tk2dSprite>();
        main.pan.gameObject.AddComponent<Collider>();
        // The follow camera, not the UI camera, is tagged MainCamera, and its CameraFollow is the
        // game's godCamera.
        Camera follow = Add<Camera>("FollowCamera", null, 0, 5, -10);
        follow.tag = "MainCamera";
        follow.gameObject.AddComponent<CameraConfig>();
        main.godCamera = follow.gameObject.AddComponent<CameraFollow>();

        StopMenu stop = main.stopMenu = Add<StopMenu>("StopMenu", ui);
        stop.continueButton = Add<tk2dUIItem>("StopContinue", stop.gameObject, 0, 0.6f);
        stop.retryButton = Add<tk2dUIItem>("StopRetry", stop.gameObject, 0, 0);
        stop.chooseButton = Add<tk2dUIItem>("StopChoose", stop.gameObject, 0, -0.6f);
        stop.backButton = Add<tk2dUIItem>("StopBack", stop.gameObject, 0, -1.2f);
        stop.textSprite = Sprite("StopText", stop.gameObject);
        // StopMenu gets the same Pause toggle that GameMain holds.
        stop.stopButton = main.stopButton;
        GameOverMenu over = Add<GameOverMenu>("GameOverMenu", ui);
        over.retryButton = Add<tk2dUIItem>("OverRetry", over.gameObject, 0, 0);
        over.chooseButton = Add<tk2dUIItem>("OverChoose", over.gameObject, 0, -0.6f);
        over.backButton = Add<tk2dUIItem>("OverBack", over.gameObject, 0, -1.2f);
        over.textSprit = Sprite("OverText", over.gameObject);
        over.gameOverSound = over.gameObject.AddComponent<AudioSource>();

        // The floor is a bare Collider object scaled to 200 by 0.1 by 200.
        Add<Collider>("Floor").transform.localScale = new Vector3(200, 0.1f, 200);
        // The load area, belt and arrow are grouped at z 20: load area at x 0, belt at x 4, arrow
        // 3 above the load area.
        Solid<loadAreaControl>("LoadArea", 0, 0.5f, 20, new Vector3(4, 1, 4)).collider.isTrigger = true;
        TransmissionControl belt = Solid<TransmissionControl>("Belt", 4, 1, 20, Vector3.one);
        belt.gameObject.AddComponent<AudioSource>();
        belt.transmissionCamera = Add<Camera>("BeltCamera", null, 4, 3, 15);
        belt.belt = new Material("Belt");
        belt.speed = 0.01f;
        belt.goodslocalPosition = new Vector3(0, 0.6f, 0);
        belt.velocitySpeed = new Vector3(-2, 0, 0);
        belt.newMaterial = new PhysicMaterial("Goods");
        belt.goodsCount = 10;
        UnloadAreaControl area = Solid<UnloadAreaControl>("UnloadArea", -10, 0.5f, 0, new Vector3(4, 1, 4));
        area.collider.isTrigger = true;
        // One slot per goods the belt sends, 10 here, so goodsCount must be set first.
        area.goodsArray = new GameObject[belt.goodsCount];
        JingtaiBody wall = Solid<JingtaiBody>("Wall", 10, 1, 0, new Vector3(1, 2, 6));
        wall.hitSound = wall.gameObject.AddComponent<AudioSource>();
        DongtaiBody cone = Solid<DongtaiBody>("Cone", 5, 0.5f, 5, new Vector3(0.5f, 1, 0.5f));
        cone.gameObject.AddComponent<Rigidbody>();
        cone.hitSound = cone.gameObject.AddComponent<AudioSource>();
        // The stop stage sits at z -20, opposite the load area, with two trigger cubes 1.5 in
        // front of and behind its centre.
        StopStage stage = Add<StopStage>("StopStage", null, 0, 0.05f, -20);
        stage.cube1 = Add<StopCube>("StopCube1", stage.gameObject, 0, 0, 1.5f);
        stage.cube2 = Add<StopCube>("StopCube2", stage.gameObject, 0, 0, -1.5f);
        foreach (StopCube cube in new[] { stage.cube1, stage.cube2 })
        {
            cube.gameObject.AddComponent<Collider>().isTrigger = true;
            cube.gameObject.AddComponent<Renderer>();
        }
        GameObject arrow = Obj("Arrow", null, 0, 3, 20);
        arrow.AddComponent<Renderer>();
        arrow.AddComponent<FlashControl>();
        arrow.AddComponent<CameraViewTest>();
    }

    /// <summary>
    /// Three parts at one spot, at the given x, 0.3 up and 1 back; the first is rotated and the
    /// other two scaled.
    /// </summary>
    static GameObject[] Supports(string name, GameObject car, float x)
    {
        GameObject[] s = { Obj(name + "_0", car, x, 0.3f, -1), Obj(name + "_1", car, x, 0.3f, -1), Obj(name + "_2", car, x, 0.3f, -1) };
        s[0].transform.localRotation = Quaternion.Euler(0, 90, 93);
        s[1].transform.localScale = new Vector3(1.2f, 1.2f, 1);
        s[2].transform.localScale = new Vector3(1.032888f, 1.032888f, 0.5f);
        return s;
    }

    static GameObject WinMenu()
    {
        // Stars in a row at y 1, x -1 to 1; buttons at y -1, from Back at -1.5 through Choose and
        // Retry to Next at 1.5.
        GameWinMenu m = Add<GameWinMenu>("WinMenu");
        m.s1 = Obj("WinStar1", m.gameObject, -1, 1);
        m.s2 = Obj("WinStar2", m.gameObject, 0, 1);
        m.s3 = Obj("WinStar3", m.gameObject, 1, 1);
        m.nextButton = Add<tk2dUIItem>("WinNext", m.gameObject, 1.5f, -1);
        m.resetButton = Add<tk2dUIItem>("WinRetry", m.gameObject, 0.5f, -1);
        m.chooseButton = Add<tk2dUIItem>("WinChoose", m.gameObject, -0.5f, -1);
        m.backButton = Add<tk2dUIItem>("WinBack", m.gameObject, -1.5f, -1);
        m.starSound = Add<AudioSource>("StarSound", m.gameObject);
        m.winSound = Add<AudioSource>("WinSound", m.gameObject);
        m.loadingPlayerPrefs = Loading;
        return m.gameObject;
    }

    static GameObject Goods(string kind)
    {
        GameObject g = Obj(kind);
        g.tag = "Goods";
        g.AddComponent<GoodsControl>();
        g.AddComponent<Rigidbody>();
        g.AddComponent<Collider>();
        g.AddComponent<AudioSource>();
        return g;
    }

    /// <summary>The banner sits four levels below the root, whose name the script sets.</summary>
    static GameObject HouseAd()
    {
        GameObject root = Obj("HouseAd");
        // Built inside out: the innermost call makes Camera under the root, then Anchor, Panel and
        // Banner each under the one before.
        GameObject banner = Obj("Banner", Obj("Panel", Obj("Anchor", Obj("Camera", root))));
        banner.AddComponent<UITexture>();
        banner.AddComponent<houseadnew>();
        return root;
    }
}
