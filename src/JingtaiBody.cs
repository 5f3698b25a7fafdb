/*
 * Static obstacle: until the level is won, contact with an object named "Car" or "Carrier" sets
 * GameData.isGameOver, plays the hit sound if sound is on, and vibrates the device.
 */
using UnityEngine;

public class JingtaiBody : MonoBehaviour
{
    public AudioSource hitSound;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnCollisionEnter(Collision collision)
    {
        if (!GameData.isWin)
        {
            if (collision.gameObject.name == "Car"||collision.gameObject.name=="Carrier")
            {
                GameData.isGameOver = true;
                if(GameData.isOnSound)
                {
                    hitSound.volume=GameData.soundValue;
                    hitSound.Play();
                }
                Handheld.Vibrate();
            }
        }
    }
}
