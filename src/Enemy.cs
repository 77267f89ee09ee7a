/*
 * Chases the player each frame on the NavMesh, takes damage from PlayerBullet triggers, and on
 * death leaves an effect, a ground decal, drops and a capped death sound. Start fills in the
 * player, agent, stats and death hook that Move and AfterEnemyDead rely on. Subclasses change
 * stats through EnemyInti and death handling through AfterEnemyDead.
 */
using UnityEngine;
using UnityEngine.AI;

public class Enemy : Character
{
    private GameObject Player;
    private NavMeshAgent agent;
    private bool canMove;
    public Animator Animator => GetComponent<Animator>();
    public GameObject deadDecalPrefab;

    public GameObject dieEffectPrefab;
    public GameObject[] splashDecalPrefabList;
    public GameObject hitEffectPrefab;
    public GameObject[] dropItemList;
    public AudioClip enemyDieAudio;
    // Start is called before the first frame update
    void Start()
    {
        Player=GameManager.Instance.Player;
        agent = GetComponent<NavMeshAgent>();
        deadAction += AfterEnemyDead;
        // Virtual so ShootEnemy can load its own health, speed and fire timing and start shooting.
        EnemyInti();
        canMove = true;
        GetComponent<Animator>().SetFloat("speed", 1);

    }
    protected virtual void EnemyInti()
    {
        health = GameManager.Instance.GameParameter.littleEnemyHealth;
        speed = GameManager.Instance.GameParameter.littleEnemySpeed;
    }
    // Update is called once per frame
    void Update()
    {
        Move();
    }
    void Move()
    {
        if(!agent.isOnNavMesh)
        {
            Dead();
        }
        if(Player!=null&&canMove&&agent.isOnNavMesh)
        {
            var direaction = Player.transform.position - transform.position;
            // NavMeshAgent.Move applies this offset directly while keeping the agent on the mesh,
            // so the enemy walks in a straight line at speed units per second rather than
            // following a planned path.
            agent.Move(direaction.normalized * speed * Time.deltaTime);
            transform.forward = GetDirectionToPlayer();
        }

    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("PlayerBullet"))
        {
            GetComponent<Animator>().SetTrigger("hitten");
            Instantiate(hitEffectPrefab, other.transform.position, Quaternion.identity, GameManager.Instance.objectPool);
            TakeDamage(other.GetComponent<Bullet>().damageVal);
            Destroy(other.gameObject);
        }
    }
    protected Vector3 GetDirectionToPlayer()
    {
        if (Player != null)
        {
            Vector3 direct = Player.transform.position - transform.position;
            direct.y = 0f;
            return direct.normalized;
        }
        else
        {
            return transform.forward;
        }
    }

    protected virtual void AfterEnemyDead(GameObject enemy)
    {
        //死亡特效
        Instantiate(dieEffectPrefab, transform.position, Quaternion.identity);
        //死亡贴花
        RaycastHit hit;
        var ray = new Ray(transform.position, Vector3.down);
        if (Physics.Raycast(ray,out hit) )
        {
            if(hit.collider.CompareTag("Ground"))
            {
                // Random.Range with ints excludes the upper bound, so any index in the list can be
                // picked and the angle ranges over 0 to 359.
                int prefabIndex = Random.Range(0, splashDecalPrefabList.Length);
                int decalAngel = Random.Range(0, 360);
                // The decal sits 0.1 units above the hit point and faces into the surface along
                // the reversed normal. It is then spun randomly about its own forward axis.
                var decalObj = Instantiate(splashDecalPrefabList[prefabIndex], hit.point + new Vector3(0,0.1f,0), Quaternion.identity,GameManager.Instance.objectPool);
                decalObj.transform.forward = hit.normal * (-1);
                decalObj.transform.Rotate(0, 0, decalAngel,Space.Self);

            }
        }


        //掉落物品
        GameManager.Instance.ItemDropController.DropItem(transform.position);
        foreach (var v in dropItemList)
        {
            Instantiate(v,transform.position,Quaternion.identity);
        }
        //杀人音效
        GameManager.Instance.PlayEnemyDieAudio(enemyDieAudio);
    }
}
