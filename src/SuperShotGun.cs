/*
 * A shotgun variant with its own stats, its own sound source and a firing loop that does not aim
 * at a target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SuperShotGun : ShotGun
{
    public override void WeaponInit()
    {
        base.WeaponInit();
        maxAmmo = GameManager.Instance.GameParameter.superShotGunMaxAmmo;
        ammo = maxAmmo;

        speed = GameManager.Instance.GameParameter.superShotGunSpeed;
        bulletNum = GameManager.Instance.GameParameter.superShotGunshotGunBulletNum;
        fireAngle = GameManager.Instance.GameParameter.superShotGunFireAngle;
        WeaponDamage = GameManager.Instance.GameParameter.superShotGunDamage;
    }

    /// <summary>
    /// 超级霰弹枪因为有拖尾效果，不想用Destroy销毁对象，使用字符池优化过的子弹
    /// </summary>
    /// <param name="target"></param>
    public override void AutoContinueFire(GameObject target)
    {
        // The target is ignored; the loop runs while isFiring stays true.
        if (!isFiring)
        {
            isFiring = true;
            StartCoroutine("NoAimContinueFireCoroutine");
        }
    }
    /// <summary>
    /// Left empty, so calls to stop firing do not end the loop; isFiring is cleared in
    /// WeaponBase.OnDisable when the weapon is hidden.
    /// </summary>
    public override void StopAutoCoutinueFire()
    {

    }

    /// <summary>
    /// 有子弹拖尾不要暂停
    /// </summary>
    private IEnumerator NoAimContinueFireCoroutine()
    {
        while (isFiring)
        {
            // Half the interval before and after each shot gives one shot per timval seconds; with
            // 0.4, shots come at 0.2, 0.6 and 1.0 seconds.
            yield return new WaitForSeconds(timval / 2);
            FireOnce();
            yield return new WaitForSeconds(timval / 2);
        }
    }

    protected override void afterFireOnce()
    {
        if (fireAudio != null)
        {
            GameManager.Instance.audioManager.SuperWeaponSource.PlayOneShot(fireAudio);
        }
        //炮口特效
        if (fireEffectPrefab)
        {
            Instantiate(fireEffectPrefab, firePos.position, transform.rotation, transform);//子弹特效
        }
    }
}
