using UnityEngine;

/// <summary>
/// Writes a log line on every frame while it is active.
/// </summary>
public class LoadingWidgetInstance : MonoBehaviour
{

    public GameObject loadingPlayerPrefs;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        Debug.Log("Update Instantiate");
    }
}
