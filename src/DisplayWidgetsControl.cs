/*
 * Overlay that destroys its own object when the first tk2d button is clicked; the handler is added
 * on enable and removed on disable. Start writes and reads the "Display" preference.
 */
using UnityEngine;



public class DisplayWidgetsControl : MonoBehaviour {
	public GameObject[] widgets;
	public tk2dUIItem[] buttons;
	
	private float time = 0.5f;
	
	void OnEnable()
	{
		buttons[0].OnClick += OnDestroyDisplay;
	}

	void OnDisable()
	{
		buttons[0].OnClick -= OnDestroyDisplay;
	}

	// Use this for initialization
	void Start () {
		PlayerPrefs.SetInt("Display",-1);
		
		if(PlayerPrefs.GetInt("Display",-1) == 1)
		{
			Destroy(this.gameObject);
		}
		else
		{
			PlayerPrefs.SetInt("Display",1);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	void OnGUI()
	{
 
	}
	
	void OnDestroyDisplay()
	{
		Destroy(this.gameObject);
	}
}
