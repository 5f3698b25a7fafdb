using UnityEngine;
using System.Collections;

/// <summary>
/// Loading screen: loads the scene named in the static changeSceneName and shows its progress.
/// </summary>
public class changeScene : MonoBehaviour {

	public static string changeSceneName = "sad";

	private AsyncOperation async;

	public tk2dTextMesh text;
	// Use this for initialization
	void Start () {
		StartCoroutine(loadScene());
	}

	IEnumerator loadScene()
	{
		async = Application.LoadLevelAsync (changeSceneName);
		yield return async;
	}
	 
	// Update is called once per frame
	void Update () {
		// Until Start has run async is null, so Update must not come first.
		text.text = "" + async.progress;
		text.Commit ();
	}
}
