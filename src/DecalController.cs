using System.Collections;
using UnityEngine;

/// <summary>
/// Decal（眩光）精灵物体脚本
/// </summary>
public class DecalController : MonoBehaviour
{
    /// <summary>
    /// 自动消失的时间
    /// </summary>
    public float destroyTimVal;
    /// <summary>
    /// 眩光消失总共所需的次数
    /// </summary>
    public int Fadetimes;
    /// <summary>
    /// 当前消失了多少次
    /// </summary>
    int curTimes;
    /// <summary>
    /// 眩光持续时间
    /// </summary>
    float FadeTimer;
    /// <summary>
    /// 眩光贴图
    /// </summary>
    SpriteRenderer sr;
    // Start is called before the first frame update
    private void Start()
    {
        //计算每次渐变透明度的持续时间
        //初始化精灵物体
        //创建SpriteRenderer sr成员变量，存储当前的SpriteRenderer对象
        sr = GetComponent<SpriteRenderer>();
        //初始化，基础值重新赋值
        curTimes = 0;
        // With destroyTimVal 2 and Fadetimes 4, each step is 0.5 s. If Fadetimes is 0 the loop
        // never runs and the decal is removed at once.
        FadeTimer = destroyTimVal / Fadetimes;
        //在渐变次数当前次数小于我们设定好的次数Fadetimes的时候，进行循环，达到次数后销毁物体
        StartCoroutine("FadeOut");  //协程
    }

    IEnumerator FadeOut()
    {
        //当前消失的次数还没有达到设定次数时，执行渐变效果；达到后销毁物体
        while (curTimes < Fadetimes)
        {
            //协程
            yield return new WaitForSeconds(FadeTimer);
            //获取当前图片的色彩值    color
            Color cl = sr.color;
            //设置图片的色彩值，我们在计算中仅仅取a这个值,可以调试图片的透明度
            //由剩余次数  /   一共有几次，得出本次的透明度
            cl.a = (float)(Fadetimes - curTimes) / Fadetimes;
            //将当前的颜色重新赋值
            sr.color = cl;
            //在此次渐变结束后+1,代表当前消失了多少次
            curTimes += 1;
        }
        //销毁游戏物体
        gameObject.SetActive(false);
        Destroy(gameObject);
    }

}
