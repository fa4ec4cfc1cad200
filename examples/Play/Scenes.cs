/*
 * Builds the two scenes in code: Register gives Engine.RegisterScene one builder per scene name.
 * Each builder creates live objects (asset false) for what stands in the scene, and prefab assets
 * (asset true) that it stores in script fields for later copies. Small helpers such as Sound,
 * Explosion, Popup and Laser each make one prefab and set its fields, and Ship, Enemy, Rocket,
 * Asteroid and Boss combine them into larger prefabs. Every helper call builds fresh objects, so
 * prefab objects are shared between script fields only where one variable is passed twice, as with
 * the enemy laser and the escort array.
 */
using UnityEngine;

// The scenes "FirstScene" and "Game" as the Unity editor would have saved them: GameObjects carrying
// the game's own scripts, prefabs with blank placeholder art, and the values an editor fills in.
public static class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("FirstScene", BuildFirstScene);
        Engine.RegisterScene("Game", BuildGame);
    }

    /// <summary>
    /// A new object's tag defaults to Untagged, and a Collider is added only when radius is above
    /// 0, so the default of 0 leaves the object without one. The parent is set through
    /// transform.parent, which keeps the object's world position at the origin. That is why callers
    /// that place a child set its localPosition afterwards, as Ship and Boss do for their spots.
    /// </summary>
    static GameObject Make(string name, bool asset, string tag = "Untagged", float radius = 0, Transform parent = null)
    {
        GameObject go = new GameObject(name, asset) { tag = tag };
        if (radius > 0) go.AddComponent<Collider>().radius = radius;
        if (parent != null) go.transform.parent = parent;
        return go;
    }

    static Texture2D Texture(string name) => new Texture2D { name = name };

    /// <summary>
    /// Each name gives a new Texture2D that carries only that name; the lambda casts up to Texture
    /// so the array's element type is Texture.
    /// </summary>
    static Texture[] Textures(params string[] names) => System.Array.ConvertAll(names, n => (Texture)Texture(n));

    /// <summary>
    /// One static skin serves the controllers of both scenes. It holds only these four named
    /// styles, and GetStyle gives null for any other name.
    /// </summary>
    static readonly GUISkin skin = new GUISkin("Label", "xirod9", "xirod16", "xirod26") { name = "GuiSkin" };

    static Texture[] Lives() => Textures("lives0", "lives1", "lives2", "lives3");

    /// <summary>
    /// With music set, playOnAwake is false and no TimedObjectDestructor is added, so a copy
    /// neither starts when awakened nor gets a timeout. Other sounds play as soon as a copy is
    /// awakened and carry timeOut 2. Each call makes a separate asset, so a name such as
    /// SmallExplosionSound can appear on more than one prefab.
    /// </summary>
    static GameObject Sound(string name, bool music = false)
    {
        GameObject go = Make(name, true);
        go.AddComponent<AudioSource>().playOnAwake = !music;
        if (!music) go.AddComponent<TimedObjectDestructor>().timeOut = 2;
        return go;
    }

    /// <summary>
    /// Particle size is fixed at 1, and timeOut defaults to 1; the boss's two large explosions pass
    /// 3 and 2.
    /// </summary>
    static GameObject Explosion(string name, float timeOut = 1)
    {
        GameObject go = Make(name, true);
        ParticleEmitter emitter = go.AddComponent<ParticleEmitter>();
        emitter.minSize = emitter.maxSize = 1;
        go.AddComponent<TimedObjectDestructor>().timeOut = timeOut;
        return go;
    }

    // A "+points" or extra life popup that goes after a second.
    static GameObject Popup(string name)
    {
        GameObject go = Make(name, true);
        go.AddComponent<TimedObjectDestructor>().timeOut = 1;
        return go;
    }

    /// <summary>
    /// Collider radius defaults to 0.1. The shots built here use speed 12 for the player, -6 for
    /// enemy and boss lasers and 3 for the rocket, and the pickups reuse LaserMovement with -2.
    /// </summary>
    static GameObject Laser(string name, string tag, float speed, float radius = 0.1f)
    {
        GameObject go = Make(name, true, tag, radius);
        go.AddComponent<LaserMovement>().laserSpeed = speed;
        return go;
    }

    /// <summary>
    /// asset is false in the first scene, where the pickup is a live object placed at (4, 1.5, 5).
    /// It is true in Game, where the result becomes controller.powerUpPrefab. Its sounds and
    /// LifeBonus popup are assets in both cases.
    /// </summary>
    static GameObject PowerUp(bool asset)
    {
        GameObject go = Make("PowerUp", asset, radius: 0.4f);
        go.AddComponent<LaserMovement>().laserSpeed = -2;
        PowerUpCollision c = go.AddComponent<PowerUpCollision>();
        c.pickupSound = Sound("PickupSound");
        c.extraLifeSound = Sound("ExtraLifeSound");
        c.lifeBonus = Popup("LifeBonus");
        return go;
    }

    /// <summary>
    /// Built like PowerUp but with a single pickup sound and no popup; the first scene places it at
    /// x -4.
    /// </summary>
    static GameObject Shield(bool asset)
    {
        GameObject go = Make("Shield", asset, radius: 0.4f);
        go.AddComponent<LaserMovement>().laserSpeed = -2;
        go.AddComponent<ShieldCollision>().pickupSound = Sound("ShieldSound");
        return go;
    }

    // The player's ship with its seven laser spots and jet.
    static GameObject Ship(bool asset)
    {
        GameObject ship = Make("Ship", asset, "Player", 0.5f);
        ship.transform.position = new Vector3(0, 1.5f, 1);
        ship.AddComponent<PlayerMovement>().engineSound = Sound("EngineSound", true);
        FireScript fire = ship.AddComponent<FireScript>();
        fire.laserObj = Laser("Laser", "Laser", 12);
        fire.fireSound = Sound("FireSound");
        PlayerCollision hit = ship.AddComponent<PlayerCollision>();
        hit.smallExplosion = Explosion("SmallExplosion");
        hit.smallExplosionSound = Sound("SmallExplosionSound");
        hit.playerExplosion = Explosion("PlayerExplosion");
        hit.playerExplosionSound = Sound("PlayerExplosionSound");
        // The spot names and the x and z arrays are matched by index, so all three must keep the
        // same length and order. For example, index 3, Left3, sits at local (-0.6, 0, 0.2), and
        // Right3 mirrors it at x 0.6.
        string[] spots = { "Middle", "Left1", "Left2", "Left3", "Right1", "Right2", "Right3" };
        float[] x = { 0, -0.2f, -0.4f, -0.6f, 0.2f, 0.4f, 0.6f }, z = { 0.6f, 0.4f, 0.3f, 0.2f, 0.4f, 0.3f, 0.2f };
        for (int i = 0; i < spots.Length; i++)
            Make("ShipLaserPosition" + spots[i], asset, parent: ship.transform).transform.localPosition = new Vector3(x[i], 0, z[i]);
        // The jet sits at local z -0.6, the same distance from the centre as the Middle spot at z
        // 0.6 but on the other side.
        GameObject jet = Make("FxJetSpot", asset, parent: ship.transform);
        jet.transform.localPosition = new Vector3(0, 0, -0.6f);
        jet.AddComponent<ParticleRenderer>().velocityScale = 1;
        return ship;
    }

    /// <summary>
    /// Always a live object with a Renderer; enabled decides whether it shows at the start.
    /// </summary>
    static GameObject Visible(string name, bool enabled, Transform parent = null)
    {
        GameObject go = Make(name, false, parent: parent);
        go.AddComponent<Renderer>().enabled = enabled;
        return go;
    }

    // The scrolling star layers and the far backgrounds the player can choose from.
    static void Backgrounds()
    {
        // The root sits 10 below the origin and takes its scale from
        // GameController.bkgScaleVectorOrthographic; the layers are parented to it through Make.
        Transform root = Make("Background", false).transform;
        root.position = new Vector3(0, -10, 0);
        root.localScale = GameController.bkgScaleVectorOrthographic;
        Visible("BackgroundStarsClose", true, root).AddComponent<AnimateUV>().scrollSpeed = 0.05f;
        Visible("BackgroundStarsMid", true, root).AddComponent<AnimateUV>().scrollSpeed = 0.02f;
        Visible("BackgroundStarsFar", true, root);
        // The loop starts at 1, so index 0, No Background, gets no layer. With four entries it
        // makes BackgroundStarsFar1 to BackgroundStarsFar3, all hidden, next to the visible
        // BackgroundStarsFar.
        for (int i = 1; i < FarBackgrounds.Length; i++)
            Visible("BackgroundStarsFar" + i, false, root);
        // InvinceShield starts hidden and is not placed under the background root.
        Visible("InvinceShield", false);
    }

    /// <summary>
    /// These four names give both the count of far layers in Backgrounds and the texture names for
    /// the settings grid in BuildGame, so adding an entry adds one hidden layer and one grid cell.
    /// </summary>
    static readonly string[] FarBackgrounds = { "No Background", "Nebula", "Galaxy", "Planet" };

    static void Camera()
    {
        // The MainCamera tag is what Camera.main looks up; radius 1 also gives the camera a
        // Collider. Both orthographicSize and fieldOfView are set, so either projection mode has a
        // value.
        GameObject go = Make("Main Camera", false, "MainCamera", 1);
        go.transform.position = new Vector3(0, 8.5f, 4);
        Camera camera = go.AddComponent<Camera>();
        camera.orthographicSize = 5;
        camera.fieldOfView = 80;
    }

    static void BuildFirstScene()
    {
        // The ship, power-up and shield here are live objects, not prefabs. The two pickups stand
        // at x 4 and -4, both at y 1.5 and z 5.
        FirstSceneController controller = Make("FirstSceneController", false).AddComponent<FirstSceneController>();
        controller.firstSceneMusic = Sound("FirstSceneMusic", true);
        controller.guiLivesTextures = Lives();
        controller.guiSkin = skin;
        Ship(false);
        PowerUp(false).transform.position = new Vector3(4, 1.5f, 5);
        Shield(false).transform.position = new Vector3(-4, 1.5f, 5);
        Backgrounds();
        Camera();
    }

    /// <summary>
    /// health 1 selects Enemy1Collision, and any other value selects Enemy2Collision, which alone
    /// receives health. As built in BuildGame, Enemy1 (50 points) gets the first kind, and Enemy2
    /// (100 points, health 3) and Enemy3 (150 points, health 2) get the second. The popup is named
    /// after the points with a plus sign, for example "+50".
    /// </summary>
    static GameObject Enemy(string name, float fireFreq, GameObject projectile, int points, int health)
    {
        GameObject go = Make(name, true, "Enemy", 0.5f);
        go.AddComponent<Enemy1Movement>();
        Enemy1Fire fire = go.AddComponent<Enemy1Fire>();
        fire.fireFreq = fireFreq;
        fire.projectile = projectile;
        // isRocket depends on the projectile's name matching the one Rocket gives, so renaming
        // either side changes the flag.
        fire.isRocket = projectile.name == "Enemy3Rocket";
        if (health == 1)
        {
            Enemy1Collision hit = go.AddComponent<Enemy1Collision>();
            hit.points = points;
            hit.pointsGui = Popup("+" + points);
            hit.explosion = Explosion("Explosion");
            hit.explosionSound = Sound("ExplosionSound");
        }
        else
        {
            Enemy2Collision hit = go.AddComponent<Enemy2Collision>();
            hit.points = points;
            hit.health = health;
            hit.pointsGui = Popup("+" + points);
            hit.explosion = Explosion("Explosion");
            hit.explosionSound = Sound("ExplosionSound");
        }
        return go;
    }

    static GameObject Rocket()
    {
        // The rocket is a slower, wider laser (speed 3, radius 0.2) tagged EnemyProjectile, with
        // RocketHoming and its own explosion added.
        GameObject rocket = Laser("Enemy3Rocket", "EnemyProjectile", 3, 0.2f);
        rocket.AddComponent<RocketHoming>();
        MissileCollision hit = rocket.AddComponent<MissileCollision>();
        hit.explosion = Explosion("RocketExplosion");
        hit.explosionSound = Sound("RocketExplosionSound");
        return rocket;
    }

    static GameObject Asteroid(string name)
    {
        GameObject go = Make(name, true, "Asteroid", 0.4f);
        go.AddComponent<AsteroidMovement>();
        AsteroidCollision hit = go.AddComponent<AsteroidCollision>();
        hit.spark = Explosion("Spark");
        hit.smallExplosion = Explosion("SmallExplosion");
        hit.bigExplosion = Explosion("BigExplosion");
        hit.smallExplosionSound = Sound("SmallExplosionSound");
        hit.bigExplosionSound = Sound("BigExplosionSound");
        return go;
    }

    static GameObject Boss(GameObject[] escorts)
    {
        // The escorts array is stored as given, so in BuildGame the boss and the controller hold
        // the same array object.
        GameObject boss = Make("Boss", true, "Boss", 1.5f);
        BossMovement movement = boss.AddComponent<BossMovement>();
        movement.enemySpeed = 0.5f;
        movement.enemies = escorts;
        BossCollision hit = boss.AddComponent<BossCollision>();
        hit.explosion = Explosion("Explosion");
        hit.explosionSound = Sound("ExplosionSound");
        hit.beforeBigExplosion = Explosion("BeforeBigExplosion", 3);
        hit.bigExplosion = Explosion("BigExplosion", 2);
        hit.bigExplosionSound = Sound("BigExplosionSound");
        // Ten textures, h00 to h90 in steps of ten, each carrying only its name.
        hit.h00 = Texture("h00"); hit.h10 = Texture("h10"); hit.h20 = Texture("h20"); hit.h30 = Texture("h30");
        hit.h40 = Texture("h40"); hit.h50 = Texture("h50"); hit.h60 = Texture("h60"); hit.h70 = Texture("h70");
        hit.h80 = Texture("h80"); hit.h90 = Texture("h90");
        BossFire fire = boss.AddComponent<BossFire>();
        fire.projectile = Laser("BossLaser", "EnemyProjectile", -6);
        fire.fireSound = Sound("BossFireSound");
        // The boss turns 90 degrees about y: its local z runs along world x.
        string[] spots = { "Left1", "Left2", "Right1", "Right2" };
        // Paired with spots by index: the Left spots sit at -0.6 and -1.2 and the Right spots at
        // 0.6 and 1.2 on local z, all 0.8 out on local x.
        float[] across = { -0.6f, -1.2f, 0.6f, 1.2f };
        for (int i = 0; i < spots.Length; i++)
            Make("BossLaserPosition" + spots[i], true, parent: boss.transform).transform.localPosition = new Vector3(0.8f, 0, across[i]);
        return boss;
    }

    static void BuildGame()
    {
        GameController controller = Make("GameController", false).AddComponent<GameController>();
        // One enemy laser prefab is passed to both Enemy1 and Enemy2, so a change to it affects
        // both.
        GameObject enemyLaser = Laser("EnemyLaser", "EnemyProjectile", -6);
        controller.enemies = new[]
        {
            Enemy("Enemy1", 2, enemyLaser, 50, 1),
            Enemy("Enemy2", 2.5f, enemyLaser, 100, 3),
            Enemy("Enemy3", 4, Rocket(), 150, 2),
        };
        controller.enemyFireSound = Sound("EnemyFireSound");
        controller.enemyRocketSound = Sound("EnemyRocketSound");
        // This ship prefab is separate from the live ship that Ship(false) builds below, and each
        // call makes its own laser, sound and explosion prefabs.
        controller.player = Ship(true);
        controller.playerFireSound = Sound("PlayerFireSound");
        // Must follow the assignment of controller.enemies, which it passes on as the boss's
        // escorts.
        controller.boss = Boss(controller.enemies);
        // Game builds its own FirstSceneMusic asset, distinct from the one made for the first
        // scene.
        controller.firstSceneMusic = Sound("FirstSceneMusic", true);
        controller.gameMusic = Sound("GameMusic", true);
        controller.asteroid = Asteroid("Asteroid");
        controller.asteroidMetal = Asteroid("AsteroidMetal");
        controller.powerUpPrefab = PowerUp(true);
        controller.shieldPrefab = Shield(true);
        // The star gets no collider (radius 0) and reuses AsteroidMovement.
        GameObject star = Make("Star", true, "Star");
        star.AddComponent<AsteroidMovement>();
        controller.star3D = star;
        controller.guiLivesTextures = Lives();
        controller.settingsBkgSelItems = Textures(FarBackgrounds);
        controller.guiSkin = skin;
        Ship(false);
        Backgrounds();
        Camera();
        Make("FramesPerSecond", false).AddComponent<FramesPerSecond>().updateInterval = 0.5f;
    }
}
