using UnityEngine;
using LHToolkit.Misc;

namespace LHToolkit
{
	public class LHContainer: MonoBehaviour
	{
		// Transform of the lock game object
		public Transform lockObj;
		public GameObject GM;
		// Check if the container is locked or not
		public bool locked = true;
		
		// To show the container captions we use the OnGui()
		// basically a caption will be displayed in the middle of the screen if the player is near the object.
		// Caption will display in the middle of the screen 
		// Caption to display when the container is locked
		public string lockedCaption = "Locked Door";
		// Caption to display when the container is open
		public string unlockedCaption = "Open Door";
		// GUI caption width
		public float captionWidth = 300;
		// GUI caption height
		public float captionHeight = 100;
		// GUI skin to be used or caption
		public GUISkin guiSkin;
		
		// Activator options
		// Tag of the activator object
		public string activatorTag = "Player";
		// Activator object
		public GameObject activator;
		// Default activate key
		public string activateButton = "Fire1";
		// Animation to play when the container is not locked and button is down.
		public string activateAnimation = "Take 001";
		// Sounds to be played when the container is locked or activated
		public AudioClip soundLocked;
		public AudioClip soundActivate;
		
		//You can assign a message to be sent to an object when the container is activated
		[System.Serializable]
		public class ActivateFunctions
		{
			public Transform Reciever;
			public string FunctionName;
		}
		
		public ActivateFunctions[] activateFunctions;
		internal bool activatorDetected;
		
		[System.Serializable]
		public class FailFunctions
		{
			public Transform reciever;
			public string functionName;
		}
		
		public FailFunctions[] failFunctions;
		
		public float detectDistance = 3;
		public float detectAngle = 180;
		
		// To use the container locked area you can pass a tool as a 
		// key to unlock, i.e. lockpick, you can then open lockpicking game.
		// if tool is not required leave the toolRequired attribute blank and
		// the contained will just unlock after play activates the object.
		
		// The required key or tool to unlock the container area
		internal string requiredTool = string.Empty;
		// The index of the required key or tool in player's inventeroy
		internal int requiredToolIndex;
		// Index of the clicked container
		internal int index;
		
		// Controls type
		private string controlsType = string.Empty;
		
		private float timeSinceTap;

		/// <summary>
		/// This value is static and is shared by every container.
		/// </summary>
		public static int picksLeft = 20;

		public void Start()
		{
			print (activator);
			// Check the object lock type and assign the required tool
			if (lockObj)
			{
				// The first lock component found, in the order LHLock, LHSafeLock, LHBombLock,
				// LHPanelLock, supplies the tool. If none is found, requiredTool stays empty and
				// CheckRequiredTool always returns true.
				if (lockObj.GetComponent<LHLock>())
					requiredTool = lockObj.GetComponent<LHLock>().requiredTool;
				else if (lockObj.GetComponent<LHSafeLock>())
					requiredTool = lockObj.GetComponent<LHSafeLock>().requiredTool;
				else if (lockObj.GetComponent<LHBombLock>())
					requiredTool = lockObj.GetComponent<LHBombLock>().requiredTool;
				else if (lockObj.GetComponent<LHPanelLock>())
					requiredTool = lockObj.GetComponent<LHPanelLock>().requiredTool;
			}
		}
		 
		public void Update()
		{
			if (activatorDetected)
			{
				if (controlsType == "android" || controlsType == "iphone")
				{
					print ("nhe");
					// Use double tap to activate on mobile platform
					if (Input.touchCount > 0)
					{	
						// Double tap
						
						if (Input.GetTouch(0).phase == TouchPhase.Began)
							timeSinceTap = Time.time;
						
						// This fires on a single quick tap. For example, a touch that begins at
						// 5.00 s and ends at 5.25 s activates, but one that ends at 5.40 s does
						// not.
						if (Input.GetTouch(0).phase == TouchPhase.Ended && ((Time.time - timeSinceTap < 0.30f)))
							Activate();	
					}
				}
				else 
				{
					// Only emptiness of activateButton is checked, and mouse button 0 is what
					// triggers. If it is empty, Activate runs every frame while the activator is
					// detected.
					if (!string.IsNullOrEmpty (activateButton))
					{
						if(Input.GetMouseButtonDown(0)){
							print ("han");
							Activate();	
						}
					}
					else
						Activate();
				}
			}
		}
		
