using UnityEngine;

/// <summary>
/// Cargo piece. Tracks whether it has fallen (drop) or reached the unload area, and passes both
/// flags on through contact with other cargo.
/// </summary>
public class GoodsControl : MonoBehaviour
{

    public bool inUnloadArea=false;
    public bool drop=false;
    // Use this for initialization
    void Start()
    {
        audio.volume = GameData.soundValue;
    }

    // Update is called once per frame
    void Update()
    {
    }
    void OnCollisionEnter(Collision collision)
    {
        // roll is 0 to 49, and roll <= 5 holds for 6 of the 50 values. That gives a 12% chance of
        // the knock sound on cargo or car contact.
        int roll = Random.Range(0, 50);
        // Matching is by GameObject name, so renaming "Floor", "Good" or "Car" changes behaviour.
        if (collision.gameObject.name == "Floor")
        {
            drop = true;
            if (GameData.isOnSound) audio.Play();

        }
        else if (collision.gameObject.name == "Good")
        {
            // Here the flags are only ever set to true. Touching cargo in the unload area sets
            // both flags.
            if (collision.gameObject.GetComponent<GoodsControl>().drop) drop = true;
            if (collision.gameObject.GetComponent<GoodsControl>().inUnloadArea)
            {
                inUnloadArea = true;
                drop = true;
            }
            if (roll <= 5 && GameData.isOnSound)
            {
                audio.Play();
            }
        }
        else if (collision.gameObject.name == "Car")
        {
            if (roll <= 5 && GameData.isOnSound)
            {
                audio.Play();
            }
        }
    }
}
