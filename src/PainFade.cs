/*
 * Shows a screen overlay in one colour that fades from opaque to clear. Each enabling builds a 1x1
 * texture of that colour on a GUITexture added to this object and runs a fade coroutine. The plain
 * version then frees the texture and deactivates the object, and the tinted version destroys the
 * object.
 */
using System.Collections;

using UnityEngine;

public class PainFade : MonoBehaviour
{
	[HideInInspector]
	public GameObject painFadeObj;


	void OnEnable ()
	{
		painFadeObj = this.gameObject;
		
		FadeIn(Color.black, 2f);
	}

	public void FadeIn (Color color, float fadeLength)
	{
		Texture2D tempTexture = new Texture2D(1, 1);
						
		tempTexture.SetPixel (0, 0, color);
		tempTexture.Apply ();
		
		painFadeObj.layer = 14;
		painFadeObj.AddComponent<GUITexture>();
		// x and y of 0.5 centre the GUITexture in viewport space.
		painFadeObj.transform.position = new Vector3(0.5f, 0.5f, 1000f);
		painFadeObj.GetComponent<GUITexture>().texture = tempTexture;
		
		StartCoroutine (DoFade (fadeLength, true));
	}
	
	//just like above but you can change texture(image)
	public void FadeIn (Color color, Texture2D fadeTexture, float fadeLength)
	{
		fadeTexture.SetPixel (0, 0, color);
		fadeTexture.Apply ();
		
		painFadeObj.layer = 14;
		painFadeObj.AddComponent<GUITexture>();
		painFadeObj.transform.position = new Vector3(0.5f, 0.5f, 1000f);
		painFadeObj.GetComponent<GUITexture>().texture = fadeTexture;
		
		StartCoroutine (DoFade (fadeLength, true, color.a));
	}
	
	IEnumerator DoFade (float fadeLength, bool destroyTexture)
	{
		Vector4 tempColorVec = GetComponent<GUITexture>().color;
		tempColorVec.w = 0f;
		GetComponent<GUITexture>().color = tempColorVec;
		
		float time = 0f;
		
		while (time < fadeLength)
		{
			time += Time.deltaTime;
			
			// InverseLerp with its ends swapped runs alpha from 1 down to 0: with fadeLength 2 and
			// time 0.5 it gives (0.5-2)/(0-2) = 0.75, and once time passes fadeLength it clamps to
			// 0.
			tempColorVec.w = Mathf.InverseLerp (fadeLength, 0, time);
			
			GetComponent<GUITexture>().color = tempColorVec;
			
			yield return 0;
		}
		
		if (destroyTexture)
		{
			Destroy (GetComponent<GUITexture>().texture);
		}
		
		this.gameObject.SetActive(false);
	}
	
	IEnumerator DoFade (float fadeLength, bool destroyTexture, float alpha)
	{
		Color tempColor = GetComponent<GUITexture>().color;
		tempColor.a = 0f;
		GetComponent<GUITexture>().color = tempColor;
		
		alpha = Mathf.Clamp01 (alpha);
		
		float time = 0f;
		
		while (time < fadeLength)
		{
			time += Time.deltaTime;
			
			// The clamped alpha caps the starting opacity, so a colour with alpha 0.5 fades from
			// 0.5 to 0.
			tempColor.a = Mathf.InverseLerp (fadeLength, 0, time) * alpha;
			
			GetComponent<GUITexture>().color = tempColor;
			
			yield return 0;
		}
		
		Destroy (this.gameObject);
	}
}