		// Called when a collider enters the trigger
		public void OnTriggerEnter(Collider other)
		{
			// The comparison uses the assigned activator's tag, not activatorTag, so activator
			// must be set or this throws.
			if (other.tag == activator.tag)
				activatorDetected = true;
		}

		public void OnTriggerExit(Collider other)
		{
			if (other.tag == activator.tag)
				activatorDetected = false;	
		}
		
		public void ManualActivate()
		{
			// Marks the activator as present without a trigger, so the next Update handles input
			// as if in range.
			activatorDetected = true;
		}
		
		
		/// <summary>
		/// Nothing happens while the animation is already playing, so repeated calls cannot restart
		/// it. The sound plays only alongside a fresh start.
		/// </summary>
		public void AnimateContainer()
		{
			// Play normal animation
			if (GetComponent<Animation>() && !GetComponent<Animation>().isPlaying)
			{
				if (activateAnimation != string.Empty)
				{
					GetComponent<Animation>().Play(activateAnimation);
				}
				else
					GetComponent<Animation>().Play();
				
				// Play activation sound
				if (soundActivate)
				{
					GetComponent<AudioSource>().PlayOneShot (soundActivate);
				}
}		
		
		}
		
		public void FailActivate()
		{
			foreach (FailFunctions FF in failFunctions)
			{
				if (FF.reciever && !string.IsNullOrEmpty (FF.functionName))
					FF.reciever.SendMessage(FF.functionName);
			}
		}
		
		public void OnGUI()
		{
			GUI.skin = guiSkin;

			GUIStyle style = new GUIStyle ();
			style.fontSize = 40;
			style.normal.textColor = Color.white;

			if (activatorDetected)
			{
				// If object is locked show lockedCaption
				if (locked)
				{
					// The caption is centred on screen. At 1920x1080 with a 300x100 caption, it is
					// drawn at x 810, y 490. The second label below it starts at y 590.
					GUI.Label (new Rect (Screen.width * 0.5f - captionWidth * 0.5f , Screen.height * 0.5f - captionHeight * 0.5f,
						                   captionWidth, captionHeight), lockedCaption, style);
					if (requiredTool != string.Empty)
					{
						// OnGUI can run several times per frame, and each call also rewrites the
						// lock's requiredToolIndex as a side effect.
						if(CheckRequiredTool())
						{
							if (!string.IsNullOrEmpty (activateButton) && lockObj)
							{
								GUI.Label(new Rect(Screen.width * 0.5f - captionWidth * 0.5f, Screen.height * 0.5f + captionHeight * 0.5f, 
								                   captionWidth, captionHeight), "Touch to ruin circuit", style);
							}
						}
						
						else
							if (!string.IsNullOrEmpty (activateButton) && lockObj)
							{
								GUI.Label(new Rect(Screen.width * 0.5f - captionWidth * 0.5f, Screen.height * 0.5f + captionHeight * 0.5f, 
								                   captionWidth, captionHeight), "You don't have " + requiredTool, style);
							}
					}
				}
				// If object is not locked show unlockedCaption
				else
					GUI.Label (new Rect (Screen.width * 0.5f - captionWidth * 0.5f, Screen.height * 0.5f - captionHeight * 0.5f,
						                   captionWidth, captionHeight), unlockedCaption, style);
			}
		}
		
