/*
 * Builds the game's scenes and prefab resources in code for the console host. Register maps levels
 * 0 and 1 to BuildMain and level 2 to BuildTransit, and hands RegisterResources to
 * EngineHost.Build. RegisterResources makes the shared crash particle and the seven player cars,
 * each with a store show model. BuildMain creates the controllers, links them to each other, then
 * adds traffic templates, road, screens and a debug panel. The static crashParticle is shared
 * state read by MakeCar and BuildTraffic, so RegisterResources has to run before a main scene is
 * built, or the Ai templates get a null particle.
 */
using UnityEngine;

/// <summary>
/// The scenes and resources a Unity project would hold, built in code with blank placeholder art:
/// level 0 and 1 are the main scene, level 2 the transit scene.
/// </summary>
public static class Scene
{
    /// Registers the levels and the resources the code loads (CarIngame/…/carN, CarShow/…/CarShow0N).
    public static void Register()
    {
        // Levels 0 and 1 get the same builder, so loading either one yields an identical main
        // scene.
        EngineHost.RegisterLevel(0, BuildMain);
        EngineHost.RegisterLevel(1, BuildMain);
        EngineHost.RegisterLevel(2, BuildTransit);
        // Resources go through EngineHost.Build rather than a direct call, so the objects
        // RegisterResources makes are created in the engine's build context.
        EngineHost.Build(RegisterResources);
    }

    public static void BuildTransit()
    {
        Node("EmptyScene", null).AddComponent<EmptyScene>();
    }

