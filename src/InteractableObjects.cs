using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.AI;

/// <summary>
/// Trigger zone that offers a pick-up panel, shows a locked message, or opens doors for teachers
/// and students.
/// </summary>
public class InteractableObjects : MonoBehaviour
{
    public GameObject btnInteract;  //panel that spawns on trigger of some objects..
    public GameObject objectToPick;    //object that will be picked on cliking panel

    public GameObject doorToUnlock;    //this is for locked objects, when player found relavent key of this locked door, it will be unlocked and will open automatically

    public GameObject nextObjToOpen;   //when user done with lab equipments, usually what happens is player open up and ready to checkout on next obj
    public GameObject curObjToClose;   //and same it closes automaptically

    public bool isLocked;  //if object is just like that without anything just stored in cupboard etc.. this is true
    //or it can be unlocked by player by using certain key for example locker key.
    public bool canPick = true;    //this is for changing panel obj name
    public bool canCloseCollider = true;

    private void OnTriggerEnter(Collider other)
    {
        //if other was player and boolean is true
        if (other.CompareTag("Player") && canPick)
        {
            //if object is not locked then show panel
            if (!isLocked)
            {
                btnInteract.SetActive(true);
                //if object to pick is not mentioned then it automatically bind itself
                if (!objectToPick)
                {
                    // With no target set, picking up takes this object itself; the field then
                    // keeps that value.
                    objectToPick = this.gameObject;
                }
                //binding all data automatically to the panel object
                btnInteract.GetComponent<PickUpItems>().objectToPick = objectToPick;
                btnInteract.GetComponent<PickUpItems>().doorToUnlock = doorToUnlock;
                btnInteract.GetComponent<PickUpItems>().nextObj = nextObjToOpen;
                btnInteract.GetComponent<PickUpItems>().currentObj = curObjToClose;
            }
            //else show description
            else
            {
                string descriptionText = "Find a key to unlock this door";
                GetComponent<ShowDescription>().Show(descriptionText);
            }
        }
        //if other is teacher or student then open the door by its tween rotation
        else if (other.CompareTag("teacher") || other.CompareTag("Student"))
        {
            // Only objects tagged Door rotate open, and they open only for a teacher or a student.
            if (CompareTag("Door"))
            {
                GetComponent<TweenRotation>().enabled = true;
            }
        }
    }


    //when player on trigger exit, current object alert panel disables automatically
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // Hides the panel on any exit by the player, even for a locked object whose panel was
            // never shown.
            btnInteract.SetActive(false);
        }
    }
}
