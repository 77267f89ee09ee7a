/*
 * An on-screen joystick driven by the mouse or primary touch. A press recentres the joystick where
 * it began, and while the press is held the knob follows the pointer but stays within the radius.
 * inputX and inputY, read through GetJoyStickInput, are the pointer's raw offset from the centre,
 * and are 0 whenever nothing is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 虚拟摇杆
/// </summary>
/// 
public class TouchJoystick : MonoBehaviour
{
    public Image touchPoint; //摇杆圆心
    private Vector3 originalPos;

    private RectTransform rectTransform;
    private float radius; //圆盘的半径

    private PlayerMovement playerMovement;
    /* 虚拟摇杆按下的上下左右是1，正常状态是0 */
    public float inputX;
    public float inputY;

    void Start()
    {
        playerMovement = GameManager.Instance.Player.GetComponent<PlayerMovement>();

        radius = GetComponent<RectTransform>().rect.width * .5f;
        rectTransform = touchPoint.GetComponent<RectTransform>();
        originalPos = rectTransform.position;
        inputX = 0; inputY = 0;
    }

    void Update()
    {
        /* 横向摇杆 */
        inputX = 0; inputY = 0;
        if (Input.GetMouseButtonDown(0))//判断鼠标的相对位置
        {
            // The base jumps to the press point, and the centre is re-read from the knob
            // afterwards, so offsets are measured from there until the next press.
            GetComponent<RectTransform>().position = Input.mousePosition;//以触控点为圆点
            originalPos = rectTransform.position;
        }
        if (Input.GetMouseButton(0))//运行触控点不断更新
        {
            float mouseRange = Vector3.Distance(Input.mousePosition, originalPos);
            Vector3 dir = Input.mousePosition - originalPos;

            // With radius 100 and the pointer 150 units right of centre, the knob stops at 100 but
            // inputX is still 150, since the input uses the unclamped offset.
            if (mouseRange > radius)//触控点的范围大于大圆的半径
            {
                //触控点更新到大圆边缘
                rectTransform.position = originalPos + dir.normalized * radius;
            }
            else//触控点更新的位置小于大圆范围，直接赋新的值
            {
                rectTransform.position = Input.mousePosition;
            }
            inputX = dir.x;
            inputY = dir.y;
        }
        else // not pressed, joystick/input returns home
        {
            rectTransform.position = originalPos;
            inputX = 0;
            inputY = 0;
        }
    }

    /// <summary>
    /// 获取摇杆输入方向
    /// </summary>
    /// <returns></returns>
    public Vector2 GetJoyStickInput()
    {
        return new Vector2(inputX, inputY);
    }
}
