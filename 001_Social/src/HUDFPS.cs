using UnityEngine;

public class HUDFPS : MonoBehaviour
{
	public float updateInterval = 0.5f;
	
	private float accum   = 0; // FPS accumulated over the interval
	private int   frames  = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval

	void Start()
	{
		// Needs a GUIText on this object; without one the component disables itself.
		if( !guiText )
		{
			enabled = false;
			return;
		}
		timeleft = updateInterval;  
	}

	void Update()
	{
		timeleft -= Time.deltaTime;
		// Averages per-frame rates scaled by timeScale: at 60 fps with timeScale 0.5 each frame
		// adds 30.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// display two fractional digits (f2 format)
			float fps = accum/frames;
			string format = System.String.Format("{0:F2} FPS",fps);
			guiText.text = format;
			
			if(fps < 10)
				guiText.material.color = Color.red;
			else if(fps < 30)
				guiText.material.color = Color.black;
			else
				guiText.material.color = Color.blue;
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}
}
