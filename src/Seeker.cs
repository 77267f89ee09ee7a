/*
 * Tracks Enemy-tagged objects inside its trigger volume, picks the one nearest the player, and
 * tells the player to face and fire at it, or to stop when none remain. Entries come and go
 * through trigger enter and exit and through the enemy's death event. The nearest enemy is
 * rechecked every 0.2 seconds as enemies move.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Seeker :MonoBehaviour
{
    private Collider seekerCollider;
    private List<GameObject> enemyList = new List<GameObject>();
    private GameObject nearestEnemy;
    public GameObject NearestEnemy => nearestEnemy;
    private Player player;
    void Awake()
    {
        // Taken in Awake because Player.Start calls SetSeekerDistance, which needs it.
        seekerCollider = GetComponent<Collider>();
    }
    void Start()
    {
        player = GameManager.Instance.Player.GetComponent<Player>();

        StartCoroutine(UpdateNearestEnemyCorontine());

    }
    public void SetSeekerDistance(float distance)
    {
        // The radius is set by uniform scale, so 10 scales the collider's transform to (10, 10,
        // 10).
        seekerCollider.transform.localScale = new Vector3(distance, distance, distance);

    }
    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Enemy"))
        {
            enemyList.Add(other.gameObject);
            // Subscribing to deadAction lets a dying enemy leave the list without waiting for a
            // trigger exit.
            other.gameObject.GetComponent<Enemy>().deadAction += RemoveEnemyFromList;
            UpdateNearestEnemy();
            if(nearestEnemy!=null)
            {
                player.FaceToAutoFire(nearestEnemy);
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Enemy"))
        {
            enemyList.Remove(other.gameObject);
            other.gameObject.GetComponent<Enemy>().deadAction -= RemoveEnemyFromList;

            UpdateNearestEnemy();
            if (nearestEnemy != null)
            {
                player.FaceToAutoFire(nearestEnemy);
            }
        }
    }

    public void UpdateNearestEnemy()
    {
        if(enemyList.Count == 0)
        {
            nearestEnemy = null;
            player.StopFaceToAutoFire();
            return;
        }
        var playerPos = player.transform.position;
        var distance = enemyList[0].transform.position - playerPos;
        nearestEnemy = enemyList[0];
        var length = Helper.SquareLength(distance);
        foreach(var enemy in enemyList)
        {
            // Squared distances compare the same way as real ones, and the strict less-than keeps
            // the earlier enemy on a tie.
            if(Helper.SquareLength(enemy.transform.position-playerPos)<length)
            {
                nearestEnemy = enemy;
                length = Helper.SquareLength(enemy.transform.position - playerPos);
            }
        }
        player.FaceToAutoFire(nearestEnemy);

    }
    public void RemoveEnemyFromList(GameObject enemy)
    {
        enemyList.Remove(enemy);
        UpdateNearestEnemy();
    }
    IEnumerator UpdateNearestEnemyCorontine()
    {
        while(true)
        {
            yield return new WaitForSeconds(0.2f);
            UpdateNearestEnemy();

        }
    }
    public List<GameObject> GetEnemyListInSeeker()
    {
        // Returns the live list itself, so callers see later changes.
        return enemyList;
    }
}
