/*
 * Shakes the object in bursts. Every 2 seconds it toggles shaking, and while shaking is on, each
 * frame places the object at a random offset up to 0.5 from its starting local position.
 */
using UnityEngine;

public class ShankeController : MonoBehaviour
{
    Vector3 localPosition;
    bool shank;
    // Use this for initialization
    void Start()
    {
        localPosition = transform.localPosition;
        InvokeRepeating("ShankStateChange", 0.1f, 2f);
    }

    void ShankStateChange()
    {
        shank = !shank;
    }

    void Update()
    {
        if (shank)
        {
            transform.localPosition = localPosition + Random.insideUnitSphere * 0.5f;
        }
    }
}
