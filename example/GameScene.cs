/*
 * Builds the game's single scene in code: Build replaces Current with a new GameScene and runs
 * BuildScene, which creates every object, component and inspector value the scene needs. Templates
 * come first, under the inactive "Prefabs" holder: effects, bullets, the decal, enemies, the bomb
 * and pickups. Then the live objects that point at them: ground, player, managers, spawner, UI and
 * SDK. The order matters, because each template must already exist when a later object stores a
 * reference to it. Public fields expose the key objects and components to the host, which reads
 * percentageText after every frame. Private [SerializeField] members are filled by reflection
 * through SetField.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Scene 0 built in code, as the scene file would hold it: objects, components and inspector
/// fields. Prefabs sit under an inactive holder, so only their clones run. Art and sound are blank:
/// clips have a name and a length only.
/// </summary>
public class GameScene
{
    /// <summary>
    /// Replaced on every Build, which Program installs as the engine's scene builder, so a reloaded
    /// scene 0 gets a fresh GameScene and the previous one is dropped.
    /// </summary>
    public static GameScene Current;

    public GameManager gameManager;
    public GameParameter parameter;
    public Player player;
    public EnemySpawner spawner;
    public Text percentageText, percentageTextBackground;
    public Slider slider;
    public TouchJoystick joystick;
    public LoadManager loadManager;
    public MelravanSdkUtils sdk;
    public GameObject playerBullet, enemyBullet, decal, enemy, shootEnemy, splitEnemy, splitEnemyChild;
    public GameObject pickUpItem, shotGunPickUp, superShotGunPickUp, c4PickUp, bomb;

    /// <summary>
    /// Holder of every template; it is set at the start of BuildScene, and Effect, Bullet, Weapon,
    /// Enemy and PickUp all parent under it, so none of them may run before it exists.
    /// </summary>
    Transform prefabs;

    /// <summary>Builds the scene of a build index; the game has scene 0 only.</summary>
    public static void Build(int index)
    {
        // Current is assigned before BuildScene runs, so it already refers to the new, half-built
        // scene while objects are being made.
        Current = new GameScene();
        Current.BuildScene();
    }

    /// <summary>
    /// Parents the object first and then sets localPosition, so position is relative to parent, or
    /// to the world when parent is null; the tag defaults to "Untagged".
    /// </summary>
    static GameObject Make(string name, Transform parent, Vector3 position, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        return go;
    }

    /// <summary>
    /// The trigger flag separates overlap-only volumes (bullets, pickups, bomb, seeker, bullet
    /// recycler) from solid ones (enemies, ground); size is the full box extent.
    /// </summary>
    static Collider Box(GameObject go, Vector3 size, bool trigger)
    {
        var collider = go.AddComponent<Collider>();
        collider.size = size;
        collider.isTrigger = trigger;
        return collider;
    }

    /// <summary>Sets a private [SerializeField], as the engine's serializer does.</summary>
    static void SetField(object target, string field, object value)
    {
        // GetField with these flags finds only fields declared on the runtime type itself, not
        // private fields of a base class; a wrong name gives null, and SetValue then throws
        // NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// Every clip is half a second long and carries only its name.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip(name, 0.5f);

    /// <summary>
    /// Every effect template shares the same rotation of -90 degrees about x.
    /// </summary>
    GameObject Effect(string name)
    {
        var go = Make(name, prefabs, Vector3.zero);
        go.AddComponent<EffectController>().rotation = new Vector3(-90, 0, 0);
        return go;
    }

    /// <summary>
    /// The two bullet templates differ only in name and tag; both get a 0.2 trigger box.
    /// </summary>
    GameObject Bullet(string name, string tag)
    {
        var go = Make(name, prefabs, Vector3.zero, tag);
        Box(go, new Vector3(0.2f, 0.2f, 0.2f), true);
        go.AddComponent<Bullet>();
        return go;
    }

    /// <summary>
    /// playerBullet must be built before this is called, because every weapon stores it as its
    /// bullet; FirePos sits 0.5 ahead of the weapon's origin.
    /// </summary>
    GameObject Weapon<T>(string name, GameObject muzzle) where T : WeaponBase
    {
        var go = Make(name, prefabs, Vector3.zero);
        var weapon = go.AddComponent<T>();
        weapon.firePos = Make("FirePos", go.transform, new Vector3(0, 0, 0.5f)).transform;
        weapon.bulltePrefab = playerBullet;
        weapon.fireEffectPrefab = muzzle;
        weapon.fireAudio = Clip(name);
        return go;
    }

    /// <summary>
    /// Reads the decal field, so it must run after the decal template exists. The NavMeshAgent and
    /// Animator are added before T, so both are already present when the enemy component is added.
    /// </summary>
    T Enemy<T>(string name, GameObject dieEffect, GameObject hitEffect) where T : Enemy
    {
        var go = Make(name, prefabs, Vector3.zero, "Enemy");
        Box(go, Vector3.one, false);
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<Animator>();
        var enemy = go.AddComponent<T>();
        enemy.dieEffectPrefab = dieEffect;
        enemy.hitEffectPrefab = hitEffect;
        enemy.splashDecalPrefabList = new[] { decal };
        enemy.enemyDieAudio = Clip(name + "Die");
        return enemy;
    }

    /// <summary>
    /// The out area lets the caller wire listeners to the trigger; the trigger fires for the
    /// "Player" tag only, and triggerOnce and triggerDestroy are both set on it.
    /// </summary>
    GameObject PickUp(string name, out TriggerArea area)
    {
        var go = Make(name, prefabs, Vector3.zero);
        Box(go, Vector3.one, true);
        area = go.AddComponent<TriggerArea>();
        area.triggerTag = "Player";
        area.triggerOnce = true;
        area.triggerDestroy = true;
        return go;
    }

    void BuildScene()
    {
        // The holder is deactivated before any template is parented under it, so every template is
        // inactive in the hierarchy from the start.
        prefabs = Make("Prefabs", null, Vector3.zero).transform;
        prefabs.gameObject.SetActive(false);
        var muzzle = Effect("MuzzleEffect");
        var hit = Effect("HitEffect");
        var die = Effect("DieEffect");
        playerBullet = Bullet("PlayerBullet", "PlayerBullet");
        enemyBullet = Bullet("EnemyBullet", "EnemyBullet");
        // Must exist before the first Enemy call, which puts it into splashDecalPrefabList.
        decal = Make("SplashDecal", prefabs, Vector3.zero);
        decal.AddComponent<SpriteRenderer>();
        var fade = decal.AddComponent<DecalController>();
        fade.destroyTimVal = 2;
        fade.Fadetimes = 4;

        // Built before LittleEnemy, which lists it as its only drop.
        pickUpItem = Make("PickUpItem", prefabs, Vector3.zero);
        Box(pickUpItem, Vector3.one, true);
        pickUpItem.AddComponent<PickUpItem>();
        var little = Enemy<Enemy>("LittleEnemy", die, hit);
        little.dropItemList = new[] { pickUpItem };
        enemy = little.gameObject;
        var shooter = Enemy<ShootEnemy>("ShootEnemy", die, hit);
        shooter.shootSocket = Make("ShootSocket", shooter.transform, new Vector3(0, 0, 0.6f)).transform;
        shooter.enemyBulletPrefab = enemyBullet;
        shootEnemy = shooter.gameObject;
        // The child template points at itself, so a split child produces further children from the
        // same template; it is built before SplitEnemy, which needs it.
        var child = Enemy<SplitEnemyChild>("SplitEnemyChild", die, hit);
        child.childPrefab = child.gameObject;
        splitEnemyChild = child.gameObject;
        var split = Enemy<SplitEnemy>("SplitEnemy", die, hit);
        split.childPrefab = splitEnemyChild;
        splitEnemy = split.gameObject;

        // Built before the C4 pickup, which stores it as AttackArea.
        bomb = Make("Bomb", prefabs, Vector3.zero);
        Box(bomb, Vector3.one, true);
        var blast = bomb.AddComponent<Bomb>();
        blast.expandSpeed = 10;
        blast.maxScale = 6;
        blast.explosionPrefab = Effect("ExplosionEffect");
        blast.explisionAudio = Clip("Explosion");
        shotGunPickUp = PickUp("ShotGunPickUp", out var area);
        var shotGunTrigger = shotGunPickUp.AddComponent<ShotGun_Trigger>();
        shotGunTrigger.effectPrefab = Effect("PickUpEffect");
        // The argument 1 here, and 2 for the super shotgun, equal the positions ShotGun and
        // SuperShotGun take in WeaponPrefabList below, after Rifle at 0.
        area.triggerEnterEvent.AddPersistentListener<int>(shotGunTrigger.SwitchWeapon, 1);
        area.triggerEnterEvent.AddPersistentListener(shotGunTrigger.ActiveEffect);
        // PickUp overwrites area, so each pickup's listeners must be added before the next PickUp
        // call.
        superShotGunPickUp = PickUp("SuperShotGunPickUp", out area);
        area.triggerEnterEvent.AddPersistentListener<int>(superShotGunPickUp.AddComponent<SuperShotGun_Trigger>().SwitchWeapon, 2);
        c4PickUp = PickUp("C4PickUp", out area);
        var c4 = c4PickUp.AddComponent<C4_Trigger>();
        c4.explosionAudio = Clip("C4Explosion");
        c4.AttackArea = bomb;
        area.triggerEnterEvent.AddPersistentListener(c4.ActiveBomb);

        // A 1-high box centred at y -0.5 puts the ground's top at y 0, where the player and the
        // spawn points stand at 0.5; it spans 40 by 40.
        Box(Make("Ground", null, new Vector3(0, -0.5f, 0), "Ground"), new Vector3(40, 1, 40), false);
        // A trigger box of 40 by 10 by 40 centred at the origin, which covers the whole ground
        // area from y -5 to 5.
        Box(Make("BulletRecycle", null, Vector3.zero), new Vector3(40, 10, 40), true).gameObject.AddComponent<BulletRecycle>();

        var playerObject = Make("Player", null, new Vector3(0, 0.5f, 0), "Player");
        playerObject.AddComponent<CharacterController>();
        playerObject.AddComponent<Animator>();
        player = playerObject.AddComponent<Player>();
        playerObject.AddComponent<PlayerMovement>();
        // The gun socket sits 0.5 ahead of the player's origin.
        playerObject.AddComponent<WeaponController>().gunSocket = Make("GunSocket", playerObject.transform, new Vector3(0, 0, 0.5f)).transform;
        var seekerObject = Make("Seeker", playerObject.transform, Vector3.zero);
        Box(seekerObject, Vector3.one, true);
        // The seeker is a trigger child of the player and goes into Player's private "seeker"
        // field.
        SetField(player, "seeker", seekerObject.AddComponent<Seeker>());

        var managerObject = Make("GameManager", null, Vector3.zero);
        gameManager = managerObject.AddComponent<GameManager>();
        // The parameters share the manager's object and are filled before they are handed to the
        // manager's private gameParameter field.
        parameter = managerObject.AddComponent<GameParameter>();
        SetParameters(parameter);
        SetField(gameManager, "gameParameter", parameter);
        SetField(gameManager, "player", playerObject);
        gameManager.MaxEnemyDieAudio = 2;
        // Both pools are root objects, outside the inactive holder.
        gameManager.objectPool = Make("objectPool", null, Vector3.zero).transform;
        gameManager.enemyPool = Make("enemyPool", null, Vector3.zero).transform;
        var weapons = managerObject.AddComponent<WeaponManager>();
        // The order of adding sets each weapon's position in the list (Rifle 0, ShotGun 1,
        // SuperShotGun 2); all three fire playerBullet and share the muzzle effect.
        weapons.WeaponPrefabList.Add(Weapon<WeaponBase>("Rifle", muzzle));
        weapons.WeaponPrefabList.Add(Weapon<ShotGun>("ShotGun", muzzle));
        weapons.WeaponPrefabList.Add(Weapon<SuperShotGun>("SuperShotGun", muzzle));
        // The three drop slots take the pickup templates built above.
        var drops = managerObject.AddComponent<ItemDropController>();
        drops.shotGun = shotGunPickUp;
        drops.superShotGun = superShotGunPickUp;
        drops.C4 = c4PickUp;
        // The same AudioManager goes both into gameManager.audioManager and into the local
        // variable used to fill its five sources.
        var audio = gameManager.audioManager = managerObject.AddComponent<AudioManager>();
        audio.weaponSource_1 = Make("weaponSource_1", managerObject.transform, Vector3.zero).AddComponent<AudioSource>();
        audio.weaponSource_2 = Make("weaponSource_2", managerObject.transform, Vector3.zero).AddComponent<AudioSource>();
        audio.explosionSource = Make("explosionSource", managerObject.transform, Vector3.zero).AddComponent<AudioSource>();
        audio.SuperWeaponSource = Make("SuperWeaponSource", managerObject.transform, Vector3.zero).AddComponent<AudioSource>();
        audio.EnemySource = Make("EnemySource", managerObject.transform, Vector3.zero).AddComponent<AudioSource>();
        managerObject.AddComponent<TestHelper>();

        var spawnerObject = Make("EnemySpawner", null, Vector3.zero);
        spawner = spawnerObject.AddComponent<EnemySpawner>();
        // The spawner settings are enemyNum 9, oneWaveEnemy 3 and timeBtwSpawn 4.
        spawner.enemyNum = 9;
        spawner.oneWaveEnemy = 3;
        spawner.timeBtwSpawn = 4;
        spawner.enemyParent = gameManager.enemyPool.gameObject;
        // splitEnemyChild is not in this list, so it only appears through SplitEnemy and
        // SplitEnemyChild.
        spawner.enemyList = new[] { enemy, shootEnemy, splitEnemy };
        spawner.spawnEffactPrefab = Effect("SpawnEffect");
        spawner.enemySpawnPosParent = Make("SpawnPoints", spawnerObject.transform, Vector3.zero).transform;
        // Four spawn points sit at the corners (±12, ±12), inside the 40 by 40 ground and at the
        // player's height.
        foreach (var corner in new[] { new Vector3(-12, 0.5f, -12), new Vector3(12, 0.5f, -12), new Vector3(-12, 0.5f, 12), new Vector3(12, 0.5f, 12) })
        {
            Make("SpawnPoint", spawner.enemySpawnPosParent, corner);
        }
        spawner.specialLiveEnemy = Make("PlacedEnemies", spawnerObject.transform, Vector3.zero);
        // Only the holder is inactive, not the LittleEnemy template itself, so this clone under an
        // active parent runs; it starts 5 units ahead of the player.
        Object.Instantiate(enemy, new Vector3(0, 0.5f, 5), Quaternion.identity, spawner.specialLiveEnemy.transform);

        var canvas = Make("Canvas", null, Vector3.zero).transform;
        // The GameManager fields hold the UI GameObjects, while this class keeps their Slider and
        // Text components; Program prints percentageText whenever its text changes.
        gameManager.slider = Make("Slider", canvas, Vector3.zero);
        slider = gameManager.slider.AddComponent<Slider>();
        gameManager.precentageText = Make("PrecentageText", canvas, Vector3.zero);
        percentageText = gameManager.precentageText.AddComponent<Text>();
        gameManager.precentageTextBackground = Make("PrecentageTextBackground", canvas, Vector3.zero);
        percentageTextBackground = gameManager.precentageTextBackground.AddComponent<Text>();
        var pad = Make("TouchJoystick", canvas, Vector3.zero);
        // The RectTransforms are added before TouchJoystick, so the pad and its knob both have one
        // when the joystick is attached; the pad is 200 by 200 at screen point (150, 150), and the
        // knob is 60 by 60.
        pad.AddComponent<RectTransform>().sizeDelta = new Vector2(200, 200);
        pad.transform.position = new Vector3(150, 150, 0);
        var knob = Make("TouchPoint", pad.transform, Vector3.zero);
        knob.AddComponent<RectTransform>().sizeDelta = new Vector2(60, 60);
        joystick = gameManager.touchJoystick = pad.AddComponent<TouchJoystick>();
        joystick.touchPoint = knob.AddComponent<Image>();

        // The load manager and the SDK object are created last, and the SDK is filled from fixed
        // values by SetSdkSettings.
        loadManager = Make("LoadManager", null, Vector3.zero).AddComponent<LoadManager>();
        sdk = Make("MelravanSdk", null, Vector3.zero).AddComponent<MelravanSdkUtils>();
        SetSdkSettings(sdk);
    }

    /// <summary>Values that make a short game that can be won or lost.</summary>
    static void SetParameters(GameParameter p)
    {
        p.playerHealth = 100;
        p.playerMoveSpeed = 5;
        p.playerSeekDistance = 30;
        p.rifleTimeval = 0.3f;
        p.rifleSpeed = 20;
        p.rifleDamage = 10;
        p.ShotGunMaxAmmo = 5;
        p.shotGunTimeval = 0.6f;
        p.shotGunSpeed = 18;
        p.shotGunDamage = 8;
        p.shotGunBulletNum = 5;
        p.shotGunFireAngle = 30;
        p.superShotGunMaxAmmo = 6;
        // The field name superShotGunshotGunBulletNum is used as it stands; it must match
        // GameParameter exactly.
        p.superShotGunshotGunBulletNum = 9;
        p.superShotGunFireAngle = 90;
        p.superShotGunDamage = 12;
        p.superShotGunSpeed = 15;
        p.littleEnemyHealth = 20;
        p.littleEnemySpeed = 1.5f;
        p.shootEnemyHealth = 30;
        p.shootEnemyTimeVal = 3;
        p.shootEnemySpeed = 1;
        p.shootEnemyBulletSpeed = 6;
        p.splitEnemyHealth = 20;
        p.splitEnemySpeed = 1.2f;
        p.splitEnemyMaxSplitTimes = 2;
        p.splitEnemySplitNum = 2;
        p.splitEnemyScaleFactor = 0.5f;
        p.bompDamage = 50;
        // The last three weights add up to 0.7 (0.3 + 0.2 + 0.2), and dropProbility is a separate
        // 0.5.
        p.dropProbility = 0.5f;
        p.shotGunProbility = 0.3f;
        p.superShotGunProbility = 0.2f;
        p.c4Probility = 0.2f;
    }

    static void SetSdkSettings(MelravanSdkUtils sdk)
    {
        // The values are fixed; all three ad kinds and both account options are switched on.
        sdk.AppId_Android = "100001";
        sdk.AppName_Android = "TopDownShooter";
        sdk.AppChannel_Android = "local";
        sdk.CompanyName = "Melravan";
        sdk.PrivacyTime_UpdateDate = "2026-01-01";
        sdk.PrivacyTime_ValidDate = "2027-01-01";
        sdk.RewardGroupId_Android = "reward-1";
        sdk.FullScreenGroupId_Android = "fullscreen-1";
        sdk.SplashAdGroupId_Android = "splash-1";
        sdk.Account_Login = true;
        sdk.Account_RealName = true;
        sdk.Ads_Splash = true;
        sdk.Ads_RewardVideo = true;
        sdk.Ads_FullScreen = true;
    }
}
