/*
 * Spawns enemies in timed waves at random child points of enemySpawnPosParent, tracks which are
 * alive, and reports progress and a win to GameManager. Start collects the spawn points and hides
 * the scene-placed enemies. BeginSpawn then registers and shows those enemies and starts the wave
 * coroutine. AfterSpawnEnemy hooks each enemy's death to EnemyDie, which updates the kill
 * percentage, drops the enemy from liveEnemy and checks for victory.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    [Header("敌人总数")]
    public int enemyNum = 20;
    [Header("每波敌人数量")]
    public int oneWaveEnemy = 5;
    [Header("每波间隔")]
    public float timeBtwSpawn = 5f;
    private bool isBeginSpawn;

    protected int spawnedNum;
    public GameObject enemyParent;
    [Header("敌人池")]
    public GameObject[] enemyList;
    [Header("敌人出现特效")]
    public GameObject spawnEffactPrefab;
    protected List<Transform>posList;
    public Transform enemySpawnPosParent;
    [Header("放置在场景中的敌人")]
    public GameObject specialLiveEnemy;
    [HideInInspector]
    public List<GameObject> liveEnemy;
    [Header("波数等待")]
    public bool enableWaveWait;
    [Header("波数阈值")]
    public int waveWaitThreshold;

    private int killenEnemyNum;
    void Start()
    {
        spawnedNum = 0;
        killenEnemyNum = 0;
        posList = new List<Transform>();
        liveEnemy = new List<GameObject>();

        foreach (Transform pos in enemySpawnPosParent)
        {
            posList.Add(pos);
        }
        for(int i = 0;i<specialLiveEnemy.transform.childCount;i++)
        {
            specialLiveEnemy.transform.GetChild(i).gameObject.SetActive(false);
        }
        BeginSpawn();
    }

    public void BeginSpawn()
    {
        // The flag makes repeat calls do nothing until EndSpawn clears it, and SpawnOneWave starts
        // no new wave once it is false.
        if (!isBeginSpawn)
        {
            isBeginSpawn = true;

            for(int i = 0;i<specialLiveEnemy.transform.childCount;i++)
            {
                var enemy = specialLiveEnemy.transform.GetChild(i).gameObject;
                AfterSpawnEnemy(enemy);
                enemy.SetActive(true);


            }
            if (enemyList.Length != 0 && posList.Count > 0)
            {
                // Started by name so EndSpawn can stop it with StopCoroutine using the same
                // string.
                StartCoroutine("SpawnOneWave");
                
            }
        }
    }
    public void EndSpawn()
    {
        isBeginSpawn = false;
        StopCoroutine("SpawnOneWave");
    }
    public void DestroyAllEnemy()
    {
        foreach(var v in liveEnemy)
        {
            if(v)
            {
                v.SetActive(false);
                Destroy(v);

            }
        }
    }
    IEnumerator SpawnOneWave()
    {
        if (spawnedNum < enemyNum && isBeginSpawn)
        {
            // Each wave is oneWaveEnemy or whatever is left: with enemyNum 12 and oneWaveEnemy 5
            // the waves are 5, 5, then 2.
            SpawnEnemy(enemyNum-spawnedNum < oneWaveEnemy ? enemyNum - spawnedNum : oneWaveEnemy);
            yield return new WaitForSeconds(timeBtwSpawn);

            // The next wave runs as a new coroutine started by name, so StopCoroutine in EndSpawn
            // can still reach it. The chain ends when spawnedNum reaches enemyNum.
            StartCoroutine("SpawnOneWave");
        }
    }

    protected virtual void SpawnEnemy(int num)
    {
        for (int i = 0; i < num; ++i)
        {
            int prefabIndex = Random.Range(0, enemyList.Length);
            int posIndex = Random.Range(0, posList.Count);
            // Random.value adds up to one unit on x and z, so enemies from the same point don't
            // stack exactly.
            var pos = posList[posIndex].position +new Vector3(Random.value,0,Random.value);
            var enemy = Instantiate(enemyList[prefabIndex], pos, Quaternion.identity, enemyParent.transform);

            AfterSpawnEnemy(enemy);
            spawnedNum++;
            if(spawnEffactPrefab )
            {
                Instantiate(spawnEffactPrefab, enemy.transform.position, Quaternion.identity,enemy.transform);
            }
        }
    }
    public virtual void CheckAllEnemyDie()
    {
        // Both checks are needed because liveEnemy also empties between waves. Placed enemies are
        // in liveEnemy but not in spawnedNum; with no prefabs or spawn points no wave comes.
        if(liveEnemy.Count == 0 && (enemyNum == spawnedNum || enemyList.Length == 0 || posList.Count == 0))
        {
            GameManager.Instance.GameWin();
        }
    }
    public virtual void EnemyDie(GameObject enemy)
    {
        killenEnemyNum++;
        // Progress is kills over enemyNum, so 5 of 20 gives 0.25. Enemies placed in the scene also
        // count as kills.
        GameManager.Instance.SetPrecentage((float)killenEnemyNum / enemyNum);
        liveEnemy.Remove(enemy);

        CheckAllEnemyDie();
    }
    public virtual void AfterSpawnEnemy(GameObject enemy)
    {
        enemy.GetComponent<Enemy>().deadAction += EnemyDie;
        liveEnemy.Add(enemy);
    }
}
