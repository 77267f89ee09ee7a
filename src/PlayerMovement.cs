/*
 * Moves the player with a CharacterController from keyboard axes plus the touch joystick and turns
 * it to face the move direction. FaceTo can lock its facing onto a target through a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    private float _moveSpeed;
    private float curSpeed;
    private Player player;
    private float horizontal;
    private float vertical;
    private CharacterController _characterController;
    private bool freeRotate;
    private GameObject faceToTarget;
    void Start()
    {

        _characterController = GetComponent<CharacterController>();
        player = GameManager.Instance.Player.GetComponent<Player>();
        if(GameManager.Instance.GameParameter)
        {
            _moveSpeed = GameManager.Instance.GameParameter.playerMoveSpeed;
        }
        else
        {
            Debug.LogError("无法读取游戏参数");
        }
        freeRotate = true;
        curSpeed = _moveSpeed;
    }

    // Update is called once per frame
    void Update()
    {

        Move();
    }
    public void FaceTo(GameObject target)
    {
        // Stopping first keeps a single facing coroutine running when the target changes.
        StopCoroutine("FaceToCoroutine");
        faceToTarget = target;
        StartCoroutine("FaceToCoroutine");
    }
    public void StopFaceTo()
    {
        StopCoroutine("FaceToCoroutine");
        faceToTarget = null;
    }
    IEnumerator FaceToCoroutine()
    {
        // A destroyed target compares equal to null, so the loop ends on its own.
        while(faceToTarget!=null)
        {
            var direaction = faceToTarget.transform.position - player.transform.position;
            direaction.y = 0;
            direaction.Normalize();
            player.transform.forward = direaction;
            // Coroutines resumed with yield null run after Update, so this facing wins over the
            // move-direction turn in Move.
            yield return null;
        }
    }
    void Move()
    {
        var joyStickInput = GameManager.Instance.touchJoystick.GetJoyStickInput();
        var keyInput = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
        float moveX = keyInput.x + joyStickInput.x;
        float moveY = keyInput.y + joyStickInput.y;
        var dir = new Vector3(moveX, 0, moveY);

        // Normalising keeps diagonal or combined input at length 1, so the animator speed is 1
        // while moving and 0 when idle.
        dir.Normalize();

        _characterController.Move(dir * curSpeed * Time.deltaTime);
        player.Animator.SetFloat("speed", dir.magnitude);
        if (freeRotate)
        {
            if (moveX != 0 || moveY != 0)
            {

                transform.forward = dir;

            }

        }
    }
}
