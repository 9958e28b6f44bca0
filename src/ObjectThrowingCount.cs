using UnityEngine;

/// <summary>
/// Counts missed paper-ball throws and decides whether a throw gets the player caught or alerts the
/// teacher.
/// </summary>
public class ObjectThrowingCount : MonoBehaviour
{

    public ScriptManager mgr;           //refernce of script manager
    public ClassTeacherController Teacher;  //reference of teacher
    public bool canCheckTrigger;        //this is to handle true, when object is near to teacher only it can count it
    bool isTriggered;                   //bool to handle multiple hit only one count

    private void OnTriggerEnter(Collider other)
    {
        //if its teacher or we are not allow to throw then skip
        if (!other.CompareTag("teacher") &&  canCheckTrigger && !isTriggered)
        {
            //if not triggered with player
            if (!other.gameObject.layer.Equals(LayerMask.NameToLayer("Player")))
            {
                //if teacher is looking then catch this player
                if (Teacher.isLooking)
                {
                    // While the teacher is looking, any hit catches the player, whatever was
                    // struck.
                    Teacher.CatchPlayer();
                }
                //or if it hits a student then teacher become alert
                else if (other.CompareTag("Student"))
                {
                    other.GetComponent<Animator>().SetTrigger("hit");
                    Teacher.TeacherAlertness();
                }
                else
                {
                    //then hit only wall
                    SetThrowCount();    
                }
                //disabling trigger
                GetComponents<BoxCollider>()[1].isTrigger = false;
            }
        }
    }

    void SetThrowCount()
    {
        print("nahe laga");
        // Only a miss sets isTriggered; the teacher and student branches depend on the collider
        // change above.
        isTriggered = true;
        //increase thrwo count
        mgr.throwCount++;
        //if meets total count then failed level
        if (mgr.throwCount >= mgr.totalMissCount)
        {
            mgr.failedText.text = "You ran out of paper balls";
            mgr.LevelFailed();
        }
    }



}