    // ---- helpers ----
    static GameObject Node(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
    {
        // Every object in this file is made here, so names given to Node are the names Host.Find
        // and the console's click command match against.
        GameObject g = new GameObject(name);
        // The parent is set before localPosition, so x, y and z are always offsets in the parent's
        // space, or world coordinates when parent is null.
        if (parent != null) g.transform.parent = parent.transform;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }
    static GameObject Inactive(GameObject g)
    {
        // Returns the same object so a call can wrap Node inline; children added later stay under
        // the inactive parent and are hidden with it.
        g.SetActive(false);
        return g;
    }
    static Material Mat(string name)
    {
        return new Material(Shader.Find("Diffuse")) { name = name };
    }
    static Texture2D Tex(string name, int w, int h)
    {
        return new Texture2D(w, h) { name = name };
    }
    static Texture[] Texs(string name, int count)
    {
        Texture[] t = new Texture[count];
        // Names run name0 to name(count-1), e.g. Texs("map", 6) gives map0 to map5, all 64 by 64.
        for (int i = 0; i < count; i++) t[i] = Tex(name + i, 64, 64);
        return t;
    }
    /// A drawn model of that size (placeholder mesh and material).
    static Renderer Mesh(GameObject g, float w, float h, float l)
    {
        Renderer r = g.AddComponent<MeshRenderer>();
        // Size is width, height and length on x, y and z; the same order is used by Box below.
        r.size = new Vector3(w, h, l);
        // Each call makes a new material named after the object, so no two renderers share one.
        r.sharedMaterial = Mat(g.name);
        // The renderer is returned so a caller can switch it off, as MakeCar does for the protect
        // shell.
        return r;
    }
    static BoxCollider Box(GameObject g, float w, float h, float l, bool trigger = false)
    {
        BoxCollider c = g.AddComponent<BoxCollider>();
        c.size = new Vector3(w, h, l);
        c.isTrigger = trigger;
        return c;
    }
    static Rigidbody Body(GameObject g)
    {
        Rigidbody r = g.AddComponent<Rigidbody>();
        // Gravity is off so bodies keep their height; movement is left to the components that own
        // them.
        r.useGravity = false;
        return r;
    }
    static UILabel Label(GameObject parent, string name, string text = "")
    {
        UILabel l = Node(name, parent).AddComponent<UILabel>();
        l.text = text;
        return l;
    }
    static UILabel[] Labels(GameObject parent, string name, int count)
    {
        UILabel[] l = new UILabel[count];
        // Children are named name0, name1, …, and the array index matches the suffix.
        for (int i = 0; i < count; i++) l[i] = Label(parent, name + i);
        return l;
    }
    /// An NGUI button; with a caption it gets an "icon" sprite and a label child, as the store's
    /// buttons have.
    static GameObject Button(GameObject parent, string name, string caption = null)
    {
        GameObject b = Node(name, parent);
        b.AddComponent<UIButton>();
        // Without a caption the button is a bare node with UIButton only; with one, e.g.
        // Button(cars, "btPlay_Select_Buy", "NEXT"), it gets an "icon" child and a label child
        // named "btPlay_Select_BuyLabel" showing NEXT.
        if (caption != null)
        {
            Node("icon", b).AddComponent<UISprite>();
            Label(b, name + "Label", caption);
        }
        return b;
    }
    static GameObject Click(GameObject parent, string name, UIEventListener.VoidDelegate onClick)
    {
        GameObject b = Button(parent, name);
        // Host.Click and Host.PrintScreen both work through the UIEventListener's onClick, so
        // buttons built here are clickable and listed by the console; bare Button objects get no
        // listener from this file.
        UIEventListener.Get(b).onClick += onClick;
        return b;
    }
    static PropertyTexturesStore Bars(GameObject parent, string name)
    {
        PropertyTexturesStore p = Node(name, parent).AddComponent<PropertyTexturesStore>();
        p.bars = new GameObject[3];
        // Three bars spaced 30 apart on x: bar0 at 0, bar1 at 30, bar2 at 60.
        for (int i = 0; i < 3; i++) p.bars[i] = Node("bar" + i, p.gameObject, i * 30);
        foreach (GameObject bar in p.bars) bar.AddComponent<UISprite>().spriteName = "03_store_property";
        return p;
    }

    // ---- resources (prefabs) ----
    static GameObject crashParticle;

    static void RegisterResources()
    {
        // Crash particle: ScaleParticles over two particle systems.
        crashParticle = Node("CrashParticle", null);
        // The particle template is kept in the static field before any car or Ai template is
        // built, since those copy the reference into their particle field.
        crashParticle.AddComponent<ScaleParticles>().ScaleSize = 1f;
        for (int i = 0; i < 2; i++)
        {
            GameObject p = Node("particle" + i, crashParticle);
            // The two systems start at sizes 1 and 2 (1 + i).
            p.AddComponent<ParticleSystem>().startSize = 1f + i;
            p.AddComponent<ParticleSystemRenderer>().sharedMaterial = Mat("particle");
        }
        EngineHost.Prefab(crashParticle);

        // Blood per car index: cars 1 to 3 get 1, cars 4 and 5 get 2, cars 6 and 7 get 3.
        int[] blood = { 1, 1, 1, 2, 2, 3, 3 };
        for (int i = 0; i < 7; i++)
        {
            // Paths run CarIngame/Theme0/car1 to car7; i + 1 makes them one-based while blood
            // stays indexed from 0.
            EngineHost.RegisterResource("CarIngame/Theme0/car" + (i + 1), MakeCar(i, blood[i]));
            GameObject show = Node("CarShow0" + (i + 1), null);
            // The show model has the same 2 by 1.4 by 4.4 size as the in-game car, but no body,
            // collider or Car component.
            Mesh(show, 2f, 1.4f, 4.4f);
            EngineHost.RegisterResource("CarShow/Theme0/CarShow0" + (i + 1), show);
        }
    }

    static GameObject MakeCar(int index, int blood)
    {
        GameObject g = Node("car" + (index + 1), null);
        // Layer "Car" and tag "Player" are what other code can use to tell the player's car apart
        // from traffic, which uses layer and tag "AI".
        g.layer = LayerMask.NameToLayer("Car");
        g.tag = "Player";
        Mesh(g, 2f, 1.4f, 4.4f);
        Body(g);
        Box(g, 2f, 1.4f, 4.4f);
        Car car = g.AddComponent<Car>();
        car.blood = blood;
        car.soundCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        car.CameraCarIn = Node("CameraCarIn", g, 0, 1.2f, 0);
        car.CarSteer = Node("CarSteer", g, -0.4f, 0.8f, 0.6f);
        car.brakelight = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // The car is 4.4 long, so z -2.2 is its rear face; the two lights sit at x -0.8 and
            // 0.8.
            car.brakelight[i] = Node("brakelight" + i, g, i == 0 ? -0.8f : 0.8f, 0.6f, -2.2f);
            Mesh(car.brakelight[i], 0.3f, 0.2f, 0.1f);
        }
        car.Wheels = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // Even i goes left (x -0.9) and i < 2 goes to the front (z 1.4): wheel0 front-left,
            // wheel1 front-right, wheel2 rear-left, wheel3 rear-right.
            car.Wheels[i] = Node("wheel" + i, g, i % 2 == 0 ? -0.9f : 0.9f, 0.3f, i < 2 ? 1.4f : -1.4f);
            Mesh(car.Wheels[i], 0.3f, 0.6f, 0.6f);
        }
        car.light = Node("InCarLight", g, 0, 1f, 0).AddComponent<Light>();
        car.particle = crashParticle;
        car.protect = Node("protect", g);
        // The shell (2.6 by 2 by 5) encloses the 2 by 1.4 by 4.4 car and starts with its renderer
        // off, so it is not drawn until something enables it.
        Mesh(car.protect, 2.6f, 2f, 5f).enabled = false;
        CarFire fire = car.protect.AddComponent<CarFire>();
        fire.textures = Texs("protect", 4);
        // CarFire also starts disabled; it and the shell renderer are switched on together
        // elsewhere, not here.
        fire.enabled = false;
        // z -2.4 puts the blow object just behind the car's rear face at -2.2.
        GameObject blow = Node("blow", g, 0, 0.3f, -2.4f);
        Mesh(blow, 0.6f, 0.3f, 1f);
        car.blow = blow.AddComponent<Blow>();
        return g;
    }

    // ---- the main scene ----
    public static void BuildMain()
    {
        X_Global global = Node("X_Global", null).AddComponent<X_Global>();
        // Six matches the six map templates built in BuildRoad and the six map textures in
        // BuildStore; changing one count means changing the others.
        global.MapNum = 6;
        // Chained assignment sets all five flags to true.
        global.IsInTunnel = global.IsShowFog = global.IsShowCoin = global.IsShowRoadex = global.IsShowBarrier = true;

        GameObject camera = Node("Main Camera", null, 0, 3f, -10f);
        camera.AddComponent<Camera>();

        GameObject gc = Node("GameController", null);
        GameController gameCtrl = gc.AddComponent<GameController>();
        // GameProp lives on the same object as GameController.
        gameCtrl.gameProp = gc.AddComponent<GameProp>();

        CarController carCtrl = Node("CarController", null).AddComponent<CarController>();
        carCtrl.gameCtrl = gameCtrl;
        carCtrl.audioEngineObject = Node("audioEngine", carCtrl.gameObject);
        carCtrl.audioEngineObject.AddComponent<AudioSource>();
        // The controllers refer to each other both ways, so each is created before the builder
        // that needs it: GameController first, then the car, traffic and road.
        gameCtrl.carCtrl = carCtrl;

        // Traffic is built before the road because BuildRoad gives the road block a reference to
        // this AiController.
        AiController aiCtrl = BuildTraffic(gameCtrl);
        gameCtrl.roadCtrl = BuildRoad(gameCtrl, carCtrl, aiCtrl);

        SkyboxController sky = Node("Skybox", null).AddComponent<SkyboxController>();
        sky.Day = Mat("SkyDay");
        sky.Night = Mat("SkyNight");
        sky.daycolorStart = Color.white;
        sky.daycolorEnd = new Color(1f, 0.6f, 0.4f);
        sky.nightcolorStart = new Color(0.1f, 0.1f, 0.3f);
        sky.nighcolorEnd = new Color(0.4f, 0.3f, 0.5f);
        sky.pointLight = Node("pointLight", sky.gameObject, 0, 10f, 0);
        sky.pointLight.AddComponent<Light>();
        sky.carController = carCtrl;

        SpeedPointerRotate pointer = Node("SpeedPointer", null).AddComponent<SpeedPointerRotate>();
        pointer.texture = Tex("speedPointer", 105, 24);

        BuildUI(gameCtrl);
        // Needs gameCtrl.roadCtrl already set, which the road step above does.
        BuildDebug(camera, gameCtrl.roadCtrl.gameObject, carCtrl.gameObject, aiCtrl.gameObject);
    }

    static AiController BuildTraffic(GameController gameCtrl)
    {
        AiController aiCtrl = Node("AiController", null).AddComponent<AiController>();
        aiCtrl.gameCtrl = gameCtrl;
        gameCtrl.aiCtrl = aiCtrl;
        aiCtrl.aiCreator = aiCtrl.gameObject.AddComponent<AiCreator>();
        aiCtrl.aiCreator.aiCtrl = aiCtrl;
        aiCtrl.aiStorage = Node("AiStorage", aiCtrl.gameObject).AddComponent<AiStorage>();
        // Small, middle and big cars: 4, 5.5 and 9 long.
        float[] lengths = { 4f, 5.5f, 9f };
        aiCtrl.aiStorage.aiTemplates = new GameObject[lengths.Length];
        for (int i = 0; i < lengths.Length; i++)
        {
            GameObject g = Node("ai" + i, null);
            g.tag = "AI";
            g.layer = LayerMask.NameToLayer("AI");
            // Height grows by 0.6 per kind: 1.6, 2.2 and 2.8; collider and mesh share the same
            // size.
            Mesh(g, 2f, 1.6f + i * 0.6f, lengths[i]);
            Box(g, 2f, 1.6f + i * 0.6f, lengths[i]);
            Body(g);
            Ai ai = g.AddComponent<Ai>();
            ai.type = (Ai.Ai_Type)i;
            ai.particle = crashParticle;
            // Tail lights sit at the rear face, -length / 2: z -2, -2.75 and -4.5 for the three
            // kinds.
            Mesh(Node("tailLight_L", g, -0.8f, 0.6f, -lengths[i] / 2), 0.3f, 0.2f, 0.1f);
            Mesh(Node("tailLight_R", g, 0.8f, 0.6f, -lengths[i] / 2), 0.3f, 0.2f, 0.1f);
            // Only what Prefab returns is stored as the template.
            aiCtrl.aiStorage.aiTemplates[i] = EngineHost.Prefab(g);
        }
        return aiCtrl;
    }

    /// One road part: the surface with a scrolling texture, and the side colliders at the road edges
    /// (three lanes of 4.2).
    static GameObject RoadPart(GameObject road, string name, float length)
    {
        GameObject part = Node(name, road);
        GameObject surface = Node("surface", part);
        // 12.6 is three lanes of 4.2.
        Mesh(surface, 12.6f, 0.1f, length);
        surface.AddComponent<TextureAnimation>().offsetSpeed_Y = 0.5f;
        for (int side = -1; side <= 1; side += 2)
        {
            // Walls are 2 wide centred at ±7.3, so each spans 6.3 to 8.3 from the centre line and
            // its inner face lies on the surface edge at 6.3.
            GameObject wall = Node(side < 0 ? "sideL" : "sideR", part, side * 7.3f, 1f, 0);
            wall.tag = "Side";
            wall.AddComponent<WaysideCollider>();
            Box(wall, 2f, 2f, length);
        }
        return part;
    }

    static Road MakeRoad<T>(GameObject g, string partName, float length) where T : Road
    {
        // The generic parameter lets one helper build either a plain Road or a Tunnel while
        // filling the shared Road fields.
        Road road = g.AddComponent<T>();
        road.PartLength = length;
        road.roadParts = new GameObject[4];
        // Four parts of equal length, named partName0 to partName3.
        for (int i = 0; i < 4; i++) road.roadParts[i] = RoadPart(g, partName + i, length);
        return road;
    }

    static RoadController BuildRoad(GameController gameCtrl, CarController carCtrl, AiController aiCtrl)
    {
        GameObject rc = Node("RoadController", null);
        RoadController roadCtrl = rc.AddComponent<RoadController>();
        roadCtrl.gameCtrl = gameCtrl;

        // The tunnel, with an entry portal for each map and its exit portal.
        GameObject tunnelObj = Node("Tunnel", rc);
        // The cast is needed because MakeRoad returns Road even when T is Tunnel.
        Tunnel tunnel = (Tunnel)MakeRoad<Tunnel>(tunnelObj, "tunnelPart", 60f);
        tunnel.tunnelDoor = Node("TunnelBack", tunnelObj);
        tunnel.tunneFrontlObjects = Node("TunnelFronts", tunnelObj);
        roadCtrl.tunnelObject = tunnelObj;

        roadCtrl.MapTemplateList = new GameObject[6];
        for (int m = 0; m < 6; m++)
        {
            GameObject front = Node("TunnelFront" + m, tunnel.tunneFrontlObjects);
            GameObject map = Node("Map" + m, null);
            // Each map's tunnelDoor points at its own entry portal inside the tunnel, while the
            // map itself is built as a root object and registered as a prefab.
            MakeRoad<Road>(map, "part", 60f).tunnelDoor = front;
            // Index m of MapTemplateList pairs with TunnelFront m.
            roadCtrl.MapTemplateList[m] = EngineHost.Prefab(map);
        }

        // Road sections: accelerate, decelerate and the road block (entry 2). Hidden until shown.
        roadCtrl.roadexList = new RoadEx[3];
        // Accelerate goes in lane 1 and decelerate in lane 0; AccelerateRoad.show moves its
        // section to that lane's x and closes the lane to new traffic.
        roadCtrl.roadexList[0] = RoadSection<AccelerateRoad>(rc, "AccelerateRoad", RoadEx.RoadEx_Type.Accelerate, 1, 40f, carCtrl);
        roadCtrl.roadexList[1] = RoadSection<DecelerateRoad>(rc, "DecelerateRoad", RoadEx.RoadEx_Type.Decelerate, 0, 40f, carCtrl);
        // The road block takes lane 2 and is only 4 long, the depth of its solid collider.
        RoadBlock block = RoadSection<RoadBlock>(rc, "RoadBlock", RoadEx.RoadEx_Type.RoadBlock, 2, 4f, carCtrl);
        block.aiCtrl = aiCtrl;
        block.tag = "RoadBlock";
        // Unlike the coin and magnet, this collider is not a trigger.
        Box(block.gameObject, 4f, 2f, 4f);
        roadCtrl.roadexList[2] = block;

        GoldCreater gold = Node("GoldCreater", rc).AddComponent<GoldCreater>();
        gold.carCtrl = carCtrl;
        GameObject coin = Node("coin", null);
        Mesh(coin, 1.2f, 1.2f, 0.2f);
        // The trigger box is 1.2 deep, much deeper than the 0.2 thick coin mesh.
        Box(coin, 1.2f, 1.2f, 1.2f, true);
        coin.AddComponent<Gold>();
        gold.goldTemplate = EngineHost.Prefab(coin);
        roadCtrl.goldCreater = gold;

        // Magnet and fog start inactive, far ahead at z 200 and z 30.
        GameObject magnet = Inactive(Node("Magnet", rc, 0, 0, 200f));
        Mesh(magnet, 1.5f, 1.5f, 1.5f);
        Box(magnet, 1.5f, 1.5f, 1.5f, true);
        roadCtrl.magnet = magnet.AddComponent<Magnet>();

        GameObject fog = Inactive(Node("Fog", rc, 0, 2f, 30f));
        Mesh(fog, 40f, 10f, 60f);
        roadCtrl.fog = fog.AddComponent<Fog>();

        BarrierCreater barriers = Node("BarrierCreater", rc).AddComponent<BarrierCreater>();
        string[] kinds = { "cone", "barrel" };
        barriers.barrierTemplates = new GameObject[kinds.Length];
        for (int i = 0; i < kinds.Length; i++)
        {
            GameObject b = Node(kinds[i], null);
            // Both barrier kinds share the "Barrier" tag and differ only in name.
            b.tag = "Barrier";
            Mesh(b, 1.2f, 1.2f, 1.2f);
            Box(b, 1.2f, 1.2f, 1.2f);
            b.AddComponent<BarrierItem>();
            barriers.barrierTemplates[i] = EngineHost.Prefab(b);
        }
        roadCtrl.barrierCerater = barriers;
        return roadCtrl;
    }

    static T RoadSection<T>(GameObject parent, string name, RoadEx.RoadEx_Type type, int lane, float length, CarController carCtrl) where T : RoadEx
    {
        // Every road section starts inactive at z 200 until a show call places it.
        GameObject g = Inactive(Node(name, parent, 0, 0, 200f));
        // 4.2 wide, one lane, with length given per section.
        Mesh(g, 4.2f, 0.1f, length);
        T section = g.AddComponent<T>();
        section.roadex_Type = type;
        section.laneType = lane;
        section.length = length;
        section.carCtrl = carCtrl;
        return section;
    }

    // ---- the screens ----
    static void BuildUI(GameController gameCtrl)
    {
        GameObject root = Node("UI Root", null);
        UIController uiCtrl = root.AddComponent<UIController>();
        uiCtrl.gameCtrl = gameCtrl;
        gameCtrl.uiCtrl = uiCtrl;

        // HUD
        UIPlaying hud = Inactive(Node("UIPlaying", root)).AddComponent<UIPlaying>();
        hud.uiCtrl = uiCtrl;
        hud.scoreLabel = Label(hud.gameObject, "scoreLabel");
        hud.coinsLabel = Label(hud.gameObject, "coinsLabel");
        hud.timeLabel = Label(hud.gameObject, "timeLabel");
        hud.hideCount = Label(hud.gameObject, "hideCount");
        hud.driveFogCount = Label(hud.gameObject, "driveFogCount");
        hud.btPause = Button(hud.gameObject, "btPause");
        hud.btHide = Button(hud.gameObject, "btHide");
        hud.btDriveFog = Button(hud.gameObject, "btDriveFog");
        // Hint panels start inactive with their labels as children, so the labels appear only when
        // their panel is activated.
        hud.pausePanel = Inactive(Node("pausePanel", hud.gameObject));
        Label(hud.pausePanel, "pauseText", "PAUSED");
        hud.shiftUpHint = Inactive(Node("shiftUpHint", hud.gameObject));
        Label(hud.shiftUpHint, "shiftUpText", "SHIFT UP");
        hud.accelerateRoadHint = Inactive(Node("accelerateRoadHint", hud.gameObject));
        Label(hud.accelerateRoadHint, "accelerateRoadText", "SPEED UP");
        uiCtrl.uiPlaying = hud;

        UIReadyGo ready = Inactive(Node("UIReadyGo", root)).AddComponent<UIReadyGo>();
        ready.uiCtrl = uiCtrl;
        ready.countLabel = Label(ready.gameObject, "readyGoCount");
        uiCtrl.uiReadyGo = ready;

        UIMainMenu menu = Node("UIMainMenu", root).AddComponent<UIMainMenu>();
        menu.uiCtrl = uiCtrl;
        menu.btPlay = Button(menu.gameObject, "btPlay");
        menu.btStore = Button(menu.gameObject, "btStore");
        menu.btAchievements = Button(menu.gameObject, "btAchievements");
        uiCtrl.uiMainMenu = menu;

        menu.uiStore = BuildStore(root, uiCtrl);

        UIAchievements ach = Inactive(Node("UIAchievements", root)).AddComponent<UIAchievements>();
        ach.uiCtrl = uiCtrl;
        // The store also has a "btBack"; Host.Find returns the first active match, so a click on
        // "btBack" reaches whichever of the two screens is active.
        ach.btBack = Button(ach.gameObject, "btBack");
        ach.scrollview = Node("scrollview", ach.gameObject).AddComponent<UIScrollView>();
        ach.grid = Node("grid", ach.scrollview.gameObject).AddComponent<UIGrid>();
        // The row template is built as a root object, not under the grid.
        GameObject item = Node("achievementItem", null);
        UIAchievementsItem row = item.AddComponent<UIAchievementsItem>();
        row.background_Success = Node("background_Success", item);
        row.background_UnSuccess = Node("background_UnSuccess", item);
        row.background_Success.AddComponent<UISprite>();
        row.background_UnSuccess.AddComponent<UISprite>();
        row.Name = Label(item, "Name");
        row.Describe = Label(item, "Describe");
        row.Bonus = Label(item, "Bonus");
        EngineHost.Prefab(item);
        // The template is kept as the UIAchievementsItem component, not the GameObject.
        ach.itemTemplate = row;
        menu.uiAchievements = ach;

        // First-start tutorial: six panels that fade in and out.
        Tutorial tutorial = Inactive(Node("Tutorial", root)).AddComponent<Tutorial>();
        string[] tips = { "Tilt to steer", "Tap to speed up", "Pass cars to score", "Use items", "Touch left to brake", "Touch right to accelerate" };
        GameObject[] panels = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            UILabel tip = Label(tutorial.gameObject, "tutorial_" + (i + 1), tips[i]);
            // Alpha 0 keeps each tip out of Host.PrintScreen's label listing until it is faded in.
            tip.alpha = 0;
            TweenAlpha tween = tip.gameObject.AddComponent<TweenAlpha>();
            tween.duration = 0.5f;
            // Each tween starts disabled with a 0.5 second duration.
            tween.enabled = false;
            panels[i] = tip.gameObject;
        }
        tutorial.tutorial_1_steer = panels[0];
        tutorial.tutorial_2_tap = panels[1];
        tutorial.tutorial_3_score = panels[2];
        tutorial.tutorial_4_item = panels[3];
        tutorial.tutorial_5_brake = panels[4];
        tutorial.tutorial_6_acc = panels[5];
        // GameController gets the tutorial's GameObject, not the Tutorial component.
        gameCtrl.tutorial = tutorial.gameObject;
    }

    static UIStore BuildStore(GameObject root, UIController uiCtrl)
    {
        UIStore s = Inactive(Node("UIStore", root)).AddComponent<UIStore>();
        GameObject g = s.gameObject;
        s.uiCtrl = uiCtrl;
        s.btBack = Button(g, "btBack");
        s.btMoreCoins = Button(g, "btMoreCoins");
        s.coinsNum = Label(g, "coinsNum");

        // Cars: the turning car show, arrows, stats and the PLAY/SELECT/BUY button.
        GameObject cars = s.windowCarsObject = Node("windowCars", g);
        GameObject turntable = Node("turntable", cars, 0, -1f, 0);
        turntable.AddComponent<CarStoreRotate>();
        GameObject carParent = Node("CarParent", turntable);
        X_AutoRotate autoRotate = carParent.AddComponent<X_AutoRotate>();
        // The gesture recognizer sits on the same object as the auto-rotate that uses it.
        autoRotate.gest = carParent.AddComponent<GestureRecognition>();
        s.CarParent = carParent.transform;
        s.btLastCar = Button(cars, "btLastCar");
        s.btNextCar = Button(cars, "btNextCar");
        s.btPlay_Select_Buy = Button(cars, "btPlay_Select_Buy", "NEXT");
        s.btItems = Button(cars, "btItems");
        s.carName = Label(cars, "carName");
        s.carPriceObject = Node("carPrice", cars);
        s.carPriceText = Label(s.carPriceObject, "carPriceText");
        s.carSelectFlag = Node("carSelectFlag", cars).AddComponent<UISprite>();
        s.propertyAcceleration = Bars(cars, "propertyAcceleration");
        s.propertyDeceleration = Bars(cars, "propertyDeceleration");
        s.propertyLife = Bars(cars, "propertyLife");

        // Items, in the select-mode and play-mode versions: 0 fog, 1 hide, 2 life.
        string[] items = { "btBuyFog", "btBuyHide", "btBuyLife" };
        GameObject sel = s.windowItemsObject_Select = Inactive(Node("windowItems_Select", g));
        GameObject play = s.windowItemsObject_Play = Inactive(Node("windowItems_Play", g));
        s.btItemsBuyList_Select = new GameObject[3];
        s.btItemsBuyList_Play = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Both windows have buttons with the same names, so only the active window's copy can
            // be found by name.
            s.btItemsBuyList_Select[i] = Button(sel, items[i]);
            s.btItemsBuyList_Play[i] = Button(play, items[i]);
        }
        // Each window gets itemsCount0 to itemsCount2 and itemsDescribe0 to itemsDescribe2, one
        // per item index.
        s.itemsCount_Select = Labels(sel, "itemsCount", 3);
        s.itemsCount_Play = Labels(play, "itemsCount", 3);
        s.itemsDescribe_Select = Labels(sel, "itemsDescribe", 3);
        s.itemsDescribe_Play = Labels(play, "itemsDescribe", 3);
        s.btCars_Select = Button(sel, "btCars");
        s.btCars_Play = Button(play, "btCars");
        s.btItemsPlay = Button(play, "btItemsPlay");

        // Map choice.
        GameObject maps = s.windowMapselect = Inactive(Node("windowMapselect", g));
        s.Map = Node("Map", maps).AddComponent<UITexture>();
        // Six map textures, map0 to map5, one per map template.
        s.MapList = Texs("map", 6);
        s.MapIndex = Label(maps, "MapIndex");
        s.MapLockParent = Node("MapLock", maps);
        s.MapPrice = Label(s.MapLockParent, "MapPrice");
        s.btMapLeft = Button(maps, "btMapLeft");
        s.btMapRight = Button(maps, "btMapRight");
        s.btMapPlay = Button(maps, "btMapPlay", "PLAY");

        GameObject more = s.windowMoreCoinsObject = Inactive(Node("windowMoreCoins", g));
        s.uiMoreCoins = more.AddComponent<UIMoreCoins>();
        Label(more, "moreCoinsText", "Get more coins");
        s.btExitMoreCoins = Button(more, "btExitMoreCoins");

        GameObject hint = s.dialogHintBuy = Inactive(Node("dialogHintBuy", g));
        Label(hint, "hintBuyText", "Not enough coins. Get more?");
        s.btYes = Button(hint, "btYes");
        s.btNo = Button(hint, "btNo");
        return s;
    }

    // ---- debug panel and tools ----
    static void BuildDebug(GameObject camera, GameObject road, GameObject car, GameObject ai)
    {
        GameObject panel = Node("Colse", null);
        Colse colse = panel.AddComponent<Colse>();
        colse.camera = camera;
        colse.road = road;
        colse.car = car;
        colse.ai = ai;
        // Each button calls its Click_ handler, as the NGUI buttons' messages do.
        Click(panel, "Click_camera", b => colse.Click_camera());
        Click(panel, "Click_road", b => colse.Click_road());
        Click(panel, "Click_car", b => colse.Click_car());
        Click(panel, "Click_ai", b => colse.Click_ai());

        // Editor-style tools: each click places a fresh copy, whose Start does the work.
        GameObject atlas = Node("Tool_PackAtlaTextures", null);
        atlas.AddComponent<GUITexture>();
        Tool_PackAtlaTextures pack = atlas.AddComponent<Tool_PackAtlaTextures>();
        pack.textures = new Texture2D[4];
        for (int i = 0; i < 4; i++)
        {
            // Widths 32, 48, 64 and 80, all 32 high.
            pack.textures[i] = Tex("icon" + i, 32 + 16 * i, 32);
            Color[] pixels = pack.textures[i].GetPixels();
            // Each icon gets one flat colour: i = 0 gives (0, 1, 0.5), i = 3 gives (1, 0, 0.5).
            for (int p = 0; p < pixels.Length; p++) pixels[p] = new Color(i / 3f, 1 - i / 3f, 0.5f);
            pack.textures[i].SetPixels(pixels);
        }
        pack.textureAtla = Tex("atlas", 256, 256);
        EngineHost.Prefab(atlas);
        // Each click makes a new copy of the tool object, so clicking twice runs its work twice.
        Click(panel, "btAtlasTool", b => Object.Instantiate(atlas));

        GameObject measure = Node("Tool_MeasureModelSizeMeasure", null);
        Mesh(measure, 2f, 1.4f, 4.4f);
        // The measured object carries a 2 by 1.4 by 4.4 mesh, the player car's size.
        measure.AddComponent<Tool_MeasureModelSizeMeasure>();
        EngineHost.Prefab(measure);
        Click(panel, "btMeasureTool", b => Object.Instantiate(measure));
    }
}
