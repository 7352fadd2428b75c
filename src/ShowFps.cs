using UnityEngine;
using UnityEngine.UI;

public class ShowFps : MonoBehaviour
{
	public	bool	showFps = true;
	public	float	updateInterval = 0.5f;
	
	public	float	size=40f;
	public	float	InitSize=40f;

	float	accum=0.0f; // FPS accumulated over the interval
	int		frames=0; // Frames drawn over the interval
	float	timeleft; // Left time for current interval
	public int	FramesCount;
	
	public	Text    fpsText;
	public	string	fpsStr;

	void	Start()
	{

		if (showFps == false)
		{
			gameObject.SetActive(false);
			return;
		}


		
		
		// With neither a legacy GUIText nor a UI Text there is nothing to draw into, so updating
		// stops.
		if( guiText==null&&fpsText==null)
		{
			enabled = false;
			return;
		}
		// Font size scales with screen width against an 800-pixel reference, e.g. 1600 wide with
		// InitSize 40 gives 80.
		size=Screen.width*InitSize/800;

		if(guiText!=null) {
			guiText.fontSize=(int)size;
		}else if(fpsText!=null) {
			fpsText.text=string.Empty;
		}
		
		timeleft = updateInterval;

		// Kept across scene loads so the counter survives reloads.
		DontDestroyOnLoad(transform.gameObject);	
	}
	

	void	Update()
	{
		timeleft -= Time.deltaTime;
		// Sums per-frame rates weighted by TimeManager.scale; dividing by frames at the end of the
		// interval gives the average.
		accum +=TimeManager.scale/ Time.deltaTime;
		++frames;
		size=Screen.width*InitSize/800;
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// display two fractional digits (f2 format)
			fpsStr = "FPS"+(accum/frames).ToString("f2");
			
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
		if(guiText!=null) {
			guiText.fontSize=(int)size;
			guiText.text=fpsStr;
		}else if(fpsText!=null) {
			fpsText.text=fpsStr;
		}
	}
}
