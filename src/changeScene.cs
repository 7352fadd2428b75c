/*
 * Loads the scene named in the static changeSceneName asynchronously and shows the raw 0-to-1
 * progress in its text each frame.
 */
using UnityEngine;
using System.Collections;

public class changeScene : MonoBehaviour
{

    public static string changeSceneName = "sad";
    void Start()
    {
        StartCoroutine(loadScene());
    }
    AsyncOperation async;
    public tk2dTextMesh text;
    IEnumerator loadScene()
    {
        async = Application.LoadLevelAsync(changeSceneName);
        yield return async;
    }

	// Update is called once per frame
	void Update ()
    {
        text.text = "" + async.progress;
        text.Commit();
	}
}
