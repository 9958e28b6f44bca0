/*
 * Fires the Animator trigger named by boolName once at start, unless the name is empty.
 */
using UnityEngine;

public class ChangeAnimationState : MonoBehaviour {

	public string boolName = string.Empty;

	void Start () {
		
		if (!string.IsNullOrEmpty (boolName)) 
		{
			ChangeAnimation ();
		}
	}
	
	void ChangeAnimation(){
		GetComponent<Animator> ().SetTrigger (boolName);
	}
	
}
