/*
 * Judges the unloading result. Its triggers mark goods named Good as inside or outside the area.
 * Each unpaused frame it recounts dropped goods and how many of them lie inside. More than five
 * dropped outside ends the game; ten dropped with at most five outside wins and spawns WinMenu.
 * Once isWin is set, the checks stop, so the menu appears only once.
 */
using UnityEngine;

public class UnloadAreaControl : MonoBehaviour {

	public int unloadCount;
	public int dropCount;
	public int inCarCount;
	public GameObject[] goodsArray;
	public int goodsArraySize;
	
	private static UnloadAreaControl instance = null;
	
	
	public static UnloadAreaControl GetInstance()
	{
		return instance;
	}
	

	// Use this for initialization
	void Start () {
		instance = this;
		unloadCount = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if (GameData.isWin){
		}
		else
		{
		if (GameData.isGameOver ||  GameData.isStop) 
		{
		}
		else
		{
			dropCount = 0;
			unloadCount = 0;
			if(goodsArray != null)
			{
				for (int i = 0; i < goodsArraySize; ++i)
				{
					// Every registered item must carry a GoodsControl.
					GoodsControl control = goodsArray[i].GetComponent<GoodsControl>();
					if (control.drop)
					{
						++dropCount;
						if(control.inUnloadArea)
						{
							++unloadCount;
						}
					}
				}
			}
			
			// For example, 10 dropped with 4 inside gives 6 outside, which is a loss even though
			// the drop count would otherwise win.
			if(dropCount - unloadCount > 5)
			{
				GameData.isGameOver = true;
			}
			else 
			{
				if(dropCount >= 10){
					GameData.isWin = true;

					GameObject parent = GameObject.Find("tk2dUIManager");
					GameObject menuUI = (GameObject)Instantiate(Resources.Load("Prefab/WinMenu"));
					menuUI.transform.parent = parent.transform;
				}
			}
		}
		}
    }
	
	void OnTriggerEnter(Collider other)
	{
		// Matches by the root object's name, so a hit on any child collider of a good still
		// counts.
		if (other.gameObject.transform.root.gameObject.name == "Good")
		{
			other.gameObject.transform.root.gameObject.GetComponent<GoodsControl>().inUnloadArea = true;
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.transform.root.gameObject.name == "Good")
		{
			other.gameObject.transform.root.gameObject.GetComponent<GoodsControl>().inUnloadArea = false;
		}
	}
	
}
