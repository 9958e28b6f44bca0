/*
 * Runs a teacher who walks a spline path and reacts to papers thrown at them, showing each hit as
 * "n / 6". A hit while the teacher is not looking pauses the walk for ten seconds with an exclaim
 * mark and a sound. A hit during that look, or after a catch, hands control to the CatchPlayer
 * component. Six hits that land while the teacher is not looking complete the level.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ClassTeacherController : MonoBehaviour {

    public GameObject[] otherStudents;
    public GameObject GM, exclaimObj, paperCounter, crossHair;
    SWS.splineMove spline;
    Animator anim;
    AudioSource mySource;
    public AudioClip exclaimedClip;
    public Text paperCountText;
    [HideInInspector]
    public bool isLooking;
    bool isTriggered;
    bool isCaught;
    int hitCount;

    // Use this for initialization
    void Start()
    {
        
        spline = GetComponent<SWS.splineMove>();
        anim = GetComponent<Animator>();
        mySource = GetComponent<AudioSource>();

        paperCounter.SetActive(true);
        crossHair.SetActive(true);
        SetCounter();
        ToggleAnimation(true, "walk");
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Paper") && !isTriggered)
        {
            // Index 1 means a paper must carry at least two BoxColliders; only the second one is
            // made solid.
            other.GetComponents<BoxCollider>()[1].isTrigger = false;
            TeacherAlertness();
        }
    }

    public void TeacherAlertness()
    {
        // Opens a three-second window in which the trigger ignores further papers; direct calls to
        // this public method are not held back by it.
        StartCoroutine(WaitForHit());
        hitCount++;
        SetCounter();

        if (!isLooking && !isCaught)
        {
            spline.Pause(10f);
            AngryLook();
            isLooking = true;

            // The win check runs only on hits that start a look, so a sixth hit that lands during
            // a look catches the player instead.
            if(hitCount >= 6)
            {
                ScriptManager sc = GM.GetComponent<ScriptManager>();
                sc.player.GetComponent<Animator>().SetTrigger("laugh");
                sc.LevelComplete();
            }
        }
        
        else
        {
            CatchPlayer();
        }
    }

    IEnumerator WaitForHit()
    {
        isTriggered = true;
        transform.rotation = Quaternion.identity;
        yield return new WaitForSeconds(3f);
        isTriggered = false;
    }

    void AngryLook()
    {
        print("laga");
        mySource.clip = exclaimedClip;
        mySource.Play();
        ToggleAnimation(false, "walk");
        exclaimObj.SetActive(true);
        StartCoroutine(WaitForAngryLook());
    }

    IEnumerator WaitForAngryLook()
    {
        yield return new WaitForSeconds(10f);
        exclaimObj.SetActive(false);
        // A catch during the ten-second look leaves the teacher stopped rather than walking again.
        if (isCaught) yield break;
        ToggleAnimation(true, "walk");
        spline.Resume();
        isLooking = false;
    }

    public void CatchPlayer()
    {
        print("pakra gaya");
        isCaught = true;
        spline.Stop();
        GetComponent<CatchPlayer>().enabled = true;
    }

    void SetCounter()
    {
        paperCountText.text = hitCount + " / 6";
    }

    void ToggleAnimation(bool currentState, string animName)
    {
        anim.SetBool(animName, currentState);
    }

    void StartCheering()
    {
        foreach(GameObject student in otherStudents)
        {
            student.GetComponent<Animator>().SetTrigger("cheer");
        }
    }
}
