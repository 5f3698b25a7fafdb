/*
 * Drives the conveyor that feeds goods. StartTransmit runs only once and turns on its camera and
 * GameMain's transmit mode. Then each unpaused frame scrolls the belt texture and spawns one goods
 * prefab at a time: needGoods is cleared on spawning and set again when that item leaves contact
 * with the belt. Each item is logged in UnloadAreaControl. After goodsCount items the next request
 * stops the conveyor. A car hitting the belt ends the game.
 */
using UnityEngine;


public class TransmissionControl : MonoBehaviour {

	public Camera transmissionCamera;
	public Material belt;
	public float speed;
	public bool inMoving;
	public GameObject[] goodsGameObject;
	public int objectIndex;
	public GameObject movingGameObject;
	public Vector3 goodslocalPosition;
	public Vector3 velocitySpeed;
	public string goodsName;
	public PhysicMaterial newMaterial;
	public int goodsCount = 10;

	/// <summary>
	/// Set in Start, so GetInstance returns null until this component has started.
	/// </summary>
	private static TransmissionControl instance = null;
	private bool needGoods = true;
	private bool hasTransmit;
	 public string[] nameList = new string[4]{"Box", "Stone", "Bag", "Pipe"};
	private Vector2 offset = Vector2.zero;
	
	public static TransmissionControl GetInstance()
	{
		return instance;
	}
	

	public void StartTransmit()
	{
		if (!hasTransmit)
		{
			inMoving = true;
			hasTransmit = true;
			transmissionCamera.gameObject.active = true;
			GameMain.GetInstance().BeginTransmit();
		}
	}
	public void StopTransmit()
	{
		inMoving = false;
		transmissionCamera.gameObject.active = false;
		GameMain.GetInstance().EndTransmit();
	}

	// Use this for initialization
	void Start () {
		instance = this;

		// Five levels share each good: levels 1 to 5 use Box and 6 to 10 use Stone, so
		// currentLevel must stay between 1 and 20.
		goodsName = nameList[(GameData.currentLevel - 1)/5];

		inMoving = false;
		transmissionCamera.gameObject.active = false;
		belt.mainTextureOffset = offset;
		goodsGameObject = GameObject.FindGameObjectsWithTag("Goods");
		objectIndex = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if (GameData.isStop)
		{
		}
		else
		{
			if (inMoving)
			{
				// The belt texture scrolls by speed each frame, so its visual speed depends on
				// frame rate.
				offset.x += speed;
				belt.mainTextureOffset = offset;
				if(needGoods)
				{
					if(objectIndex < goodsCount)
					{
						movingGameObject = (GameObject)Instantiate(Resources.Load("Prefab/" + goodsName));
						
						movingGameObject.transform.parent = transform;
						movingGameObject.transform.localPosition = goodslocalPosition;
						movingGameObject.transform.localRotation = Quaternion.Euler(0,movingGameObject.transform.localRotation.eulerAngles.y, 340);
						// Parenting to the belt only sets the spawn point relative to it;
						// detaching then lets the item move on its own in world space.
						movingGameObject.transform.parent = null;
						// The name must equal goodsName because OnCollisionExit matches on it.
						movingGameObject.name = goodsName;
						movingGameObject.rigidbody.constraints = RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionZ;
						needGoods = false;
						// goodsArray must have at least goodsCount slots, and goodsArraySize then
						// bounds UnloadAreaControl's loop to filled slots only.
						UnloadAreaControl.GetInstance().goodsArray[objectIndex] = movingGameObject;
						++objectIndex;
						UnloadAreaControl.GetInstance().goodsArraySize = objectIndex;

					}
					else
					{
						movingGameObject = null;
						StopTransmit();
					}
				}
				
				if (movingGameObject != null)
				{
					// The current item is pushed at velocitySpeed every frame until it leaves the
					// belt and releases its constraints.
					movingGameObject.rigidbody.velocity = velocitySpeed;
				}
			}
		}
	}
	

	
	void OnTransmitObject()
	{
		
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.name =="Car")
		{
			GameData.isGameOver = true;
			if (GameData.isOnSound)
			{
				audio.volume = GameData.soundValue;
				audio.Play();
			}
			Handheld.Vibrate();
		}
	}
	
	void OnCollisionExit(Collision collisionInfo)
	{
		if(collisionInfo.gameObject.name == goodsName)
		{
			if (movingGameObject != null)
			{
				movingGameObject.rigidbody.freezeRotation = false;
				movingGameObject.transform.parent = null;
				movingGameObject.collider.material = newMaterial;
				movingGameObject.rigidbody.constraints = RigidbodyConstraints.None;
				// Once renamed to Good, the item can be detected by UnloadAreaControl's triggers,
				// and later belt exits no longer match goodsName.
				movingGameObject.name = "Good";
			}

			needGoods = true;
		}
	}
}
