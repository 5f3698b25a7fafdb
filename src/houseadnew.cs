using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic; // Needed for lists and dictionaries (run-time storage containers)
[AddComponentMenu("NGUI/Interaction/Button")]
public class houseadnew : UIButtonColor
{
	public int timer = 0;
	public bool destroyads = false;
	
	private Texture2D bannerimg;
	private string bannerurl;
	private bool loadedinfo = false;
	private float ratioscale;
	
	///////////////////////////////////////
	// Information on the new scaled object
	///////////////////////////////////////
	private float newObjectWidth;
	private float newObjectHeight;
	
	private string bannerid="YOUR_BANNER_ID";
	/////////////////////////////////
	// The native banner dimensions
	/////////////////////////////////
	
	public int bwidth=200;
	public int bheight=166;
	public float bxp=0.75f;
	public float byp=0.4f;

	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	void Start(){
		// Set a new gameobject name
		gameObject.transform.parent.transform.parent.transform.parent.transform.parent.name="housead";
		
		// Start the ad loader function below
		StartCoroutine(loadbanner());
	} // End of Start
	void OnClick(){
		print("click");
		StartCoroutine(makeclick());
		
	}
	
	//////////////////////////////////////////
	// Loading the banner
	//////////////////////////////////////////
	
	IEnumerator loadbanner(){
		print(" loadhttp://ads.example/md.request.php?s="+bannerid +"&o=YOUR_CLIENT_ID&rt=android_app&u=Mozilla&o2=null&t=0&connection_type=null&listads=&c.mraid=1&sdk=banner&u_wv=MozillaAndroid");
		WWW www = new WWW("http://ads.example/md.request.php?s="+bannerid +"&o=YOUR_CLIENT_ID&rt=android_app&u=Mozilla&o2=null&t=0&connection_type=null&listads=&c.mraid=1&sdk=banner&u_wv=MozillaAndroid");
		yield return www;

		// The reply must hold at least three parts split by -vg-: the second is the click link and
		// the third the image address. Any other reply leaves the banner unloaded.
		string[] arr=www.text.Split(new string[]{"-vg-"}, StringSplitOptions.None);
		if (arr.Length < 3) yield break;
		bannerurl=arr[1];
		// return the banner using the banner url
		www = new WWW(arr[2]);
		// Set the download banner size; a reload reuses the same texture
		if (bannerimg == null) bannerimg = new Texture2D(300, 250, TextureFormat.DXT1, false);
		yield return www; 
		// Load the banner
		www.LoadImageIntoTexture(bannerimg); 
		
		print("start "+Screen.width);
		newObjectWidth = bwidth;
		newObjectHeight = bheight;
		// Tell the above called func that it can display the banner
		loadedinfo=true;
		
		print("loadbanner");
		// Load the banner in ad space
		
			gameObject.GetComponent<UITexture>().mainTexture = bannerimg;
	}
	
	/////////////////////////////
	// Called on button click
	/////////////////////////////
	IEnumerator makeclick(){
		// The link is only opened if the reply is an absolute http or https address.
		WWW www = new WWW(bannerurl+"&givelink=1");
		yield return www;
		if (IsWebUrl(www.text))
		{
			Application.OpenURL(www.text);
		}
		
		// A new banner is loaded five seconds after each click, whether or not a link was opened.
		StartCoroutine(loadnewbanner());
	}
	//////////////////////////
	// Load new banner after 5 seconds
	/////////////////////////
	IEnumerator loadnewbanner(){
		yield return new WaitForSeconds(5);
		StartCoroutine(loadbanner());
	}

	private static bool IsWebUrl(string link)
	{
		Uri uri;
		return Uri.TryCreate(link, UriKind.Absolute, out uri)
			&& (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
	}
} // End of Overall Script
