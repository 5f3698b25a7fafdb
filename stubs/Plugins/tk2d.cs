// Stand-in for the 2D Toolkit (tk2d) plugin (not its code): the UI items, sprites, text and animator
// that the scripts use. Click, Press and Release are the host's taps, as tk2d's own input handling
// would give them; a disabled or inactive item ignores them.
using System;
using UnityEngine;

public class tk2dUIManager : MonoBehaviour { }

public class tk2dUIItem : MonoBehaviour
{
    public event Action OnClick;

    public void Click()
    {
        if (enabled && gameObject.activeInHierarchy && OnClick != null) OnClick();
    }
}

public class tk2dButton : MonoBehaviour
{
    public delegate void ButtonHandlerDelegate(tk2dButton source);
    public event ButtonHandlerDelegate ButtonDownEvent;
    public event ButtonHandlerDelegate ButtonUpEvent;
    bool pressed;

    public void Press()
    {
        if (!enabled || !gameObject.activeInHierarchy || pressed) return;
        pressed = true;
        if (ButtonDownEvent != null) ButtonDownEvent(this);
    }

    public void Release()
    {
        if (!pressed) return;
        pressed = false;
        if (ButtonUpEvent != null) ButtonUpEvent(this);
    }
}

public class tk2dUIToggleButton : MonoBehaviour
{
    public GameObject offStateGO, onStateGO;
    public event Action<tk2dUIToggleButton> OnToggle;
    bool isOn = true;

    /// <summary>A change fires OnToggle.</summary>
    public bool IsOn
    {
        get { return isOn; }
        set
        {
            if (isOn == value) return;
            isOn = value;
            if (OnToggle != null) OnToggle(this);
        }
    }

    public void Click()
    {
        if (enabled && gameObject.activeInHierarchy) IsOn = !IsOn;
    }
}

public class tk2dSprite : MonoBehaviour
{
    public string[] spriteNames = new string[0];
    public int spriteId;
    public Color color = new Color(1, 1, 1, 1);

    public int GetSpriteIdByName(string name) { return Array.IndexOf(spriteNames, name); }
}

public class tk2dTiledSprite : MonoBehaviour
{
    public Vector2 dimensions;
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
    public void Commit() { }
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    /// <summary>The clip that plays, null when stopped.</summary>
    public string playingClip { get; private set; }
    public void Play(string name) { playingClip = name; }
    public void Stop() { playingClip = null; }
}

public class tk2dUIAudioManager : MonoBehaviour
{
    static tk2dUIAudioManager instance;
    public bool soundOn = true;

    public static tk2dUIAudioManager Instance
    {
        get
        {
            if (instance == null || GameObject.Find("tk2dUIAudioManager") == null)
                instance = new GameObject("tk2dUIAudioManager").AddComponent<tk2dUIAudioManager>();
            return instance;
        }
    }

    public void SetSound(bool isOn) { soundOn = isOn; }
}
