/*
 * An expanding damage area. Start reads the bomb damage from the GameManager's GameParameter,
 * turns the object 90 degrees about X and starts Expand. The object then grows every frame until
 * its X scale reaches maxScale, and then destroys itself. While it grows, any Enemy-tagged
 * collider that enters it takes that damage once for each trigger entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bomb : MonoBehaviour
{
    private float damage;
    private Seeker seeker;
    public GameObject explosionPrefab;
    public AudioClip explisionAudio;

    public float expandSpeed;  //扩展速度
    public float maxScale;  //最大范围

    // Start is called before the first frame update
    void Start()
    {
        seeker = GameManager.Instance.Player.GetComponent<Player>().Seeker;
        damage = GameManager.Instance.GameParameter.bompDamage;
        BombActive();
    }
    public void BombActive()
    {
        transform.rotation = Quaternion.Euler(90, 0, 0);
        StartCoroutine("Expand");
    }
    private IEnumerator Expand()    //扩展
    {
        while (this.transform.localScale.x < maxScale)
        {
            // Grows evenly by expandSpeed units per second. With expandSpeed 2, maxScale 10 and a
            // starting scale of 1, it lasts about 4.5 seconds.
            this.transform.localScale += new Vector3(expandSpeed * Time.deltaTime, expandSpeed * Time.deltaTime, expandSpeed * Time.deltaTime);
            yield return null;
        }
        Destroy(this.gameObject);
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Enemy"))
        {
            other.GetComponent<Enemy>().TakeDamage(damage);
        }
    }
}
