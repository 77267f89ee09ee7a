using UnityEngine;

/// <summary>
/// Bullet Prefab脚本
/// </summary>
public class Bullet : MonoBehaviour
{
    /// <summary>
    /// 移动速度
    /// </summary>
    public float speed;
    /// <summary>
    /// 子弹伤害值
    /// </summary>
    public float damageVal;
    // Update is called once per frame
    void Update()
    {
        //沿子弹自身的朝向（蓝色Z轴）让子弹向世界移动
        transform.Translate(transform.forward * speed * Time.deltaTime, Space.World);
    }
}
