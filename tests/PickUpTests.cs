/*
 * Drives item drops, pick-ups, the trigger area, the C4 bomb, decals, the muzzle effect and scene
 * loading through the test harness. Each test calls Quiet first, optionally with a lambda that
 * sets tuning fields, then spawns prefabs and steps the engine by frames or seconds. Results are
 * read back through clone names, counted log lines and Unity's destroyed-object null checks.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

/// <summary>Drops, pick-ups, the C4 blast, decals and effects, and scene loading.</summary>
public class PickUpTests : Harness
{
    /// <summary>
    /// Sets the overall drop chance and the shotgun, super shotgun and C4 shares, then drops at a
    /// fixed point. It returns the name of every TriggerArea in the scene, so an empty array means
    /// nothing dropped.
    /// </summary>
    string[] Drops(float drop, float shotGun, float superShotGun, float c4)
    {
        Quiet(p => { p.dropProbility = drop; p.shotGunProbility = shotGun; p.superShotGunProbility = superShotGun; p.c4Probility = c4; });
        scene.gameManager.ItemDropController.DropItem(new Vector3(5, 0.5f, 5));
        return Object.FindObjectsOfType<TriggerArea>().Select(a => a.gameObject.name).ToArray();
    }

    [Fact]
    public void DropRollsPickTheItemByTheCumulativeShares()
    {
        // A drop chance of 1 with one share at 1 and the others at 0 yields exactly that pick-up's
        // clone.
        Assert.Equal(new[] { "ShotGunPickUp(Clone)" }, Drops(1, 1, 0, 0));
        Assert.Equal(new[] { "SuperShotGunPickUp(Clone)" }, Drops(1, 0, 1, 0));
        Assert.Equal(new[] { "C4PickUp(Clone)" }, Drops(1, 0, 0, 1));
    }

    [Fact]
    public void DropRollsThatFailGiveNothing()
    {
        // A zero drop chance gives nothing even with a share set, and a drop chance of 1 with
        // every share at 0 also gives nothing.
        Assert.Empty(Drops(0, 1, 0, 0));
        Assert.Empty(Drops(1, 0, 0, 0));
    }

    GameObject PickUp(GameObject prefab) => Object.Instantiate(prefab, scene.player.transform.position, Quaternion.identity);

    [Fact]
    public void WeaponPickUpsSwitchWeaponsAndGo()
    {
        Quiet();
        var shotGun = PickUp(scene.shotGunPickUp);
        Engine.Step(Frame);
        // Unity's == null is true for destroyed objects, so this checks that the pick-up removed
        // itself within one frame.
        Assert.True(shotGun == null);
        Assert.True(scene.player.WeaponController.gunSocket.GetChild(1).gameObject.activeSelf);
        Assert.Equal(scene.player.transform, Find<EffectController>("PickUpEffect(Clone)").Single().transform.parent);
        PickUp(scene.superShotGunPickUp);
        Engine.Step(Frame);
        Assert.True(scene.player.WeaponController.gunSocket.GetChild(2).gameObject.activeSelf);
        var item = PickUp(scene.pickUpItem);
        Engine.Step(Frame);
        // The plain item logs Pick up once and is destroyed like the weapons.
        Assert.Equal(1, Count("Pick up"));
        Assert.True(item == null);
    }

    [Fact]
    public void TriggerAreaAnswersItsTagOnlyAndOnceWhenSet()
    {
        Quiet(p => { p.littleEnemySpeed = 0; p.playerSeekDistance = 0.1f; });
        var go = new GameObject("Area");
        go.AddComponent<Collider>().isTrigger = true;
        var area = go.AddComponent<TriggerArea>();
        area.triggerTag = "Player";
        var events = "";
        area.triggerEnterEvent.AddListener(() => events += "enter ");
        area.triggerStayEvent.AddListener(() => events += "stay ");
        area.triggerExitEvent.AddListener(() => events += "exit ");
        go.transform.position = new Vector3(0, 0.5f, 8);
        // A stationary enemy sits inside the area at its starting position. Getting no events
        // after two frames shows that objects with other tags are ignored.
        Place<Enemy>(scene.enemy, go.transform.position);
        Run(Frame * 2);
        Assert.Equal("", events);
        go.transform.position = scene.player.transform.position;
        Run(Frame * 2);
        go.transform.position = new Vector3(0, 0.5f, 8);
        Engine.Step(Frame);
        // Two frames on the player give enter and then stay, and one frame after moving away gives
        // exit.
        Assert.Equal("enter stay exit ", events);
        area.triggerOnce = true;
        go.transform.position = scene.player.transform.position;
        Run(Frame * 2);
        Assert.Equal("enter stay exit enter ", events);
        // With triggerOnce set, only enter fires before the TriggerArea component is destroyed,
        // while its GameObject stays active.
        Assert.True(area == null);
        Assert.True(go.activeSelf);
    }

    [Fact]
    public void C4BlastGrowsDamagesEnemiesOnceAndGoes()
    {
        Quiet(p => { p.littleEnemySpeed = 0; p.littleEnemyHealth = 200; p.playerSeekDistance = 0.1f; });
        var enemy = Place<Enemy>(scene.enemy, new Vector3(0, 0.5f, 2.5f));
        PickUp(scene.c4PickUp);
        Engine.Step(Frame);
        Assert.Equal(1, Count("[sound] explosionSource plays C4Explosion"));
        var bomb = Find<Bomb>("Bomb(Clone)").Single();
        // After 0.4 s the 200-health enemy 2.5 units away has taken 50 damage. 0.2 s later the
        // bomb is gone and the health is still 150, so the blast hits the enemy once.
        Run(0.4f);
        Assert.Equal(150, enemy.Health);
        Run(0.2f);
        Assert.True(bomb == null);
        Assert.Equal(150, enemy.Health);
    }

    [Fact]
    public void DecalsFadeInStepsThenGoAndEffectsTurnAtStart()
    {
        Quiet();
        var decal = Object.Instantiate(scene.decal, Vector3.zero, Quaternion.identity);
        var sprite = decal.GetComponent<SpriteRenderer>();
        // Alpha stays 1 at 0.55 s, is 0.75 at 1.05 s and 0.25 at 2.05 s, by which time the decal
        // has also been destroyed.
        Run(0.55f);
        Assert.Equal(1f, sprite.color.a);
        Run(0.5f);
        Assert.Equal(0.75f, sprite.color.a);
        Run(1f);
        Assert.Equal(0.25f, sprite.color.a);
        Assert.True(decal == null);
        scene.player.WeaponController.WeaponFire();
        Engine.Step(Frame);
        // The muzzle effect spawned by firing faces world up after one frame.
        Near(Vector3.up, Find<EffectController>("MuzzleEffect(Clone)").Single().transform.forward);
    }

    [Fact]
    public void LoadManagerLoadsTheScene()
    {
        Quiet();
        var first = scene;
        scene.loadManager.LoadScene(0);
        Engine.Step(Frame);
        // After one frame GameScene.Current is a new scene object and the old scene's player has
        // been destroyed.
        Assert.NotSame(first, GameScene.Current);
        Assert.True(first.player == null);
    }
}
