/*
 * Loads the scene named "main" asynchronously, and until it finishes shows the progress on a bar
 * and a percent label each frame.
 */
using UnityEngine;
using System.Collections;

public class LoadingControl : MonoBehaviour
{
    public UILabel percentLabel;
    public GameObject gaugebarObject;
	
	private float ProgressPercent {
		// Scales the bar along x only, from 0 (empty) to 1 (full).
		set { gaugebarObject.transform.localScale = new Vector3(value, 1, 1); }
	}
	
	// Use this for initialization
	void Start ()
	{
		StartCoroutine ("StartLoad", "main");
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public IEnumerator StartLoad (string strSceneName)
	{
		AsyncOperation async = Application.LoadLevelAsync (strSceneName);
		while (!async.isDone) {
			// A progress of 0.456 becomes 45.6, rounds to 46 and shows as "Loading : 46%".
			float progress = async.progress * 100;
            int pRounded = Mathf.RoundToInt(progress);
            ProgressPercent = async.progress;
            percentLabel.text = string.Format("Loading : {0}%", pRounded);
			yield return true;
		}
        Debug.Log("------------------<<<Loading end>>>----------------------------");
	}
}
