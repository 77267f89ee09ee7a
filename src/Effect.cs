using UnityEngine;

/// <summary>
/// Effect Prefab脚本
/// </summary>
public class Effect : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
