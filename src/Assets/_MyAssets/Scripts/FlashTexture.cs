/*
 * Shows the FlashTexObject overlay for a given number of seconds from a coroutine;
 * FlashCustomColor also tints it and afterwards restores the colour Start cached.
 */
using UnityEngine;
using System.Collections;

public class FlashTexture : MonoBehaviour {
	
	public GameObject FlashTexObject;
	
	private Color OriginalColor;
	
	// Use this for initialization
	void Start () {
	
		FlashTexObject.SetActive(false);
		
		OriginalColor = FlashTexObject.GetComponent<tk2dSprite>().color;		
	}
	
	public IEnumerator Flash(float seconds)
	{				
		// Real time keeps the flash length fixed even when timeScale is zero or slowed.
		float StartTime = Time.realtimeSinceStartup;
		
		FlashTexObject.SetActive(true);
		
		while(Time.realtimeSinceStartup < StartTime + seconds)
		{
			yield return null;
		}
		
		FlashTexObject.SetActive(false);		
	}
	
	public IEnumerator FlashCustomColor(float seconds, Color flashColor)
	{				
		float StartTime = Time.realtimeSinceStartup;
		
		FlashTexObject.SetActive(true);
		
		FlashTexObject.GetComponent<tk2dSprite>().color = flashColor;
		
		while(Time.realtimeSinceStartup < StartTime + seconds)
		{
			yield return null;
		}
		
		FlashTexObject.SetActive(false);
		// OriginalColor comes from Start, so a call made before Start runs restores the default
		// colour.
		FlashTexObject.GetComponent<tk2dSprite>().color = OriginalColor;
	}
}
