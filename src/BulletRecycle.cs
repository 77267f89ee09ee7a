/*
 * Destroys player and enemy bullets as they leave this trigger volume.
 */
using UnityEngine;

public class BulletRecycle : MonoBehaviour
{
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("PlayerBullet") || other.CompareTag("EnemyBullet"))
            Destroy(other.gameObject);
    }
}
