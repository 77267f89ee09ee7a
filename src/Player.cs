/*
 * Sets up the player character: it sizes the Seeker from playerSeekDistance and takes health from
 * GameParameter. It passes the Seeker's target calls on to movement for facing and to the weapon
 * controller for firing.
 */
using UnityEngine;

public class Player :Character
{
    [SerializeField]
    private Seeker seeker;
    private GameManager gameManager;
    public Seeker Seeker => seeker;
    public PlayerMovement PlayerMovement=>GetComponent<PlayerMovement>();
    public WeaponController WeaponController => GetComponent<WeaponController>();
    public Animator Animator => GetComponent<Animator>();
    // Start is called before the first frame update
    void Start()
    {
        gameManager = GameManager.Instance;
        seeker.SetSeekerDistance(gameManager.GameParameter.playerSeekDistance);
        health = GameManager.Instance.GameParameter.playerHealth;
    }

    public void FaceToAutoFire(GameObject target)
    {
            this.PlayerMovement.FaceTo(target);
            this.WeaponController.WeaponAutoFire(target);

    }
    public void StopFaceToAutoFire()
    {
        this.PlayerMovement.StopFaceTo();
        this.WeaponController.WeaponStopFire();

    }
    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("EnemyBullet"))
        {
            // Each EnemyBullet trigger costs a fixed 10 health, and the bullet object isn't
            // destroyed here.
            TakeDamage(10);
        }
    }
}
