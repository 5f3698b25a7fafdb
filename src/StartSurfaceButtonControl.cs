/*
 * Controls the start-screen box. Start hides the picture and text by setting their scale to zero
 * and stops the animator. OpenBox plays "Open" and returns its time argument. Half that time
 * later, ShowPic shows the text sliding down from 0.08 above and grows the picture from zero, each
 * over the full time.
 */
using UnityEngine;
using System.Collections;

public class StartSurfaceButtonControl : MonoBehaviour
{
    public tk2dSprite t_Pic;
    public tk2dSprite t_txt;
    public tk2dSpriteAnimator animator;
    public float deltaTime = 1;

    // Use this for initialization
    void Start()
    {
        HidePic();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void HidePic()
    {
        animator.GetComponent<tk2dSpriteAnimator>().Stop();
        t_Pic.transform.localScale = new Vector3(0, 0, 0);
        t_txt.transform.localScale = new Vector3(0, 0, 0);

    }
    /// <summary>
    /// For example, OpenBox(1) starts the reveal at 0.5 s and the tweens end at 1.5 s.
    /// </summary>
    public float OpenBox(float time = 1)
    {
        deltaTime = time;
        animator.GetComponent<tk2dSpriteAnimator>().Play("Open");
        StartCoroutine(ShowPic(deltaTime));
        
        return deltaTime;
    }

    IEnumerator ShowPic(float sec)
    {
        yield return new WaitForSeconds(sec * 0.5f);
        
        t_txt.transform.localScale = new Vector3(1, 1, 1);
        iTween.MoveFrom(t_txt.gameObject, new Vector3(t_txt.transform.position.x, t_txt.transform.position.y + 0.08f, t_txt.transform.position.z), sec);
                
        t_Pic.transform.localScale = new Vector3(1, 1, 1);
        iTween.ScaleFrom(t_Pic.gameObject, new Vector3(0, 0, 0), sec);
    }
}
