/*
 * Holds the wheel colliders, lights, engine sound, camera and tuning values of a car that GameMain
 * drives. On wake it renames its object to "Car", which is the name GameMain and DongtaiBody look
 * for.
 */
using UnityEngine;

public class Car : MonoBehaviour {
    public WheelCollider wfl, wfr, wbl, wbr;
    public Light rightLight, leftLight;

    public float nowCarBreakToque;
    public AudioSource motoSound;
    public float maxSteer = 30;
    public float maxMoto = 10;
    public float carBreakToque = 5;
    public GameObject godPoint;
    public Camera fistCamera;
	// Use this for initialization
	void Awake () {
        gameObject.name = "Car";
	}

    void Start() {
        nowCarBreakToque = carBreakToque;
    }
	
	// Update is called once per frame
	void Update () {


	}

}
