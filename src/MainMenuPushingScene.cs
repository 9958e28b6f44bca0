using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Menu scene where the player pushes a student, followed by a short slow-motion moment.
/// </summary>
public class MainMenuPushingScene : MonoBehaviour
{
    public Animator playerAnim;      //player animator

    bool isTriggered;            //bool to check tigger twice
    public GameObject[] tweenObjs;   //array of schhol objs for tweeen pos

    public MotionBlur mBlur;     //blur script for switching on and off

    //oon trigger enter
    private void OnTriggerEnter(Collider other)
    {
        // isTriggered limits this to the first student that enters, even if others arrive while
        // the coroutine runs.
        if (other.CompareTag("Student") && !isTriggered)
        {
            //siwtch on player animation and star wait co-routine
            playerAnim.SetTrigger("dhakka");
            StartCoroutine(WaitForFalling(other));
            isTriggered = true;
        }
    }

    IEnumerator WaitForFalling(Collider other)
    {
        yield return new WaitForSeconds(0.5f);
        other.GetComponent<Animator>().SetTrigger("dhakka");
        yield return new WaitForSeconds(0.5f);
        // slowing down time rate
        Time.timeScale = 0.1f;
        //enabling motion blur
        mBlur.enabled = true;

        //siwtch on everyobj one be one
        ActiveTween();
        // At timeScale 0.1 this scaled wait lasts about 9 real seconds.
        yield return new WaitForSeconds(0.9f);

        //restoring default values
        Time.timeScale = 1f;
        // The scale is restored here; if this object is disabled mid-coroutine, time stays at 0.1.
        mBlur.enabled = false;

    }

    void ActiveTween()
    {
        foreach (GameObject go in tweenObjs)
        {
            go.GetComponent<TweenPosition>().enabled  =true;
        }
    }
}
