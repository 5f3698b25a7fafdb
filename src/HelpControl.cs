/*
 * Runs a swipe-paged help screen. While the pointer is held, pagesParent follows it horizontally.
 * On each of those frames, the page whose x is closest to zero becomes current and its dot is lit.
 * On release, a flick lasting 0.3 s or less that moves more than 0.5 world units turns one page
 * with iTween. Any other release snaps the parent to -pageInterval × currentPage. The first title
 * shows only on page 0 and the second on every other page. The back button and Android's Escape
 * key both return to the start surface.
 */
using UnityEngine;

public class HelpControl : MonoBehaviour
{
    public tk2dSprite[] titles;
    /// <summary>
    /// 底下的圆点
    /// </summary>
    public tk2dSprite[] dots;
    public GameObject[] helpPages;
    public GameObject pagesParent;
    /// <summary>
    /// World distance between pages; page n is centred when pagesParent sits at x = -pageInterval ×
    /// n, so page 2 gives -7.
    /// </summary>
    public float pageInterval = 3.5f;
    private bool isTouch = false;
    private int currentPage = 0;
    /// <summary>
    /// Seconds since the press, used to tell a flick from a slow drag.
    /// </summary>
    private float deltaTime = 0;
    private Vector3 begin;
    private Vector3 tempPos;
    public tk2dUIItem b_Goback;

    public static bool scaleFlag=false;

    private void OnEnable()
    {
        b_Goback.OnClick += GameData.LoadStartSurface;
    }

    private void OnDisable()
    {
        b_Goback.OnClick -= GameData.LoadStartSurface;
    }
    // Use this for initialization
    void Start()
    {
        // Applies the saved music toggle and volume to the main camera's audio.
        Camera.main.audio.mute = !GameData.isOnBgm;
        Camera.main.audio.volume = GameData.bgmValue;
        titles[1].renderer.enabled = false;
    }
    // Update is called once per frame
    void Update()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                GameData.LoadStartSurface();
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            begin = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            tempPos = pagesParent.transform.position;
            isTouch = true;
            deltaTime = 0;
        }
        if (isTouch)
        {
            // Only x follows the pointer: the start position plus the pointer's x movement since
            // the press, with y and z forced to 0.
            pagesParent.transform.position = new Vector3(tempPos.x + Camera.main.ScreenToWorldPoint(Input.mousePosition).x - begin.x, 0, 0);
            // The old dot is darkened before the page is recomputed, so only one dot stays lit.
            dots[currentPage].spriteId = dots[currentPage].GetSpriteIdByName("DarkDot");
            currentPage = GetCurrentPage();
            dots[currentPage].spriteId = dots[currentPage].GetSpriteIdByName("LightDot");
            deltaTime += Time.deltaTime;
        }
        if (Input.GetMouseButtonUp(0))
        {
            isTouch = false;
            // For example, a release after 0.2 s with the pointer 0.8 units to the right goes to
            // the previous page.
            if (deltaTime <= 0.3f)
            {
                float deltaMove = Camera.main.ScreenToWorldPoint(Input.mousePosition).x - begin.x;
                if (deltaMove > 0.5f)
                {
                    PrePage();
                }
                else if (deltaMove < -0.5f)
                {
                    NextPage();
                }
                else
                {
                    pagesParent.transform.position = new Vector3(-pageInterval * currentPage, 0, 0);
                }
            }
            else
            {
                // After a slow drag, the parent snaps to the page GetCurrentPage picked during the
                // drag.
                pagesParent.transform.position = new Vector3(-pageInterval * currentPage, 0, 0);
            }
        }
        if (currentPage > 0)
        {
            titles[0].renderer.enabled = false;
            titles[1].renderer.enabled = true;
        }
        else
        {
            titles[0].renderer.enabled = true;
            titles[1].renderer.enabled = false;
        }
    }
    /// <summary>
    /// 下一页
    /// </summary>
    private void NextPage()
    {
        // The index stops at the last page; there, the same dot is relit and the parent tweens
        // back to the same slot.
        dots[currentPage].spriteId = dots[currentPage].GetSpriteIdByName("DarkDot");
        if (currentPage < helpPages.Length - 1)
        {
            currentPage++;
        }
        dots[currentPage].spriteId = dots[currentPage].GetSpriteIdByName("LightDot");
        iTween.MoveTo(pagesParent, new Vector3(-pageInterval * currentPage, 0, 0), 0.2f);
    }
    /// <summary>
    /// 上一页
    /// </summary>
    private void PrePage()
    {
        dots[currentPage].spriteId = dots[currentPage].GetSpriteIdByName("DarkDot");
        if (currentPage > 0)
        {
            currentPage--;
        }
        dots[currentPage].spriteId = dots[currentPage].GetSpriteIdByName("LightDot");
        iTween.MoveTo(pagesParent, new Vector3(-pageInterval * currentPage, 0, 0), 0.2f);
    }

    private void ScalePages(float scale, float time = 0.2f)
    {
        for (int i = 0; i < helpPages.Length; i++)
        {
        }
    }

    private void MovePages(float delta, float time)
    {
        for (int i = 0; i < helpPages.Length; i++)
        {
        }
    }
    /// <summary>
    /// Returns the index of the page whose world x is closest to 0; because the test is strict, a
    /// tie keeps the lower index.
    /// </summary>
    private int GetCurrentPage()
    {
        float distance = Mathf.Abs(helpPages[0].transform.position.x);
        int nearest = 0;
        for (int i = 1; i < helpPages.Length; i++)
        {
            if (distance > Mathf.Abs(helpPages[i].transform.position.x))
            {
                nearest = i;
                distance = Mathf.Abs(helpPages[i].transform.position.x);
            }
        }
        return nearest;
    }
    void OnGUI()
    {
    }
}
