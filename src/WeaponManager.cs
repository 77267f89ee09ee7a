/*
 * At Start, instantiates every prefab in WeaponPrefabList under the player's gun socket, hides
 * them all and shows the first. SwitchWeapon shows one instance, reloads its stats, hands it to
 * the WeaponController and calls the seeker's UpdateNearestEnemy.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponManager : MonoBehaviour
{
    private Player player;
    public List<GameObject> WeaponPrefabList = new List<GameObject>();
    /// <summary>
    /// 目前玩家拥有的武器列表
    /// </summary>
    private List<GameObject> WeaponList = new List<GameObject>();
    /// <summary>
    /// 武器父类对象
    /// </summary>
    private Transform weaponSocket;
    void Start()
    {
        player = GameManager.Instance.Player.GetComponent<Player>();
        weaponSocket = player.WeaponController.gunSocket;
        //初始化武器，实例化武器到手中
        for (int i = 0; i < WeaponPrefabList.Count; i++)
        {
            var weapon = Instantiate(WeaponPrefabList[i], weaponSocket.position, weaponSocket.rotation, weaponSocket);
            WeaponList.Add(weapon);
        }
        //隐藏所有武器
        HideAllWeapon();
        //显示默认武器
        SetDefaultWeapon();
    }

    /// <summary>
    /// 设置默认武器
    /// </summary>
    private void SetDefaultWeapon()
    {
        SwitchWeapon(0);
    }

    /// <summary>
    /// 切换武器
    /// </summary>
    /// <param name="index">要切换的武器索引</param>
    public void SwitchWeapon(int index)
    {
        // Out-of-range indices, including any index when the list is empty, are ignored.
        if (index < 0 || index >= WeaponList.Count)
        {
            return;
        }
        //隐藏所有武器
        HideAllWeapon();
        //显示当前武器
        WeaponList[index].SetActive(true);
        // Hiding first disables the previous weapon and ends its fire loop. Re-running WeaponInit
        // resets stats on each switch, even when re-selecting the current weapon; for SuperShotGun
        // this also refills ammo.
        WeaponList[index].GetComponent<WeaponBase>().WeaponInit();
        player.WeaponController.SetCurWeapon(WeaponList[index]);
        player.Seeker.UpdateNearestEnemy();
    }

    /// <summary>
    /// 隐藏所有武器
    /// </summary>
    private void HideAllWeapon()
    {
        foreach (var weapon in WeaponList)
        {
            weapon.SetActive(false);
        }
    }
}
