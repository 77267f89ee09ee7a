/*
 * Base weapon: Start loads the rifle's damage, bullet speed and interval, which subclasses replace
 * in WeaponInit. FireOnce spawns one bullet toward a direction. AutoContinueFire runs a coroutine
 * that fires at a target every interval, until the target is gone or StopAutoCoutinueFire clears
 * isFiring.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 武器基类
/// </summary>
public class WeaponBase : MonoBehaviour
{
    public Transform firePos;//枪口的位置
    public GameObject bulltePrefab;//子弹
    protected bool isFiring;//是否正在连续攻击

    private Transform playerTransform;
    protected GameObject fireTarget;//自动连续开火，敌人目标
    private Vector3 FirePosOffset;
    public GameObject fireEffectPrefab;//开枪时枪口特效
    public AudioClip fireAudio;//开火音效
    #region 武器属性
    /* 武器级别状态 */
    protected float WeaponDamage;
    protected float speed;//开火子弹的速度
    protected float timval;//射击间隔
    #endregion
    void Start()
    {
        playerTransform = GameManager.Instance.Player.transform;
        WeaponInit();
    }

    private void OnDisable()
    {
        // Hiding a weapon stops its coroutines without running the loop's exit. Clearing isFiring
        // here lets AutoContinueFire start a new loop once the weapon is shown again.
        isFiring = false;
    }
    /// <summary>
    /// 武器初始化开火属性，方便后续怪物增强
    /// </summary>
    public virtual void WeaponInit()
    {
        speed = GameManager.Instance.GameParameter.rifleSpeed;
        WeaponDamage = GameManager.Instance.GameParameter.rifleDamage;
        timval = GameManager.Instance.GameParameter.rifleTimeval;
    }

    /// <summary>
    /// 向指定方向开枪
    /// </summary>
    /// <param name="direction"></param>
    public virtual void FireOnce(Vector3 direction)
    {
        //跟踪弹道
        var bullet = Instantiate(bulltePrefab, transform.position, Quaternion.identity, GameManager.Instance.objectPool);
        bullet.GetComponent<Bullet>().damageVal = WeaponDamage;
        bullet.GetComponent<Bullet>().speed = speed;
        bullet.transform.forward = direction.normalized;
        if (fireAudio != null)
        {
            GameManager.Instance.audioManager.weaponSource_1.PlayOneShot(fireAudio);
        }
        //射击尘土特效
        Instantiate(fireEffectPrefab, firePos.position, transform.rotation, transform);//子弹特效
    }

    /// <summary>
    /// 自动开火
    /// </summary>
    public virtual void AutoContinueFire(GameObject target)
    {
        fireTarget = target;
        if (!isFiring)
        {
            // The string form of StopCoroutine only stops coroutines started by name, which is why
            // both calls use the method name.
            StopCoroutine("AutoContinueFireCoroutine");//防止出现多个自动开火序列
            isFiring = true;
            StartCoroutine("AutoContinueFireCoroutine");
        }
    }
    /// <summary>
    /// 停止攻击
    /// </summary>
    public virtual void StopAutoCoutinueFire()
    {
        fireTarget = null;
        isFiring = false;
        StopCoroutine("AutoContinueFireCoroutine");
    }

    /// <summary>
    /// 自动持续开火巡程（自动打击）
    /// </summary>
    private IEnumerator AutoContinueFireCoroutine()
    {
        // Unity's null check also catches a destroyed target. Waiting half of timval before and
        // after each shot gives one shot per timval, the first after half an interval.
        while (isFiring && fireTarget != null)
        {
            yield return new WaitForSeconds(timval / 2);
            //此处向敌人发射
            FireOnce(GetDirectionForFirePos(fireTarget));
            yield return new WaitForSeconds(timval / 2);
        }
        isFiring = false;
    }

    /// <summary>
    /// 获取枪口到敌人方向
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    private Vector3 GetDirectionForFirePos(GameObject target)
    {
        if (target == null)
        {
            // This handles a target destroyed during the first wait: the last stored offset is
            // reused, and FireOnce normalises it.
            return FirePosOffset;//上一帧的方向，目标死亡，保证子弹可以继续打出
        }
        FirePosOffset = target.transform.position - firePos.position;
        return FirePosOffset.normalized;
    }
}
