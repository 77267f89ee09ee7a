/*
 * A ranged enemy that loads its own stats in EnemyInti and fires a bullet toward the player at
 * once, then every shootTimeVal seconds, alongside Enemy's chase movement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShootEnemy : Enemy
{
    private float shootTimeVal;
    private float shootBulletSpeed;
    public Transform shootSocket;
    public GameObject enemyBulletPrefab;

    protected override void EnemyInti()
    {
        health = GameManager.Instance.GameParameter.shootEnemyHealth;
        speed = GameManager.Instance.GameParameter.shootEnemySpeed;
        shootTimeVal = GameManager.Instance.GameParameter.shootEnemyTimeVal;
        shootBulletSpeed = GameManager.Instance.GameParameter.shootEnemyBulletSpeed;
        StartCoroutine(EnemyFireCoroutine());

    }
    IEnumerator EnemyFireCoroutine()
    {
        while(true)
        {
            var bullet = Instantiate(enemyBulletPrefab, shootSocket.position, Quaternion.identity, GameManager.Instance.objectPool);
            // The flattened direction from GetDirectionToPlayer keeps shots level, and with no
            // player the enemy fires straight ahead.
            bullet.transform.forward = GetDirectionToPlayer();
            bullet.GetComponent<Bullet>().speed = shootBulletSpeed;
            GetComponent<Animator>().SetTrigger("fire");
            yield return new WaitForSeconds(shootTimeVal);
        }
    }
}
