/*
 * Holds the scene-wide singleton that other scripts reach through Instance for the player, tuning
 * parameters, pools, audio and sibling controllers. It hooks player death to reloading scene 0,
 * shows kill progress on a slider and two text labels, and limits how many enemy death sounds
 * overlap.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    private static GameManager gameManager;
    [SerializeField]
    private GameParameter gameParameter;
    [SerializeField]
    private GameObject player;
    public Transform objectPool;
    public Transform enemyPool;
    public GameObject slider;
    public GameObject precentageText;
    public GameObject precentageTextBackground;
    public TouchJoystick touchJoystick;
    public AudioManager audioManager;
    public int MaxEnemyDieAudio;
    private int curEnemyDieAudio;
    public WeaponManager WeaponManager=>GetComponent<WeaponManager>();
    public ItemDropController ItemDropController => GetComponent<ItemDropController>();
    public static GameManager Instance
    {
        get {
            return gameManager;
        }
    }
    public GameParameter GameParameter { get => gameParameter; }

    public GameObject Player => player;
    void Awake()
    {
        // Set in Awake so every other script's Start can already use Instance.
        gameManager = this;
 
    }
    private void Start()
    {
        this.Player.GetComponent<Character>().deadAction += AfterPlayerDead;
        player.GetComponent<Player>().deadAction += PlayerDead;
        precentageText.GetComponent<Text>().text = "0%";
        precentageTextBackground.GetComponent<Text>().text = "0%";

        slider.GetComponent<Slider>().value = 0;

    }

    private void AfterPlayerDead(GameObject gameObject)
    {
        player = null;
    }

    public void PlayerDead(GameObject player)
    { 
        Debug.Log("Game Over");
        SceneManager.LoadScene(0);
    }
    public void GameWin()
    {
        Debug.Log("Win");
    }
    public void SetPrecentage(float value)
    {
        slider.GetComponent<Slider>().value = value;
        // The cast truncates, so 0.256 shows as 25%.
        int precentageValue = (int)(value*100);
        precentageText.GetComponent<Text>().text = precentageValue.ToString()+"%";
        precentageTextBackground.GetComponent<Text>().text = precentageValue.ToString() + "%";
    }

    public void PlayEnemyDieAudio(AudioClip audioClip)
    {
        // Each sound holds a slot for its clip length. With MaxEnemyDieAudio 3, a fourth death
        // during that time plays nothing.
        if(curEnemyDieAudio+1<=MaxEnemyDieAudio)
        {
            curEnemyDieAudio++;
            audioManager.EnemySource.PlayOneShot(audioClip);
            // Invoke calls the method by name after the clip's length in seconds, which frees the
            // slot.
            Invoke("SubEnemyAudioNum", audioClip.length);
        }
    }

    private void SubEnemyAudioNum()
    {
        if(curEnemyDieAudio>0)
        {
            curEnemyDieAudio--;
        }
    }
}
