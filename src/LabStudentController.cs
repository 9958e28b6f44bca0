using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SWS;

using LHToolkit;

/// <summary>
/// Moves a student along a spline after a grace period, catches the player if close while mixing,
/// otherwise reaches a point that triggers the explosion or a failure.
/// </summary>
public class LabStudentController : MonoBehaviour
{
    public GameObject expObj;
    public GameObject joystick;
    bool startWalk;
    public Transform player;        //player reference for checking distance during walk period.
    public ScriptManager mgr;   //gettin manager to cal failed and complete level
    bool caught;                //boolean to check if student found player already, if its true it wont allow him to move.
      
    public float minRange = 4;         //thsi is minimum radius when student found the player.
    public float timeForMovement = 6;  //this will wait for disabling joystick from start, player will have this amount of time to go off track.
    public float waitForComplete= 2;   //this is wait for level complete when the explosion happen
    public bool isChemistryLab = true;

    void Start()
    {
        //begining wait co-routine which will wait and then start movement
        StartCoroutine(WaitForMovement());
    }

    //this wait is for gui movement
    IEnumerator WaitForMovement()
    {
        //disabling gui touch
        joystick.GetComponent<TouchController>().sticks[0].disableGui = true;
        // The joystick stays disabled for timeForMovement seconds, and distance checks only begin
        // after this wait.
        yield return new WaitForSeconds(timeForMovement);
        //disabling gui touch restored
        joystick.GetComponent<TouchController>().sticks[0].disableGui = false;
        //starting walk action after wait.
       SetWalkSettings(true);
        // Set after SetWalkSettings so Update never checks distance before the walk has started.
        startWalk = true;
    }

    //this function is for starting or stoping walk animation and movement by splinemove 
    void SetWalkSettings(bool toggle)
    {
        GetComponent<Animator>().SetBool("walk", toggle);
        //if toggle is true then start movement
        if (toggle)
        {
            // Enabling splineMove starts the movement; stopping uses Stop() instead of disabling
            // the component.
            GetComponent<splineMove>().enabled = toggle;
        }
        else
        //else stop movement.
        {
            GetComponent<splineMove>().Stop();
        }
    }

    void Update()
    {
        //this bool here used 'startWalk' because we want distance cal after above wait time period, p if we dont check it, it will check from the start it self.
        if (startWalk)
        {
            // Example: with minRange 4, a player 3.5 units away while mixing is caught.
            float dist = Vector3.Distance(transform.position, player.position);
            //if its in range while player is mixing in the lab
            if (dist <= minRange && mgr.isMixingInLab)
            {
                //then stop movement
                SetWalkSettings(false);
                //enable StudentCather script which will turn on the canvas
                GetComponent<CatchPlayer>().enabled = true;
                //disabling lockpickMicroGame in chemistry lab
                if (GameObject.Find("LHPanelLockHard(Clone)"))
                {
                    // Closes the lock-pick panel if one is open, so it does not stay on screen
                    // after the catch.
                    GameObject.Find("LHPanelLockHard(Clone)").GetComponent<LHPanelLock>().Exit();
                }
                // Clearing startWalk stops further distance checks; caught blocks both reach-point
                // triggers from firing later.
                startWalk = false;
                caught = true;
            }
        }
    }

    //on trigger enter of students
    private void OnTriggerEnter(Collider other)
    {
        //if we touch reachpoint and prohibited from catching by catcher (because we want to see explostion animation when student went off course, or tower explosion happend.)
        if (other.name.Equals("StudentReachPoint") && !caught)
        {

            //then stop student and set angle of student towards blast 
            SetWalkSettings(false);
            startWalk = false;
            // Turns the student to face the blast: yaw 0 in the chemistry lab, 180 otherwise.
            if (isChemistryLab)
            {
                transform.localEulerAngles = Vector3.zero;
            }
            else
            {
                transform.localEulerAngles = new Vector3(0, 180, 0);
            }
            Boom();
        }
        //or if student touches other reachpoint 
        else if (other.name.Equals("StudentReachPoint2") && !caught)
        {
            //then stop its movement and call failed level
            SetWalkSettings(false);
            // Reaching the second point without being caught fails the level.
            mgr.LevelFailed();
        }
    }

    void Boom()
    {
        StartCoroutine(WaitAfterExplosion());
    }

    //this wait is for how to wait after student is near the explosion.
    IEnumerator WaitAfterExplosion()
    {
        // The explosion appears 3 seconds after arrival; level completion follows waitForComplete
        // seconds later, 5 seconds in total with the default of 2.
        yield return new WaitForSeconds(3f);
        expObj.SetActive(true);
        if (isChemistryLab)
        {
            GetComponent<Animator>().SetTrigger("fall");
        }
        else
        {
            GetComponent<Animator>().SetTrigger("shock");
        }
        yield return new WaitForSeconds(waitForComplete);
        mgr.LevelComplete();
    }
}
