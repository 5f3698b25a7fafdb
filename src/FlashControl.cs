using UnityEngine;


public class FlashControl : MonoBehaviour {
	
	private int i = 5;
	
	public int FlashSpeed = 10;               // 设置频率
		
    void Start () {
	
	}

    /// <summary>
    /// Hides the renderer at count 0 and shows it at FlashSpeed/2, cycling every FlashSpeed frames.
    /// </summary>
    void Update () {
		if(i == 0){
			gameObject.renderer.enabled = false;
		}else if(i == FlashSpeed/2){
			gameObject.renderer.enabled = true;
		}
		i++;
		// FlashSpeed must be nonzero, or the modulo throws.
		i = i%FlashSpeed;
	}

	
}
