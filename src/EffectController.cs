using UnityEngine;

/// <summary>
/// ParticleSystem脚本
/// </summary>
public class EffectController : MonoBehaviour
{
    /// <summary>
    /// 效果的初始化旋转角度
    /// </summary>
    public Vector3 rotation;
    // Start is called before the first frame update
    void Start()
    {
        // Adds these Euler angles on top of the prefab's rotation, about world axes.
        transform.Rotate(rotation, Space.World);
    }

    public void ActiveEffect()
    {

    }
}
