/*
 * Runs a level-select strip that the player swipes sideways. The pages hang under pagesParent,
 * which follows the pointer while it is held and is then tweened to x =
 * -pageInterval*(currentPage-1); the current page is enlarged to scaleVector. During a drag, the
 * page nearest world x 0 becomes current. On release, a quick flick moves three pages forward or
 * back, and anything else snaps back to the current page. Escape on Android and the back button
 * both load the start screen.
 */
using ImobSDK;
using UnityEngine;

public class ChooseLevelControl : MonoBehaviour {

	public GameObject[] pages;
	
	public GameObject pagesParent;
	
	public float pageInterval = 3.5f;
	
	public Vector3 scaleVector ;
	
	public int currentPage = 0;
	
	private Vector3 begin;
	
	private Vector3 tempPos; 
	
	private bool isTouch = false;

    public tk2dUIItem b_Goback;

    public GameObject loadingPlayerPrefs;

	private float deltaTime = 0.05f;
	
	private int interval = 100;
	
	public float m_time = 0.4f;

    public static ChooseLevelControl instance = null;

    public static ChooseLevelControl GetInstance() {
        return instance;
    }

	void Start () {
        instance = this;
        b_Goback.OnClick += GameData.LoadStartSurface;
        GameData.loadingPlayerPrefs = loadingPlayerPrefs;
        Camera.main.audio.mute = !GameData.isOnBgm;
        Camera.main.audio.volume = GameData.bgmValue;
		pages[currentPage].transform.localScale = scaleVector;
		// Example: with currentPage 4 and pageInterval 3.5, the parent slides to x -10.5 over
		// m_time seconds.
		iTween.MoveTo(pagesParent,iTween.Hash("name","MovePagesParent", "position" , new Vector3(-pageInterval*(currentPage - 1),0 ,0) ,"time", m_time));
		// This tween on the control object supplies only its delay and oncomplete, so
		// FreshCurrentScale enlarges the page once the slide has finished.
		iTween.MoveTo(gameObject, iTween.Hash("delay" , m_time , "time", 0 , "oncomplete", "FreshCurrentScale"));
	}



	
	// Update is called once per frame
	void Update () {
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape)) {
			Application.LoadLevel ("StartSurface");	
		}
		if (Input.GetMouseButtonDown(0)) {
			begin = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			tempPos = pagesParent.transform.position;
			isTouch = true;
			deltaTime = 0.0f;
		}
		
		if (isTouch) {
			// The strip moves by the pointer's world x offset from the press point; y and z are
			// pinned to 0.
			pagesParent.transform.position = new Vector3( tempPos.x + (Camera.main.ScreenToWorldPoint(Input.mousePosition).x - begin.x)  , 0,0);
			pages[currentPage].transform.localScale = Vector3.one;
			// The old page is shrunk before the current page is picked again, so only one page
			// stays enlarged during a drag.
			currentPage = GetCurrentPage();
			pages[currentPage].transform.localScale = scaleVector;
			deltaTime += Time.deltaTime;
		}
		
		if (Input.GetMouseButtonUp(0)) {
			isTouch = false;
			// Only presses held 0.3 s or less count as flicks, and they must travel more than 0.5
			// world units; every other release snaps to the nearest page found during the drag.
			if (deltaTime <= 0.3f) {
				float deltaMove = Camera.main.ScreenToWorldPoint(Input.mousePosition).x - begin.x;				
				if (deltaMove > 0.5f) {
					PrePage();
				} else if (deltaMove < -0.5f) {
					NextPage();
				} else {
					if (pagesParent.GetComponent<iTween>() != null) {
						iTween.StopByName("MovePagesParent");
					}
					iTween.MoveTo(pagesParent,iTween.Hash("name","MovePagesParent", "position" , new Vector3(-pageInterval*(currentPage - 1),0 ,0) ,"time", m_time));
					iTween.MoveTo(gameObject, iTween.Hash("delay" , m_time , "time", 0 , "oncomplete", "FreshCurrentScale"));
				}
			} else {
				if (pagesParent.GetComponent<iTween>() != null) {
					iTween.StopByName("MovePagesParent");
				}
				iTween.MoveTo(pagesParent,iTween.Hash("name","MovePagesParent", "position" , new Vector3(-pageInterval*(currentPage - 1),0 ,0) ,"time", m_time));
				iTween.MoveTo(gameObject, iTween.Hash("delay" , m_time , "time", 0 , "oncomplete", "FreshCurrentScale"));
			}
		}
	}
	
	private void NextPage () {
		pages[currentPage].transform.localScale = Vector3.one;
		// Pages advance in steps of three, and the step is clamped to the last index. Example:
		// with 10 pages, page 8 goes to 9.
		if (currentPage < pages.Length - 3) {
			currentPage += 3;
		} else {
			currentPage = pages.Length - 1 ;
		}
		if (pagesParent.GetComponent<iTween>() != null) {
			iTween.StopByName("MovePagesParent");
		}
		
		iTween.MoveTo(pagesParent,iTween.Hash("name","MovePagesParent", "position" , new Vector3(-pageInterval*(currentPage - 1),0 ,0) ,"time", m_time));
		iTween.MoveTo(gameObject, iTween.Hash("delay" , m_time , "time", 0 , "oncomplete", "FreshCurrentScale"));
	}
	
	private void PrePage () {
		pages[currentPage].transform.localScale = Vector3.one;
		// Going back from page 3 or lower lands on 0, so page 4 goes to 1 but page 3 goes to 0.
		if (currentPage > 3) {
			currentPage -= 3;
		} else {
			currentPage = 0;
		}
		if (pagesParent.GetComponent<iTween>() != null) {
			iTween.StopByName("MovePagesParent");
		}
		iTween.MoveTo(pagesParent,iTween.Hash("name","MovePagesParent", "position" , new Vector3(-pageInterval*(currentPage - 1),0 ,0) ,"time", m_time));
		// Going back enlarges the page 0.2 s before the slide ends, earlier than the other moves
		// do.
		iTween.MoveTo(gameObject, iTween.Hash("delay" , m_time - 0.2f , "time", 0 , "oncomplete", "FreshCurrentScale"));
	}
	
	int GetCurrentPage() {
		// A linear search for the page closest to world x 0; on a tie the lower index wins because
		// the comparison is strict.
		float dis = Mathf.Abs(pages[0].transform.position.x);
		int nearest = 0;
		for (int i = 1;i<pages.Length;i++) {
			if (dis>Mathf.Abs(pages[i].transform.position.x)) {
				nearest = i;
				dis = Mathf.Abs(pages[i].transform.position.x);
			}
		}
		return nearest;
	}
	
	public void FreshCurrentScale() {
		Debug.Log("Fresh CurrentScale");
		pages[currentPage].transform.localScale = scaleVector;
	}

    void OnGUI() {


    }
}
