/*
 * Saves the object's starting scale on Start. It also defines two coroutines: loop waits deltaTime
 * and calls flash again and again, and flash logs two messages deltaTime apart.
 */
using System.Collections.Generic;

using System.Collections;
using UnityEngine;

public class FlashControlScale : MonoBehaviour {
	private int i = 5;
	public int flashSpeed = 10;               // 设置频率
	public float scale = 0.8f;
	public float deltaTime = 0.5f;
	public Vector3 localScale;

	void Start () {
		localScale = gameObject.transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {

	}

	IEnumerator loop(){
		while(true){
		yield return new WaitForSeconds(deltaTime*1);
		Debug.Log("Loop");
		flash();
		}
	}

	IEnumerator flash(){
		Debug.Log("scale");
		yield return new WaitForSeconds(deltaTime);
		Debug.Log("Local");
		yield return new WaitForSeconds(deltaTime);
	}
}
