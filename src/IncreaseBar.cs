/*
 * Runs a button-mashing meter: Increase raises the slider, Update drains it by 0.3 per frame, and
 * reaching 22 triggers Released just once. Released sets stop, plays the taunt, starts the
 * villain's navigation and shows gameUI; a one-second coroutine then clears the grab, resets the
 * camera angle and hides this object and the slider's parent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;
 

public class IncreaseBar : MonoBehaviour
{

    public Slider sliderBar;
    public GameObject player;
    public GameObject villain;
    public GameObject gameUI;

    bool stop;
	
    //increasing slider when player hit button
	public void Increase(float val){

       // The check runs before val is added, so the release fires on the first call made once the
       // value already sits at 22 or above.
       if (sliderBar.value >= 22 && !stop)
        {
            Released();
        }
		sliderBar.value += val;
	}

    // Update is called once per frame
    void Update()
    {
		
		if (sliderBar.value > 0 && !stop) {
			sliderBar.value -= 0.3f;
		} 
		
    }

    void Released(){
    stop = true;
         
         print("han");
         player.GetComponent<Animator>().SetTrigger("taunt");
         StartCoroutine(WaitForTauntAction(1f));
         //npc start
         villain.GetComponent<NavMeshAgent>().enabled = true;
         villain.GetComponent<SphereCollider>().enabled= true;
        gameUI.SetActive(true);
    }

    IEnumerator WaitForTauntAction(float time)
    {
        yield return new WaitForSeconds(time);
        
            player.GetComponent<Animator>().SetBool("grabbed", false);
    GameObject.FindGameObjectWithTag("MainCamera").GetComponent<SmoothFollow>().angle = 0f;
        gameObject.SetActive(false);
        sliderBar.transform.parent.gameObject.SetActive(false);
    }
}
