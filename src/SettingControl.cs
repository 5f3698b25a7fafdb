/*
 * Settings screen with two horizontal sliders, one for sound and one for music volume. Start
 * places each dot and sets each strip's width from GameData values in the 0 to 1 range. A press
 * inside the slider band picks sound when it lands above -0.1 and music otherwise. While held, the
 * dot follows the pointer's x, clamped to positionLimit, and the strip width and GameData value
 * update live. Music also updates the camera's audio at once. Release saves that slider's value to
 * PlayerPrefs.
 */
using UnityEngine;

public class SettingControl : MonoBehaviour
{
    public tk2dSprite soundDot;
    public tk2dTiledSprite soundStrip;
    public tk2dSprite BgmDot;
    public tk2dTiledSprite bgmStrip;
    public Vector3 dotPosition;
    /// <summary>
    /// x is the left end and y the right end of the slider track.
    /// </summary>
    public Vector2 positionLimit;
    public Vector2 dimensionsVector;
    public float percent;
    private Vector3 begin;

    private bool isTouch;
    private bool isSound;
    public tk2dUIItem b_Goback;

    private void Start()
    {
        b_Goback.OnClick += GameData.LoadStartSurface;
        percent = GameData.soundValue;
        // For example, limits (-1, 1) and percent 0.25 put the dot at -0.5, with a strip width of
        // 66.25.
        dotPosition.x = positionLimit.x + (positionLimit.y - positionLimit.x) * percent;
        // 265 is the strip width at 100 percent.
        dimensionsVector.x = percent * 265;
        soundDot.gameObject.transform.localPosition = dotPosition;
        soundStrip.dimensions = dimensionsVector;
        percent = GameData.bgmValue;
        dotPosition.x = positionLimit.x + (positionLimit.y - positionLimit.x) * percent;
        dimensionsVector.x = percent * 265;
        BgmDot.gameObject.transform.localPosition = dotPosition;
        bgmStrip.dimensions = dimensionsVector;
        Camera.main.audio.volume = percent;
        Camera.main.audio.mute = !GameData.isOnBgm;
        Camera.main.audio.volume = GameData.bgmValue;
    }


    private void Update()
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
            // A press counts only between y -0.4 and 0.2 and inside the track's x limits.
            if (begin.y <= 0.2f && begin.y >= -0.4f && begin.x <= positionLimit.y && begin.x >= positionLimit.x)
            {
                isTouch = true;
                if (begin.y > -0.1f)
                {
                    isSound = true;
                }
                else
                {
                    isSound = false;
                }
            }
        }
        // Saving happens only on release. This check runs before the drag block, so the release
        // frame does not move the dot.
        if (Input.GetMouseButtonUp(0) && isTouch)
        {
            isTouch = false;
            if (isSound)
            {
                SaveSoundSetting();
            }
            else
            {
                SaveBgmSetting();
            }
        }
        if (isTouch)
        {
            begin = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            dotPosition.x = begin.x;
            if (dotPosition.x > positionLimit.y)
            {
                dotPosition.x = positionLimit.y;
            }
            else if (dotPosition.x < positionLimit.x)
            {
                dotPosition.x = positionLimit.x;
            }
            // Maps the clamped x to 0 to 1; for example, limits (-1, 1) and x 0 give 0.5.
            percent = (dotPosition.x - positionLimit.x) / (positionLimit.y - positionLimit.x);
            dimensionsVector.x = percent * 265;

            if (dotPosition.x <= positionLimit.y && dotPosition.x >= positionLimit.x)
            {
                if (isSound)
                {
                    soundDot.gameObject.transform.localPosition = dotPosition;
                    soundStrip.dimensions = dimensionsVector;
                    GameData.soundValue = percent;
                }
                else
                {
                    BgmDot.gameObject.transform.localPosition = dotPosition;
                    bgmStrip.dimensions = dimensionsVector;
                    GameData.bgmValue = percent;
                    // Music volume changes while dragging.
                    Camera.main.audio.volume = percent;
                }
            }
        }
    }
    void OnGUI()
    {
    }
    private void SaveBgmSetting()
    {
          PlayerPrefs.SetFloat("BgmValue", GameData.bgmValue);
    }
    private void SaveSoundSetting()
    {
        PlayerPrefs.SetFloat("SoundValue", GameData.soundValue);
    }
}
