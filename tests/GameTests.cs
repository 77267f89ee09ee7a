/*
 * Drives the game's components through the Harness: Load builds scene 0 and runs its first frame,
 * and Quiet does the same with the spawner switched off and GameParameter values set before Awake.
 * Tests then move time with Engine.Step or Run, push Input, and check scene state, clones found by
 * their "(Clone)" names, and exact log lines counted with Count. Run steps in slices of Frame
 * (1/30 s) while the elapsed time is below seconds minus 1e-4, so Run(0.2f) is six steps and
 * Run(1f) thirty.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The game's jobs, run from scene 0 as the example builds it.</summary>
public class GameTests : Harness
{
    [Fact]
    public void SceneStartSetsInstanceAndZeroKills()
    {
        Load();
        Assert.Same(scene.gameManager, GameManager.Instance);
        Assert.Equal(0, scene.slider.value);
        Assert.Equal("0%", scene.percentageText.text);
        Assert.Equal("0%", scene.percentageTextBackground.text);
    }

    [Fact]
    public void KeyboardAndJoystickMoveThePlayerTogether()
    {
        Quiet();
        Input.mousePosition = new Vector3(400, 300, 0);
        Input.SetMouseButton(0, true);
        Engine.Step(Frame);
        Near(new Vector3(400, 300, 0), scene.joystick.transform.position);
        // Dragging the press up by 100 pixels while Horizontal is held should give joystick input
        // y = 400 - 300 = 100; Run(Frame * 2) is two steps.
        Input.mousePosition = new Vector3(400, 400, 0);
        Input.SetAxis("Horizontal", 1);
        Run(Frame * 2);
        Assert.Equal(100, scene.joystick.GetJoyStickInput().y);
        var start = scene.player.transform.position;
        Engine.Step(Frame);
        // The expected heading adds the keyboard's x of 1 to the joystick's 100 taken as z, giving
        // (1, 0, 100) normalized; one step moves playerMoveSpeed * Frame along it.
        var direction = new Vector3(1, 0, 100).normalized;
        Near(start + direction * scene.parameter.playerMoveSpeed * Frame, scene.player.transform.position);
        Near(direction, scene.player.transform.forward);
        Assert.Equal(1, scene.player.Animator.GetFloat("speed"));
    }

    [Fact]
    public void SeekerFacesAndFiresAtTheNearestEnemyUntilNoneAreLeft()
    {
        Quiet(p => { p.littleEnemySpeed = 0; p.littleEnemyHealth = 1000; });
        var near = Place<Enemy>(scene.enemy, new Vector3(5, 0.5f, 0));
        // The near enemy stands 5 units from the origin and the far one 8, so the seeker should
        // pick the near one first.
        var far = Place<Enemy>(scene.enemy, new Vector3(0, 0.5f, -8));
        Run(0.5f);
        Assert.Same(near.gameObject, scene.player.Seeker.NearestEnemy);
        Near(Vector3.right, scene.player.transform.forward);
        Assert.True(scene.player.Animator.GetBool("isFire"));
        Assert.True(near.Health < 1000);
        Assert.Equal(1, Coroutines(scene.player.PlayerMovement));
        near.TakeDamage(1000);
        Run(0.1f);
        Assert.Same(far.gameObject, scene.player.Seeker.NearestEnemy);
        far.TakeDamage(1000);
        // No step runs after the second kill, so the seeker must drop its target and the
        // animator's isFire flag at once.
        Assert.Null(scene.player.Seeker.NearestEnemy);
        Assert.False(scene.player.Animator.GetBool("isFire"));
    }

    [Fact]
    public void RifleFiresAtTheTargetEveryInterval()
    {
        Quiet(p => { p.littleEnemySpeed = 0; p.littleEnemyHealth = 1000; });
        Place<Enemy>(scene.enemy, new Vector3(0, 0.5f, 6));
        Run(0.2f);
        var bullet = Find<Bullet>("PlayerBullet(Clone)").Single();
        Assert.Equal(scene.parameter.rifleSpeed, bullet.speed);
        Assert.Equal(scene.parameter.rifleDamage, bullet.damageVal);
        Near(Vector3.forward, bullet.transform.forward);
        Assert.Single(Find<EffectController>("MuzzleEffect(Clone)"));
        Run(1f);
        Assert.Equal(4, Count("[sound] weaponSource_1 plays Rifle"));
    }

    [Fact]
    public void RifleFiresAtANewTargetAfterItsTargetIsGone()
    {
        Quiet(p => { p.littleEnemySpeed = 0; p.littleEnemyHealth = 1000; });
        // With the seeker off, only FaceToAutoFire chooses the target, so the test controls which
        // enemy is aimed at.
        scene.player.Seeker.gameObject.SetActive(false);
        var gone = Place<Enemy>(scene.enemy, new Vector3(0, 0.5f, 6));
        scene.player.FaceToAutoFire(gone.gameObject);
        Run(0.3f);
        Object.Destroy(gone.gameObject);
        Run(0.5f);
        var next = Place<Enemy>(scene.enemy, new Vector3(6, 0.5f, 0));
        scene.player.FaceToAutoFire(next.gameObject);
        Run(0.5f);
        Assert.True(next.Health < 1000);
    }

    /// <summary>
    /// Weapon slots are the children of gunSocket in index order, the same order SwitchWeapon and
    /// the number keys use.
    /// </summary>
    GameObject Weapon(int index) => scene.player.WeaponController.gunSocket.GetChild(index).gameObject;

    [Fact]
    public void ShotgunSpreadsPelletsAndSwitchesBackWhenEmpty()
    {
        Quiet(p => { p.littleEnemySpeed = 0; p.littleEnemyHealth = 1000; p.ShotGunMaxAmmo = 2; });
        Place<Enemy>(scene.enemy, new Vector3(0, 0.5f, 6));
        scene.gameManager.WeaponManager.SwitchWeapon(1);
        Run(0.35f);
        Assert.Equal(1, Count("[sound] weaponSource_2 plays ShotGun"));
        // Each pellet's yaw is atan2(x, z) of its forward in whole degrees, so a pellet along +z
        // reads 0 and one turned toward +x reads positive.
        var yaws = Find<Bullet>("PlayerBullet(Clone)").Select(b => System.Math.Round(System.Math.Atan2(b.transform.forward.x, b.transform.forward.z) * 180 / System.Math.PI)).OrderBy(a => a);
        // Five pellets fan out 6 degrees apart around the aim at the enemy straight ahead on z.
        Assert.Equal(new double[] { -12, -6, 0, 6, 12 }, yaws);
        Run(0.6f);
        Assert.Equal(2, Count("[sound] weaponSource_2 plays ShotGun"));
        Assert.True(Weapon(0).activeSelf);
        Assert.False(Weapon(1).activeSelf);
    }

    [Fact]
    public void SuperShotgunFiresAlongTheFacingUntilDisabled()
    {
        Quiet(p => { p.littleEnemySpeed = 0; p.littleEnemyHealth = 1000; p.superShotGunMaxAmmo = 100; });
        var enemy = Place<Enemy>(scene.enemy, new Vector3(6, 0.5f, 0));
        scene.gameManager.WeaponManager.SwitchWeapon(2);
        Run(0.35f);
        var pellets = Find<Bullet>("PlayerBullet(Clone)");
        Assert.Equal(9, pellets.Length);
        Assert.All(pellets, b => Assert.Equal(scene.parameter.superShotGunDamage, b.damageVal));
        Assert.Contains(pellets, b => (b.transform.forward - scene.player.transform.forward).magnitude < 0.01f);
        enemy.TakeDamage(1000);
        // With the enemy dead there is no target, yet the super shotgun should keep firing along
        // the facing: three shots within 0.35 + 1.2 = 1.55 s.
        Run(1.2f);
        Assert.Equal(3, Count("[sound] SuperWeaponSource plays SuperShotGun"));
        scene.gameManager.WeaponManager.SwitchWeapon(0);
        Run(1.2f);
        Assert.Equal(3, Count("[sound] SuperWeaponSource plays SuperShotGun"));
    }

    [Fact]
    public void NumberKeysSelectWeaponsAndHandThemToTheController()
    {
        Quiet();
        Input.SetKey(KeyCode.Alpha2, true);
        Engine.Step(Frame);
        Assert.Equal(new[] { false, true, false }, Enumerable.Range(0, 3).Select(i => Weapon(i).activeSelf));
        scene.player.WeaponController.WeaponFire(Vector3.forward);
        Assert.Equal(5, Find<Bullet>("PlayerBullet(Clone)").Length);
        Input.SetKey(KeyCode.Alpha2, false);
        Input.SetKey(KeyCode.Alpha3, true);
        Engine.Step(Frame);
        Assert.Equal(new[] { false, false, true }, Enumerable.Range(0, 3).Select(i => Weapon(i).activeSelf));
    }

    [Fact]
    public void OutOfRangeWeaponIndicesAreIgnored()
    {
        Quiet();
        scene.gameManager.WeaponManager.SwitchWeapon(1);
        scene.gameManager.WeaponManager.SwitchWeapon(3);
        scene.gameManager.WeaponManager.SwitchWeapon(-1);
        Assert.Equal(new[] { false, true, false }, Enumerable.Range(0, 3).Select(i => Weapon(i).activeSelf));
    }

    [Fact]
    public void ManualFireShootsOnceInTheGivenDirectionOrTheFacing()
    {
        Quiet();
        scene.player.WeaponController.WeaponFire(new Vector3(3, 0, 0));
        Near(Vector3.right, Find<Bullet>("PlayerBullet(Clone)").Single().transform.forward);
        scene.player.transform.forward = -Vector3.forward;
        // With no argument the weapon fires along the facing just set to -forward; the test reads
        // bullets[1] as the newer bullet.
        scene.player.WeaponController.WeaponFire();
        var bullets = Find<Bullet>("PlayerBullet(Clone)");
        Assert.Equal(2, bullets.Length);
        Near(-Vector3.forward, bullets[1].transform.forward);
    }

    [Fact]
    public void BulletsFlyForwardAndAreRecycledWhenTheyLeaveTheArena()
    {
        Quiet();
        var bullet = Object.Instantiate(scene.enemyBullet, new Vector3(19, 0.5f, 0), Quaternion.LookRotation(Vector3.right), scene.gameManager.objectPool).GetComponent<Bullet>();
        bullet.speed = 6;
        Engine.Step(0.1f);
        // Speed 6 over one 0.1 s step moves the bullet 0.6 units, from x = 19 to 19.6.
        Near(new Vector3(19.6f, 0.5f, 0), bullet.transform.position);
        Run(0.2f);
        // Six more frames carry it about 1.2 units further, and by then it is expected destroyed,
        // compared with == null as a destroyed Unity object is.
        Assert.True(bullet == null);
    }

    [Fact]
    public void EnemiesWalkAtThePlayerAndTakeBulletDamage()
    {
        Quiet(p => p.playerSeekDistance = 0.1f);
        var enemy = Place<Enemy>(scene.enemy, new Vector3(0, 0.5f, 10));
        Run(1f);
        // After thirty frames the enemy should have walked about 1.5 units from z = 10 toward the
        // player, within 0.05 either side.
        Assert.InRange(enemy.transform.position.z, 8.45f, 8.55f);
        Near(-Vector3.forward, enemy.transform.forward);
        // The bullet is spawned inside the enemy, so after one step it should have applied its 7
        // damage and been destroyed.
        var bullet = Object.Instantiate(scene.playerBullet, enemy.transform.position, Quaternion.identity).GetComponent<Bullet>();
        bullet.damageVal = 7;
        Engine.Step(Frame);
        Assert.Equal(scene.parameter.littleEnemyHealth - 7, enemy.Health);
        Assert.True(bullet == null);
        Assert.Single(Find<EffectController>("HitEffect(Clone)"));
    }

    [Fact]
    public void AnEnemyOffTheNavMeshDies()
    {
        Quiet();
        var enemy = Place<Enemy>(scene.enemy, new Vector3(0, 0.5f, 10));
        enemy.GetComponent<UnityEngine.AI.NavMeshAgent>().isOnNavMesh = false;
        Engine.Step(Frame);
        Assert.True(enemy == null);
    }

    [Fact]
    public void EnemyDeathLeavesEffectDecalAndDropsAndCapsDeathSounds()
    {
        Quiet(p => { p.playerSeekDistance = 0.1f; p.dropProbility = 0; });
        var enemies = Enumerable.Range(0, 3).Select(i => Place<Enemy>(scene.enemy, new Vector3(3 * i, 0.5f, 8))).ToArray();
        Engine.Step(Frame);
        foreach (var e in enemies) e.TakeDamage(100);
        Engine.Step(Frame);
        Assert.Equal(3, Find<EffectController>("DieEffect(Clone)").Length);
        var decals = Find<DecalController>("SplashDecal(Clone)");
        Assert.Equal(3, decals.Length);
        Assert.All(decals, d => Assert.Equal(0.1f, d.transform.position.y, 3));
        Assert.Equal(3, Object.FindObjectsOfType<PickUpItem>().Length);
        // Three deaths in one frame give only two death sounds, so the sound is capped.
        Assert.Equal(2, Count("[sound] EnemySource plays LittleEnemyDie"));
        Run(0.5f);
        var last = Place<Enemy>(scene.enemy, new Vector3(0, 0.5f, 8));
        Engine.Step(Frame);
        last.TakeDamage(100);
        Assert.Equal(3, Count("[sound] EnemySource plays LittleEnemyDie"));
    }

    [Fact]
    public void ShootEnemyHitsThePlayerForTenEachInterval()
    {
        // The shooter stands still 4 units away and fires every second; at speed 10 a shot covers
        // those 4 units in 0.4 s.
        Quiet(p => { p.playerSeekDistance = 0.1f; p.shootEnemySpeed = 0; p.shootEnemyTimeVal = 1; p.shootEnemyBulletSpeed = 10; });
        Place<ShootEnemy>(scene.shootEnemy, new Vector3(0, 0.5f, 4));
        Run(0.9f);
        // Each hit removes 10: 90 after the first shot, 80 once the second lands by 1.5 s.
        Assert.Equal(90, scene.player.Health);
        Run(0.6f);
        Assert.Equal(80, scene.player.Health);
        Assert.Equal(2, Find<Bullet>("EnemyBullet(Clone)").Length);
    }

    [Fact]
    public void SplitEnemiesSplitIntoSmallerChildrenOneGenerationFewerEachTime()
    {
        Quiet(p => p.playerSeekDistance = 0.1f);
        Place<SplitEnemy>(scene.splitEnemy, new Vector3(0, 0.5f, 8));
        Engine.Step(Frame);
        SplitEnemy[] Alive() => Object.FindObjectsOfType<SplitEnemy>();
        Alive().Single().TakeDamage(100);
        Engine.Step(Frame);
        Assert.Equal(new[] { 0.5f, 0.5f }, Alive().Select(e => e.transform.localScale.x));
        Assert.All(Alive(), e => Assert.IsType<SplitEnemyChild>(e));
        Alive()[0].TakeDamage(100);
        Engine.Step(Frame);
        // Killing one half-scale child gives two quarter-scale ones next to the surviving
        // half-scale child: 1 + 2 = 3 alive.
        Assert.Equal(new[] { 0.5f, 0.25f, 0.25f }, Alive().Select(e => e.transform.localScale.x));
        Alive()[2].TakeDamage(100);
        Engine.Step(Frame);
        // Killing a quarter-scale child, taken at index 2, should spawn nothing, leaving 3 - 1 =
        // 2, so splitting stops at that generation.
        Assert.Equal(2, Alive().Length);
    }

    [Fact]
    public void PlayerDeathEndsTheGameAndReloadsTheScene()
    {
        Quiet();
        var first = scene;
        scene.player.TakeDamage(scene.parameter.playerHealth);
        Assert.Equal(1, Count("Game Over"));
        Assert.Null(first.gameManager.Player);
        Engine.Step(Frame);
        // The next frame reloads scene 0, replacing GameScene.Current and destroying the old
        // manager; one more frame lets the new manager take Instance.
        Assert.NotSame(first, GameScene.Current);
        Assert.True(first.gameManager == null);
        Engine.Step(Frame);
        Assert.Same(GameScene.Current.gameManager, GameManager.Instance);
    }

    [Fact]
    public void SpawnerSendsWavesShowsKillsAndWinsWhenAllAreDead()
    {
        Load(s => { s.parameter.rifleDamage = 0; s.spawner.enemyNum = 4; s.spawner.timeBtwSpawn = 2; });
        Assert.Equal(4, scene.spawner.liveEnemy.Count);
        Assert.True(scene.spawner.specialLiveEnemy.transform.GetChild(0).gameObject.activeSelf);
        Run(2.1f);
        // Run(2.1f) is 63 steps, past one timeBtwSpawn of 2 s, which adds a fifth enemy; the next
        // 2.1 s adds none.
        Assert.Equal(5, scene.spawner.liveEnemy.Count);
        Run(2.1f);
        Assert.Equal(5, scene.spawner.liveEnemy.Count);
        scene.spawner.liveEnemy[0].GetComponent<Enemy>().TakeDamage(1000);
        // One kill against enemyNum 4 gives 1 / 4 = 0.25 on the slider and 25% in the text.
        Assert.Equal(0.25f, scene.slider.value);
        Assert.Equal("25%", scene.percentageText.text);
        Assert.Equal(0, Count("Win"));
        foreach (var e in scene.spawner.liveEnemy.ToArray()) e.GetComponent<Enemy>().TakeDamage(1000);
        // Killing all five then counts 5 / 4 = 125%, so the percentage is not held at 100, and Win
        // is logged exactly once.
        Assert.Equal("125%", scene.percentageTextBackground.text);
        Assert.Equal(1, Count("Win"));
    }

    [Fact]
    public void SpawnerWithoutPrefabsWinsWhenThePlacedEnemiesAreDead()
    {
        Load(s => { s.parameter.rifleDamage = 0; s.spawner.enemyList = new GameObject[0]; });
        foreach (var e in scene.spawner.liveEnemy.ToArray()) e.GetComponent<Enemy>().TakeDamage(1000);
        Assert.Equal(1, Count("Win"));
    }

    [Fact]
    public void SpawnerStopsOnEndSpawnAndDestroysAllEnemies()
    {
        Load(s => { s.parameter.rifleDamage = 0; s.spawner.timeBtwSpawn = 1; });
        scene.spawner.BeginSpawn();
        Assert.Equal(4, scene.spawner.liveEnemy.Count);
        scene.spawner.EndSpawn();
        Run(2f);
        Assert.Equal(4, scene.spawner.liveEnemy.Count);
        scene.spawner.DestroyAllEnemy();
        // The check waits a frame, as Unity's Destroy only takes effect at the end of the frame.
        Engine.Step(Frame);
        Assert.Empty(Object.FindObjectsOfType<Enemy>());
    }
}
