using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Does the engine's part of a scene load: builds in code the objects that the game's scenes hold,
/// with plain values and blank placeholders for art. Objects are built inactive, filled, then
/// activated together; prefabs stay inactive.
/// </summary>
static class Scenes
{
    /// <summary>
    /// Objects from New that wait for Activate. Prefabs are never put here, so they stay inactive.
    /// </summary>
    static readonly List<GameObject> _built = new List<GameObject>();

    /// <summary>
    /// Runs one frame, and builds the level that it loaded, if any.
    /// </summary>
    public static void Frame()
    {
        if (Engine.RunFrame()) Build(Application.loadedLevelName);
    }

    /// <summary>
    /// The frame run here builds the level, so it exists when Load returns.
    /// </summary>
    public static void Load(string level)
    {
        Application.LoadLevel(level);
        Frame();
    }

    static void Build(string level)
    {
        if (level == "mainMenu")
        {
            New("menu", 0, 0, 0).AddComponent<MainMenu>().GuiStyle = new GUIStyle();
        }
        else if (level == "final")
        {
            BuildFinal();
        }
        // Activation comes after every object is filled, so none is switched on while one it
        // refers to is still blank. Objects made with New outside Build are activated here too.
        Activate();
    }

    static void BuildFinal()
    {
        // The box spans y -1 to 0, so its top face is the ground plane at y 0.
        New("ground", 0, -0.5f, 0).AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
        foreach (var (x, z) in new[] { (0f, 10f), (0f, -10f), (-6f, 7f), (6f, -7f) })
        {
            var rock = New("rock", x, 1, z);
            rock.AddComponent<Obstacle>();
            rock.AddComponent<SphereCollider>().radius = 1;
        }

        // The camera sits 15 up and 10 behind the mouse player at (-14, 1, 0). The look direction
        // (0, -15, 10) is the reverse of that offset, so it aims at the player.
        var camera = New("camera", -14, 16, -10);
        camera.transform.rotation = Quaternion.LookRotation(new Vector3(0, -15, 10), new Vector3(0, 1, 0));
        var miniMap = New("minimap", 0, 60, 0).AddComponent<Camera>();
        var mouse = Player("mouse", Team.PlayerMouse, -14, 0, camera.AddComponent<Camera>());
        var keyboard = Player("keyboard", Team.PlayerKeyboard, 14, 0, null);
        camera.AddComponent<PlayerFollowingCameraScript>().Player = mouse.gameObject;

        var game = World();
        var gameController = game.AddComponent<GameController>();
        gameController.PlayerMouse = mouse;
        gameController.PlayerKeyboard = keyboard;
        var gameGUI = game.AddComponent<GameGUI>();
        gameGUI.MiniMapCamera = miniMap;
        gameGUI.GuiStyle = new GUIStyle();

        for (int i = 0; i < 6; i++)
        {
            // Chickens come in pairs per row. For i = 0..5, x is 7, 8, 7, 8, 7, 8 and z is -2, -2,
            // 0, 0, 2, 2. Group A is mirrored to negative x, which makes six per group.
            float x = i % 2 == 0 ? 7 : 8, z = 2 * (i / 2) - 2;
            foreach (var (team, side, group) in new[] { (Team.ChickenGroupA, -1, "A"), (Team.ChickenGroupB, 1, "B") })
            {
                var chicken = Chicken("chicken " + group + i, team, side * x, z);
                Steering(chicken.gameObject);
                // Weapons cycle by i % 3, so each group holds two Uzis, two machine guns and two
                // rocket launchers.
                if (i % 3 == 0) Armed<Uzi>(chicken.gameObject, 7);
                if (i % 3 == 1) Armed<MachineGun>(chicken.gameObject, 7);
                if (i % 3 == 2) Armed<RocketLauncher>(chicken.gameObject, 7);
            }
        }
        foreach (var (x, z) in new[] { (0f, 6f), (1f, 7f), (0f, -6f) })
        {
            var neutral = Chicken("neutral", Team.ChickenEnvironmentNeutral, x, z);
            Steering(neutral.gameObject);
            neutral.gameObject.AddComponent<NeutralChickenBehavior>();
        }
        foreach (var (x, z) in new[] { (3f, 15f), (-3f, -15f) })
        {
            var aggressive = Chicken("aggressive", Team.ChickenEnvironmentAggresive, x, z);
            aggressive.gameObject.AddComponent<DummyMovement>();
            Armed<Uzi>(aggressive.gameObject, 7);
        }
    }

    /// <summary>
    /// A new inactive object, activated with the others by Activate.
    /// </summary>
    public static GameObject New(string name, float x, float y, float z)
    {
        // The object is inactive from the start, so components the caller adds wait for Activate
        // rather than running on a half-filled object.
        var gameObject = new GameObject(name);
        gameObject.SetActive(false);
        gameObject.transform.position = new Vector3(x, y, z);
        _built.Add(gameObject);
        return gameObject;
    }

    public static void Activate()
    {
        foreach (var gameObject in _built) gameObject.SetActive(true);
        _built.Clear();
    }

