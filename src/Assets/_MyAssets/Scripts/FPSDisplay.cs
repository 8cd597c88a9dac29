using UnityEngine;

public class FPSDisplay : MonoBehaviour {
	

	public float updateInterval = 0.5f;
	
	private float accum   = 0; // FPS accumulated over the interval
	private int   frames  = 0; // Frames drawn over the interval
	private float   timeleft; // Left time for current interval
	
	tk2dTextMesh FPSTextMesh;
	
	void Start()
	{
		timeleft = updateInterval;
		FPSTextMesh = GetComponent<tk2dTextMesh>();
	}
	
	void Update()
	{
		// Unscaled time, so the interval still runs out while the game is paused.
		timeleft -= Time.unscaledDeltaTime;
		// This is timeScale divided by the real frame time. At timeScale 1 and 0.02 s per frame it
		// adds 50.
		accum += Time.timeScale/Time.unscaledDeltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// display two fractional digits (f2 format)
			float fps = accum/frames;
			string format = System.String.Format("{0:F2} FPS",fps);
			
			FPSTextMesh.text = "FPS: " + format;
			
			if(fps < 10)
				FPSTextMesh.color = Color.red;
			else if(fps < 30)
				FPSTextMesh.color = Color.yellow;
			else
				FPSTextMesh.color = Color.green;
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}
}
