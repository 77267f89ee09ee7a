/*
 * Invokes UnityEvents when a collider tagged triggerTag enters, stays in or leaves this trigger.
 * triggerOnce removes this component after the first matching enter. triggerDestroy removes the
 * whole object after that enter and suppresses stay and exit events throughout.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 触发区域
/// </summary>
public class TriggerArea : MonoBehaviour
{
    public string triggerTag;//触发标记是什么
    [Tooltip("是否单次触发")]
    public bool triggerOnce;//是否单次触发
    [Tooltip("是否单次触发后摧毁")]
    public bool triggerDestroy;//是否单次触发后摧毁
    //触发事件
    public UnityEvent triggerEnterEvent;
    public UnityEvent triggerStayEvent;
    public UnityEvent triggerExitEvent;

    private Collider thisCollider;
    private void Awake()
    {
        thisCollider = GetComponent<Collider>();
    }

    /// <summary>
    /// 进入碰撞区域触发
    /// </summary>
    /// <param name="collision"></param>
    private void OnTriggerEnter(Collider collision)
    {
        if (collision.CompareTag(triggerTag))
        {
            //触发进入区域事件
            triggerEnterEvent.Invoke();
            if (triggerOnce)
            {
                // Destroying only this component leaves the object and its collider in place but
                // stops further events from it.
                Destroy(this);//销毁碰撞区域的组件
                //是否需要摧毁
                if (triggerDestroy)
                {
                    gameObject.SetActive(false);
                    Destroy(gameObject);//摧毁整个盒子
                }
                return;
            }
            if (triggerDestroy)
            {
                // Deactivating first hides the object and stops its callbacks at once, since
                // Destroy takes effect only at the end of the frame.
                gameObject.SetActive(false);
                Destroy(gameObject);//摧毁整个盒子
            }
        }
    }
    /// <summary>
    /// 碰撞区域持续触发事件
    /// </summary>
    /// <param name="collision"></param>
    private void OnTriggerStay(Collider collision)
    {
        // This check comes before the tag test, so with triggerDestroy no stay or exit event is
        // ever raised, even before the first enter.
        if (triggerDestroy)//单次触发后直接摧毁，就不走后续触发逻辑了
        {
            return;
        }
        if (collision.CompareTag(triggerTag))
        {
            triggerStayEvent.Invoke();
        }
    }
    /// <summary>
    /// 碰撞区域退出
    /// </summary>
    /// <param name="collision"></param>
    private void OnTriggerExit(Collider collision)
    {
        if (triggerDestroy)//单次触发后直接摧毁，就不走后续触发逻辑了
        {
            return;
        }
        if (collision.CompareTag(triggerTag))
        {
            triggerExitEvent.Invoke();
        }
    }
}
