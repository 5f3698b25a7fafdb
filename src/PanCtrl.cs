/*
 * Runs a touch-driven rotary dial. A touch that begins on this collider, found by a UIcamera
 * raycast, is captured by its finger id. Each frame, the signed angle between the previous and
 * current touch vectors around the dial's screen centre is added to angle. The total is clamped to
 * ±360 and applied as z rotation. After that finger lifts, angle drifts back toward zero at
 * backSpeed degrees per second. The sprite is drawn at 0.6 alpha when idle and fully opaque while
 * held.
 */
using UnityEngine;

public class PanCtrl : MonoBehaviour
{
    /// <summary>
    /// Total rotation in degrees, kept within -360 to 360 while held.
    /// </summary>
    public float angle;
    public float backSpeed = 50;
    private float nowAngle;
    private Vector2 panCenter;
    private Vector2 cPoint;
    private Vector2 sPoint;
    public Camera UIcamera;
    private bool isTouch;
    private int touchIndex=-1;
    private int fId;
    private Touch nowTouch;
    private tk2dSprite sprite;

    // Use this for initialization
    void Start()
    {
        Vector3 temp=UIcamera.WorldToScreenPoint(transform.position);
        // The centre is taken once, in screen pixels.
        panCenter.Set(temp.x, temp.y);
        Debug.Log(panCenter);
        sprite=GetComponent<tk2dSprite>();
        sprite.color = new Color(1, 1, 1, 0.6f);

    }

    // Update is called once per frame
    void Update()
    {
        RaycastHit hit = new RaycastHit();
        Ray ray;
        bool isCollider=false;
        if (!isTouch)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch t = Input.GetTouch(i);
                ray = UIcamera.ScreenPointToRay(t.position);
                isCollider = collider.Raycast(ray, out hit, 1e8f);
                // Only a touch that begins on the collider in this frame is captured; the
                // non-short-circuit & evaluates both sides.
                if (isCollider & (t.phase == TouchPhase.Began))
                {
                    isTouch = true;
                    sprite.color = new Color(1, 1, 1, 1);
                    fId = t.fingerId;
                    nowTouch = t;
                    touchIndex = i;
                    cPoint.Set(nowTouch.position.x, nowTouch.position.y);
                    // Vectors are measured from the centre, so the angle between two of them is
                    // the rotation around it.
                    cPoint = cPoint - panCenter;
                    sPoint = cPoint;
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch t = Input.GetTouch(i);
                if (t.phase == TouchPhase.Ended && t.fingerId == fId)
                {
                    isTouch = false;
                    sprite.color = new Color(1, 1, 1, 0.6f);
                    break;
                }
            }
        }
        if (isTouch)
        {
            foreach (Touch a in Input.touches)
            {
                if (a.fingerId == fId)
                {
                    cPoint = new Vector2(a.position.x, a.position.y);
                }
            }
            cPoint = cPoint - panCenter;
            int direction = 0;
            // The direction comes from the sign of the cross product: positive turns anticlockwise.
            // Vector2.Angle gives the unsigned size of the step in degrees.
            float cross = sPoint.x * cPoint.y - sPoint.y * cPoint.x;
            if (cross > 0)
                direction = 1;
            else
                direction = -1;
            // For example, sPoint (1,0) and cPoint (0,1) give a cross product of 1, so the step is
            // +90.
            nowAngle = direction*Vector2.Angle(cPoint,sPoint);
            angle += nowAngle;
            nowAngle = 0;
            sPoint = cPoint;
            if (angle > 360)
                angle = 360;
            else if (angle < -360)
                angle = -360;
            transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
        }
        else
        {
            // Ceil stops the return once the angle is in (-1, 0]. For example, with angle 0.3,
            // backSpeed 50 and a frame of 0.02 s, the angle goes to -0.7, where Ceil gives 0 and
            // it stays.
            if (Mathf.Ceil(angle) > 0)
            {
                angle -= backSpeed * Time.deltaTime;
            }
            if (Mathf.Ceil(angle) < 0)
            {
                angle += backSpeed * Time.deltaTime;
            }
            transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
        }
    }
}
