/*
 * Inspector-set tuning values for the player, weapons, enemies and drops, read through
 * GameManager.GameParameter. The readers shown here copy them when they initialise, so edits made
 * later in play don't reach objects that have already started.
 */
using UnityEngine;

public class GameParameter : MonoBehaviour
{
    [Header("玩家生命值")]
    public float playerHealth;
    [Header("玩家移动速度")]
    public float playerMoveSpeed;

    /// <summary>
    /// Player.Start passes this to Seeker, which uses it as the uniform local scale of the seeker
    /// collider.
    /// </summary>
    [Header("玩家视野半径")]
    public float playerSeekDistance;
    [Header("冲锋枪冷却")]
    public float rifleTimeval;
    [Header("冲锋枪子弹速度")]
    public float rifleSpeed;
    [Header("冲锋枪子弹伤害")]
    public float rifleDamage;

    /// <summary>
    /// Shots a ShotGun fires before it switches to weapon 0.
    /// </summary>
    [Header("弹药数量")]
    public int ShotGunMaxAmmo;
    [Header("霰弹枪冷却")]
    public float shotGunTimeval;
    [Header("霰弹子弹速度")]
    public float shotGunSpeed;
    [Header("霰弹子弹伤害")]
    public float shotGunDamage;
    [Header("霰弹枪一次发射数量")]
    public int shotGunBulletNum;
    [Header("霰弹枪发射角度")]
    public int shotGunFireAngle;
    [Header("弹药数量")]
    public int superShotGunMaxAmmo;
    [Header("辐射武器一次发射数量")]
    public int superShotGunshotGunBulletNum;
    [Header("辐射武器发射角度")]
    public int superShotGunFireAngle;
    [Header("辐射伤害")]
    public float superShotGunDamage;
    [Header("辐射子弹速度")]
    public float superShotGunSpeed;







    [Header("小敌人生命值")]
    public float littleEnemyHealth;
    [Header("小敌人移动速度")]
    public float littleEnemySpeed;


    [Header("射击敌人生命值")]
    public float shootEnemyHealth;
    /// <summary>
    /// Seconds waited between ShootEnemy's shots.
    /// </summary>
    [Header("射击敌人攻击间隔")]
    public float shootEnemyTimeVal;
    [Header("射击敌人移动速度")]
    public float shootEnemySpeed;
    [Header("射击敌人子弹速度")]
    public float shootEnemyBulletSpeed;


    [Header("分裂怪生命值")]
    public float splitEnemyHealth;
    [Header("分裂怪移动速度")]
    public float splitEnemySpeed;
    [Header("最大分裂次数")]
    public int splitEnemyMaxSplitTimes;
    [Header("每次分裂个数")]
    public int splitEnemySplitNum;
    [Header("每次分裂缩放系数")]
    public float splitEnemyScaleFactor;

    [Header("炸弹伤害")]
    public float bompDamage;


    /// <summary>
    /// ItemDropController first rolls against dropProbility, then picks an item using the next
    /// three as consecutive ranges whose sum should stay at most 1.
    /// </summary>
    public float dropProbility;
    public float shotGunProbility;
    public float superShotGunProbility;
    public float c4Probility;

}
