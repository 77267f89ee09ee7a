/*
 * Fires a horizontal fan of bullets, counts down ammo and switches to weapon 0 when empty. The
 * Vector3 overload aims along a given direction, and the parameterless one along the player's
 * forward. Both build bullets through BulletInit and finish with afterFireOnce for sound and
 * muzzle effect.
 */
using UnityEngine;

public class ShotGun : WeaponBase
{
    protected int bulletNum;
    protected float fireAngle;
    protected int maxAmmo;
    protected int ammo;
    public override void WeaponInit()
    {
        // Ammo is refilled to full whenever the weapon is initialised.
        maxAmmo = GameManager.Instance.GameParameter.ShotGunMaxAmmo;
        ammo = maxAmmo;
        speed = GameManager.Instance.GameParameter.shotGunSpeed;
        WeaponDamage = GameManager.Instance.GameParameter.shotGunDamage;
        timval = GameManager.Instance.GameParameter.shotGunTimeval;
        bulletNum = GameManager.Instance.GameParameter.shotGunBulletNum;
        fireAngle = GameManager.Instance.GameParameter.shotGunFireAngle;
    }
    public override void FireOnce(Vector3 direction)
    {
        // With fireAngle 60 and bulletNum 5 the step is 12 degrees: a center bullet plus pairs at
        // ±12 and ±24, five bullets in total. An even count such as 4 gives the center plus two
        // pairs, also five.
        var angel = fireAngle / bulletNum;


        var b = BulletInit();
        b.transform.forward = direction.normalized;
        var curAngel = angel;

        for (int i = 1; i <= bulletNum / 2; ++i)
        {
            var bulletLeft = BulletInit();
            // Quaternion.Euler(0, a, 0) turns the direction about the vertical axis, and the
            // negative angle mirrors it on the other side.
            var newForwardLeft = Quaternion.Euler(0, curAngel, 0) * direction.normalized;
            bulletLeft.transform.forward = newForwardLeft;

            var bulletRight = BulletInit();
            var newForwardRight = Quaternion.Euler(0, -curAngel, 0) * direction.normalized;
            bulletRight.transform.forward = newForwardRight;

            curAngel +=  angel;

        }
        afterFireOnce();
        ammo--;
        if(ammo<=0)
        {
            GameManager.Instance.WeaponManager.SwitchWeapon(0);
        }
    }

    public void FireOnce()
    {
        var direction = GameManager.Instance.Player.transform.forward;
        var angel = fireAngle / bulletNum;


        var b = BulletInit();
        b.transform.forward = direction.normalized;
        var curAngel = angel;

        for (int i = 1; i <= bulletNum / 2; ++i)
        {
            var bulletLeft = BulletInit();
            var newForwardLeft = Quaternion.Euler(0, curAngel, 0) * direction.normalized;
            bulletLeft.transform.forward = newForwardLeft;

            var bulletRight = BulletInit();
            var newForwardRight = Quaternion.Euler(0, -curAngel, 0) * direction.normalized;
            bulletRight.transform.forward = newForwardRight;

            curAngel += angel;

        }
        afterFireOnce();
        ammo--;
        if (ammo <= 0)
        {
            GameManager.Instance.WeaponManager.SwitchWeapon(0);
        }
    }
        private GameObject BulletInit()
    {
        // Bullets start at the weapon's position under the shared object pool and take this
        // weapon's damage and speed.
        var bullet = Instantiate(bulltePrefab, transform.position, Quaternion.identity, GameManager.Instance.objectPool);
        bullet.GetComponent<Bullet>().damageVal = WeaponDamage;
        bullet.GetComponent<Bullet>().speed = speed;
        return bullet;

    }
    protected virtual void afterFireOnce()
    {
        if (fireAudio != null)
        {
            
            GameManager.Instance.audioManager.weaponSource_2.PlayOneShot(fireAudio);
        }
        if (fireEffectPrefab)
        {
            // The muzzle effect is parented to the weapon so it moves with it.
            Instantiate(fireEffectPrefab, firePos.position, transform.rotation, transform);
        }

    }
}
