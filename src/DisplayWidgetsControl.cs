/*
 * Shows a two-step notice on the first run only. Start destroys the object if the "Display"
 * PlayerPrefs flag is already 1, and otherwise sets it. The first button press swaps the first
 * widget for the second and relabels the button "OK"; the next press destroys the object.
 */
using UnityEngine;

public class DisplayWidgetsControl : MonoBehaviour {
    public GameObject[] widgets;
    public tk2dUIItem[] buttons;
    public tk2dTextMesh buttonTextMesh;

    private float time = 0.5f;

    void OnEnable() {
        buttons[0].OnClick += OnDestroyDisplay;
    }

    void OnDisable() {
        buttons[0].OnClick -= OnDestroyDisplay;
    }

    void Start() {
        if (PlayerPrefs.GetInt("Display", -1) == 1) {
            DestroyObject(this.gameObject);
        } else {
            PlayerPrefs.SetInt("Display", 1);
        }
    }

    void Update() {

    }

    void OnGUI() {

     
    }

    void OnDestroyDisplay() {
        // A scale of exactly 1 on x marks the first step as still showing.
        if (widgets[0].transform.localScale.x == 1f) {
            widgets[0].transform.localScale = Vector3.zero;
            widgets[1].transform.localScale = Vector3.one;
            buttonTextMesh.text = "OK";
            buttonTextMesh.Commit();
        } else {
            DestroyObject(this.gameObject);
        }
    }
}
