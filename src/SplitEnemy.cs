/*
 * Enemies that split on death. A dying enemy with splits left spawns splitNum copies of
 * childPrefab around itself, each with one fewer split left and a scaled-down size, before the
 * normal death runs.
 */
using UnityEngine;

public class SplitEnemy : Enemy
{
    private int maxSplitTimes;//做大分裂次数
    protected int remainderSplitTimes;//还可以分裂次数
    protected int splitNum;//死亡后分裂个数
    protected float splitFactor;//子体与母体的缩放比例
    public GameObject childPrefab;
    protected override void EnemyInti()
    {
        health = GameManager.Instance.GameParameter.splitEnemyHealth;
        speed = GameManager.Instance.GameParameter.splitEnemySpeed;

        maxSplitTimes = GameManager.Instance.GameParameter.splitEnemyMaxSplitTimes;
        remainderSplitTimes = maxSplitTimes;
        splitNum = GameManager.Instance.GameParameter.splitEnemySplitNum;
        splitFactor = GameManager.Instance.GameParameter.splitEnemyScaleFactor;
    }
    protected override void Dead()
    {
        // With max split times 2 and splitNum 3, the first enemy spawns 3 children holding 1. Each
        // of those spawns 3 holding 0, and those 9 just die: 13 enemies in all.
        if (remainderSplitTimes > 0)
        {
            for (int i = 0; i < splitNum; i++)
            {
                // Zeroing y leaves a horizontal offset of length up to 1 around the parent.
                Vector3 randomPos = Random.onUnitSphere;
                randomPos.y = 0;
                var enemy = Instantiate(childPrefab, transform.position + randomPos, Quaternion.identity, GameManager.Instance.enemyPool);
                AfterSplitSpawn(enemy);
            }
        }

        base.Dead();
    }

    /// <summary>
    /// 分体出现之后，对分体的一些设定
    /// </summary>
    /// <param name="child">要设定的分体</param>
    protected void AfterSplitSpawn(GameObject child)
    {
        //由于分体生成在碰撞体上，要先把trigger设置成真，不然会碰撞，击打玩家
        child.GetComponent<Collider>().isTrigger = true;
        //设置分裂次数
        var childSE = child.GetComponent<SplitEnemyChild>();
        childSE.remainderSplitTimes = remainderSplitTimes - 1;
        //设定缩放
        SetChildScale(childSE);
    }

    /// <summary>
    /// 设定分体的缩放
    /// </summary>
    /// <param name="child">要设定的分体</param>
    protected void SetChildScale(SplitEnemyChild child)
    {
        // This scales the freshly spawned prefab, not the dying enemy, so with factor 0.5 every
        // generation is half the prefab's size rather than shrinking again.
        child.transform.localScale *= splitFactor;
    }
}

/// <summary>
/// 分裂怪物类（子）
/// </summary>
public class SplitEnemyChild : SplitEnemy
{
    /// <summary>
    /// remainderSplitTimes is left untouched here, so the value set in AfterSplitSpawn is kept.
    /// </summary>
    protected override void EnemyInti()
    {
        health = GameManager.Instance.GameParameter.splitEnemyHealth;
        speed = GameManager.Instance.GameParameter.splitEnemySpeed;

        splitNum = GameManager.Instance.GameParameter.splitEnemySplitNum;
        splitFactor = GameManager.Instance.GameParameter.splitEnemyScaleFactor;
    }
}
