/*
 * Component with an empty Start and Update; it does nothing each frame.
 */
using UnityEngine;

public class SetEnglishVersion : MonoBehaviour
{
    private tk2dSprite sprite;

    void Start()
    {
        
    }
    void Update()
    {
        
    }
}
