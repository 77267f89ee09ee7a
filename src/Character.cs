/*
 * Base class for objects that can be damaged. TakeDamage lowers health, and at zero or below it
 * calls Dead, which passes this object to deadAction and then removes it. Subclasses can override
 * Dead.
 */
using System;
using UnityEngine;

public class Character : MonoBehaviour {
    protected float health;
    protected float speed;
    /// <summary>
    /// 死亡时的响应事件
    /// </summary>
    public Action<GameObject> deadAction;

    /// <summary>
    /// 当前的血量
    /// </summary>
    public float Health {
        get { return health; }
    }

    /// <summary>
    /// 受伤的方法，传入攻击的力量
    /// </summary>
    /// <param name="value"></param>
    public void TakeDamage(float value) {
        // With health 10, a hit of 4 leaves 6. A later hit of 6 reaches 0, which already counts as
        // dead.
        health -= value;
        if (health <= 0) {
            Dead();
        }        
    }
    
    /// <summary>
    /// 死亡的主方法，提供子类重写
    /// </summary>
    protected virtual void Dead()
    {
        if (deadAction != null)
        {
            deadAction(gameObject);
        }

        gameObject.SetActive(false);
        Destroy(gameObject);
    }
}
