/*
 * Holds the AudioSource references that other scripts play sounds through.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public AudioSource weaponSource_1;
    public AudioSource weaponSource_2;
    public AudioSource explosionSource;
    public AudioSource SuperWeaponSource;
    public AudioSource EnemySource;
}
