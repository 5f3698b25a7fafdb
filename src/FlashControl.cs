/*
 * Blinks the renderer, turning it off when the counter wraps to 0 and on again at half of
 * FlashSpeed.
 */
using UnityEngine;


public class FlashControl : MonoBehaviour {
	
	private int frameCount = 5;
	
	public int FlashSpeed = 10;               // 设置频率
		
    void Start () {
	
	}

    void Update () {
		if(frameCount == 0){
			gameObject.renderer.enabled = false;
		}else if(frameCount == FlashSpeed/2){
			gameObject.renderer.enabled = true;
		}
		frameCount++;
		// With FlashSpeed 10, the renderer is off for counts 0 to 4 and on for 5 to 9.
		frameCount = frameCount%FlashSpeed;
	}

	
}
