/*
 * Base pickup: when a Player-tagged collider enters, subclasses act in AfterPickUp, then the
 * object is removed.
 */
using UnityEngine;

public class PickUpItem : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            AfterPickUp();
            gameObject.SetActive(false);
            Destroy(gameObject);
        }
    }
    protected virtual void AfterPickUp()
    {
        Debug.Log("Pick up");
    }
}
