/*
 * Debug shortcut: keys 1, 2 and 3 switch to weapons 0, 1 and 2 on the frame they are pressed; an
 * index with no weapon is ignored by SwitchWeapon.
 */
using UnityEngine;

public class TestHelper : MonoBehaviour
{
    //开发调试方便，切换枪
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            GameManager.Instance.GetComponent<WeaponManager>().SwitchWeapon(0);
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            GameManager.Instance.GetComponent<WeaponManager>().SwitchWeapon(1);
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            GameManager.Instance.GetComponent<WeaponManager>().SwitchWeapon(2);
        }
    }
}
