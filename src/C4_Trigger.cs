/*
 * ActiveBomb plays the explosion clip through the shared audio manager's explosion source and
 * spawns the attack-area prefab at this object's position.
 */
using UnityEngine;

public class C4_Trigger : MonoBehaviour
{
    //炸弹爆炸音效
    public AudioClip explosionAudio;
    //对应的攻击区
    public GameObject AttackArea;
    public void ActiveBomb()
    {
        //通过AudipManager播放爆炸音效
        GameManager.Instance.audioManager.explosionSource.PlayOneShot(explosionAudio);
        //实例化对应的攻击区
        Instantiate(AttackArea, transform.position, Quaternion.identity);
    }
}
