using UnityEngine;

/// <summary>
/// The interact panel; InteractableObjects binds its fields when the player comes near, and the
/// panel's button calls PickUp.
/// </summary>
public class PickUpItems : MonoBehaviour
{
    [HideInInspector]
    public GameObject objectToPick, doorToUnlock, nextObj, currentObj;

    public void PickUp()
    {
        objectToPick.SetActive(false);
        if (doorToUnlock)
        {
            doorToUnlock.GetComponent<InteractableObjects>().isLocked = false;
            doorToUnlock.GetComponent<TweenRotation>().enabled = true;
        }
        if (nextObj)
        {
            nextObj.SetActive(true);
        }
        if (currentObj)
        {
            currentObj.SetActive(false);
        }
        gameObject.SetActive(false);
    }
}
