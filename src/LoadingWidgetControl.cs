/*
 * Loading indicator: plays the "Dot" animation and turns LoadingStripe about z by rotatioinSpeed
 * degrees every frame, so its speed depends on the frame rate.
 */
using UnityEngine;

public class LoadingWidgetControl : MonoBehaviour
{

    public tk2dSprite LoadingStripe;
    Vector3 rotationVector;
    public float rotatioinSpeed = 0;
    public tk2dSpriteAnimator animation1;
    // Use this for initialization
    void Start()
    {
        
        animation1.GetComponent<tk2dSpriteAnimator>().Play("Dot");
        rotationVector = LoadingStripe.transform.localRotation.eulerAngles;//初始化方向向量
    }

    // Update is called once per frame
    void Update()
    {
        rotationVector.z += rotatioinSpeed;
        LoadingStripe.gameObject.transform.localRotation = Quaternion.Euler(rotationVector);
    }
}
