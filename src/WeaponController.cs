/*
 * Routes the player's fire commands to whichever WeaponBase WeaponManager last selected, and keeps
 * the animator's isFire flag in step.
 */
using UnityEngine;

public class WeaponController : MonoBehaviour
{
    private Player player;
    private WeaponBase curWeapon;
    public Transform gunSocket;//武器插槽
    void Start()
    {
        player = GameManager.Instance.Player.GetComponent<Player>();
    }

    public void WeaponFire()
    {
        // Without a direction, fires along the player's facing.
        WeaponFire(player.transform.forward);
    }
    /// <summary>
    /// 玩家手动操纵，按照，射击方向开火
    /// </summary>
    public void WeaponFire(Vector3 direction)
    {
        if (curWeapon != null)
        {
            curWeapon.FireOnce(direction);
        }
    }

    public void WeaponStopFire()
    {
        if (curWeapon != null)
        {
            curWeapon.StopAutoCoutinueFire();
        }
        // The animator flag changes even when no weapon is set.
        player.Animator.SetBool("isFire", false);
    }

    public void WeaponAutoFire(GameObject target)
    {
        if (curWeapon != null)
        {
            curWeapon.AutoContinueFire(target);
        }
        player.Animator.SetBool("isFire", true);
    }

    /// <summary>
    /// 设置当前武器
    /// </summary>
    /// <param name="go"></param>
    public void SetCurWeapon(GameObject go)
    {
        // Null if the object has no WeaponBase, in which case every fire call does nothing.
        curWeapon = go.GetComponent<WeaponBase>();
    }


}
