/*
 * Rolls for a weapon or C4 pickup where an enemy dies, using chances copied from GameParameter at
 * Start.
 */
using UnityEngine;

public class ItemDropController : MonoBehaviour
{
    public GameObject shotGun;
    public GameObject superShotGun;
    public GameObject C4;
    float dropProbility;
    float shotGunProbility;
    float superShotGunProbility;
    float c4Probility;
    // Start is called before the first frame update
    void Start()
    {
        dropProbility = GameManager.Instance.GameParameter.dropProbility;
        shotGunProbility = GameManager.Instance.GameParameter.shotGunProbility;
        superShotGunProbility = GameManager.Instance.GameParameter.superShotGunProbility;
        c4Probility = GameManager.Instance.GameParameter.c4Probility;
    }
    public void DropItem(Vector3 pos)
    {
        // This first roll decides whether anything drops at all.
        if(Random.Range(0f,1f)<=dropProbility)
        {
            if (shotGunProbility + superShotGunProbility + c4Probility>1)
            {
                Debug.LogError("掉落比例超过1");
            }
            // The second roll falls into consecutive ranges: with 0.3, 0.2 and 0.1, a roll of 0.45
            // gives superShotGun and a roll of 0.7 gives nothing.
            var random = Random.Range(0f, 1f);
            if (random<= shotGunProbility)
            {
                // Pickups are placed at the death position without a parent.
                Instantiate(shotGun, pos, Quaternion.identity);

            }
            else if(random<=shotGunProbility+superShotGunProbility)
            {
                Instantiate(superShotGun, pos, Quaternion.identity);
            }
            else if (random <= shotGunProbility + superShotGunProbility+c4Probility)
            {
                Instantiate(C4, pos, Quaternion.identity);
            }
            else
            {
                return;
            }
        }
    }
}
