/*
 * Forwards weapon switches to WeaponManager and spawns an effect attached to the player at its
 * position.
 */
using UnityEngine;

public class ShotGun_Trigger : MonoBehaviour
{
    public GameObject effectPrefab;
    public void SwitchWeapon(int index)
    {
        GameManager.Instance.WeaponManager.SwitchWeapon(index);
    }
    public void ActiveEffect()
    {
        Instantiate(effectPrefab, GameManager.Instance.Player.transform.position, Quaternion.identity, GameManager.Instance.Player.transform);
    }
}
