/*
 * Cycles three light objects in the order 0, 1, 2 and shows only the current one; index 0 reads as
 * red. Start doubles every duration once, and initTimeOffset lengthens only the first phase.
 */
using UnityEngine;

public class TrafficLightControl : MonoBehaviour {
	public GameObject[] lights;
	public int[] lightTimes;

	public int currentLightIndex = 1;
	public float lightLeftTime;

	public float initTimeOffset;
	
	public bool RedLightState {
		get {
			if(currentLightIndex == 0) {
				return true;
			}
			return false;
		}
	}
	
	void Start () {
		for(int i=0;i<3;i++) {
			lights[i].SetActive(false);
		}
		for(int k = 0;k<lightTimes.Length;k++) {
			lightTimes[k] *= 2;
		}
		initTimeOffset *=2;
		
		lightLeftTime = lightTimes[currentLightIndex]+initTimeOffset;
		lights[currentLightIndex].SetActive(true);

	}
	void Update () {
		lightLeftTime -= Time.deltaTime;
		if(lightLeftTime<0) {
			lights[currentLightIndex].SetActive(false);
			currentLightIndex ++;
			// Wraps from index 2 back to red.
			currentLightIndex %= 3;
			lightLeftTime = lightTimes[currentLightIndex];
			lights[currentLightIndex].SetActive(true);
		}
	}
}
