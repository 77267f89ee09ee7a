/*
 * Forwards a weapon index to the game's WeaponManager, which ignores indices out of range.
 */
using UnityEngine;

public class SuperShotGun_Trigger : MonoBehaviour
{
    public void SwitchWeapon(int index)
    {
        GameManager.Instance.WeaponManager.SwitchWeapon(index);
    }
}