		// Called to activate the container
		public void Activate()
		{
			// If the container is locked check for lock type
			if (locked)
			{
				print ("yo");
				// If the container has a lock object
				if (lockObj)  
				{
					// Don't show the caption
					activatorDetected = false;
					
					// Check that the activator object is active
					if (activator.activeSelf)
					{	
						// Check if the activator have the tool to open the lock
						if (CheckRequiredTool ())
						{
							// Instantiate the lock object
							Transform lock_ = Instantiate (lockObj, activator.transform.position - new Vector3 (0,10,0), Quaternion.identity);
							
							// Assign the parent and activator info to the lock
							if (lock_.GetComponent<LHLock>())
							{
								// The spawned lock needs its parent and activator. The component
								// order matches the one in Start.
								lock_.GetComponent<LHLock>().lockParent = this.transform;
								lock_.GetComponent<LHLock>().activator = activator;
							}
							else if (lock_.GetComponent<LHSafeLock>())
							{
								lock_.GetComponent<LHSafeLock>().lockParent = this.transform;
								lock_.GetComponent<LHSafeLock>().activator = activator;
							}
							else if (lock_.GetComponent<LHBombLock>())
							{
								lock_.GetComponent<LHBombLock>().lockParent = this.transform;
								lock_.GetComponent<LHBombLock>().activator = activator;
							}
							else if (lock_.GetComponent<LHPanelLock>())
							{
								lock_.GetComponent<LHPanelLock>().lockParent = this.transform;
								lock_.GetComponent<LHPanelLock>().activator = activator;
							}

							// Control passes to the lock puzzle. With this script disabled, Update
							// and OnGUI stop and the container cannot activate again until it is
							// re-enabled.
							GM.GetComponent<ScriptManager>().TogglePlayerThings(false);
							GM.GetComponent<ScriptManager>().gameUIContainer.SetActive(false);
							GM.GetComponent<ScriptManager>().isMixingInLab = true;

							// Disable this script
							this.enabled = false;
						}
						// Activator does not have the required tool
						else
						{
							print ("You don't have any " + requiredTool);
							// Detection is restored so the caption stays and the player can retry.
							// An AudioSource on this object is required.
							activatorDetected = true;
							GetComponent<AudioSource>().PlayOneShot (soundLocked);
						}
					}
				}
				// If the container can't be unlocked
				else
				{
					print ("This container can't be unlocked");
					GetComponent<AudioSource>().PlayOneShot (soundLocked);
				}
			}
			// Container is not locked just activate it
			else
			{
				// Entries with no receiver or a null function name are skipped.
				foreach (ActivateFunctions AF in activateFunctions)
				{
					if (AF.Reciever && AF.FunctionName != null)
						AF.Reciever.SendMessage (AF.FunctionName);
				}
			}
		}

		/// <summary>
		/// Returns true when no tool is required. Returns false when a tool is required but there
		/// is no lockObj or no stocked slot.
		/// </summary>
		public bool CheckRequiredTool ()
		{
			bool toContinue = false;
			
			if (requiredTool != string.Empty)
			{
				if (lockObj)
				{
					// Get the player inventory component
					LHInventory inventory_ = activator.GetComponent<LHInventory>();
					// Loop throgh the inventor to find the required tool
					
					for(int i = 0; i < inventory_.inventory.Length; i++)
					{
						// If the tool was found the activator has the tool
						if (inventory_.inventory[i].tool == requiredTool && inventory_.inventory[i].count > 0)
						{
							// The loop does not stop at a match, so the last inventory slot
							// holding the tool with a count above zero sets requiredToolIndex.
							// LHLock and LHPanelLock store it in a static field shared by all
							// instances. The other two store it on the lockObj component, not on
							// the spawned lock.
							toContinue = true; // Activator has the required tool
							
							// Assign the tool index to the lock 
							if (lockObj.GetComponent<LHLock>())
								LHLock.requiredToolIndex = i;
							else if (lockObj.GetComponent<LHSafeLock>())
								lockObj.GetComponent<LHSafeLock>().requiredToolIndex = i;
							else if (lockObj.GetComponent<LHBombLock>())
								lockObj.GetComponent<LHBombLock>().requiredToolIndex = i;
							else if (lockObj.GetComponent<LHPanelLock>())
								LHPanelLock.requiredToolIndex = i;
						}
					}
				}
				// No lock object is present
				else 
				{
					toContinue = false;	
				}	
			}
			// No Tool is required just activate
			else 
			{
				toContinue = true;	
			}
			
			return toContinue;
		}		
	}
}
