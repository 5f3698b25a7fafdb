// Stand-in for the NGUI plugin (not its code): the button, texture and delegate types the scripts name.
// It declares none of NGUI's message methods; the host sends OnClick to a clicked object.
using UnityEngine;

public class UIButtonColor : MonoBehaviour { }

public class UIButton : UIButtonColor { }

public class UITexture : MonoBehaviour
{
    public Texture mainTexture;
}

public class EventDelegate { }