    /// <summary>
    /// The scene's game object: Environment, TeamManager and PrefabManager with its prefabs.
    /// </summary>
    public static GameObject World()
    {
        var game = New("game", 0, 0, 0);
        game.AddComponent<Environment>();
        game.AddComponent<TeamManager>();
        var prefabs = game.AddComponent<PrefabManager>();

        var bullet = Prefab("bullet");
        bullet.AddComponent<Bullet>().Speed = 0.3f;
        bullet.GetComponent<Bullet>().Damage = 5;
        bullet.AddComponent<Rigidbody>();
        bullet.AddComponent<SphereCollider>().radius = 0.1f;
        prefabs.BulletPrefab = bullet;

        var rocket = Prefab("rocket");
        rocket.AddComponent<Rocket>().Speed = 0.4f;
        rocket.AddComponent<Rigidbody>();
        rocket.AddComponent<SphereCollider>().radius = 0.2f;
        prefabs.RocketPrefab = rocket;

        var explosion = Prefab("explosion");
        explosion.AddComponent<ParticleSystem>();
        explosion.AddComponent<ParticleSimulator>();
        prefabs.ExplosionPrefab = explosion;

        prefabs.CorpsePrefab = Prefab("corpse");
        return game;
    }

    static GameObject Prefab(string name)
    {
        var prefab = new GameObject(name);
        prefab.SetActive(false);
        return prefab;
    }

    /// <summary>
    /// A character with a body that bullets and rockets hit, standing on the ground.
    /// </summary>
    public static Character Body(string name, Team team, float x, float z, float speed, float maximumSpeed, float maximumHealth)
    {
        // With its centre at y 1 and radius 0.5, the body's bottom is 0.5 above the ground's top
        // at y 0, so body and ground never overlap.
        var gameObject = New(name, x, 1, z);
        var character = gameObject.AddComponent<Character>();
        character.Team = team;
        character.Speed = speed;
        character.MaximumSpeed = maximumSpeed;
        character.MaximumHealth = maximumHealth;
        gameObject.AddComponent<Rigidbody>();
        gameObject.AddComponent<SphereCollider>().radius = 0.5f;
        return character;
    }

    public static Character Player(string name, Team team, float x, float z, Camera camera)
    {
        // Speed 10 is what the tests' distances scale from: 5 a second walking, 15 running.
        var player = Body(name, team, x, z, 10, 20, 100);
        player.InfiniteHealth = true;
        player.gameObject.AddComponent<PlayerController>().PlayerCamera = camera;
        var view = player.gameObject.AddComponent<PlayerView>();
        view.ModelRenderer = player.gameObject.AddComponent<Renderer>();
        view.ModelAnimator = player.gameObject.AddComponent<Animator>();
        view.MouseTexture = new Texture { name = "mouse skin" };
        view.KeyboardTexture = new Texture { name = "keyboard skin" };
        return player;
    }

    /// <summary>
    /// A chicken with its AI controller and its look, to which steering and a weapon are added.
    /// </summary>
    public static Character Chicken(string name, Team team, float x, float z)
    {
        // MaximumSpeed 1 is the base that panic raises: J6 expects 6 while the chicken panics and
        // 1 after.
        var chicken = Body(name, team, x, z, 2, 1, 30);
        chicken.gameObject.AddComponent<AIController>();
        var view = chicken.gameObject.AddComponent<CharacterView>();
        view.ModelRenderer = chicken.gameObject.AddComponent<Renderer>();
        view.BottomRenderer = chicken.gameObject.AddComponent<Renderer>();
        view.TopRenderer = chicken.gameObject.AddComponent<Renderer>();
        view.ModelAnimator = chicken.gameObject.AddComponent<Animator>();
        view.TextureA = new Texture { name = "group A skin" };
        view.TextureB = new Texture { name = "group B skin" };
        view.TextureNeutral = new Texture { name = "neutral skin" };
        view.TextureAggresive = new Texture { name = "aggressive skin" };
        return chicken;
    }

    static void Steering(GameObject chicken)
    {
        var alignment = chicken.AddComponent<AlignmentComponent>();
        alignment.AlignmentRadius = 4;
        alignment.AlignmentWeight = 1;
        var cohesion = chicken.AddComponent<CohesionComponent>();
        cohesion.CohesionRadius = 4;
        cohesion.CohesionWeight = 1;
        var separation = chicken.AddComponent<SeparationComponent>();
        separation.SeparationRadius = 1.5f;
        separation.SeparationWeight = 1.5f;
        var avoidance = chicken.AddComponent<ObstacleAvoidance>();
        avoidance.EffectRadius = 3;
        avoidance.EffectWeight = 2;
        chicken.AddComponent<RandomWalkComponent>().Weight = 1;
        var runAway = chicken.AddComponent<RunAwayFromPlayerComponent>();
        runAway.EffectRadius = 16;
        runAway.EffectWeight = 6;
        chicken.AddComponent<PanicBehaviour>().PanicRadius = 8;
    }

    /// <summary>
    /// Each armed chicken gets one weapon and a FireToEnemy limited to checkRadius.
    /// </summary>
    public static void Armed<T>(GameObject chicken, float checkRadius) where T : Weapon
    {
        chicken.AddComponent<T>();
        chicken.AddComponent<FireToEnemy>().CheckRadius = checkRadius;
    }
}
