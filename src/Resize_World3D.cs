/*
 * Scales this object once at start by the screen aspect ratio divided by 16:9; a 4:3 screen gives
 * 0.75.
 */
using UnityEngine;

public class Resize_World3D : MonoBehaviour
{
    void Start()
    {
        float baseRatio = 1.7777778f;
        float screenRatio = (float)Screen.width / (float)Screen.height;
        transform.localScale *= screenRatio / baseRatio;
    }

    void Update()
    {
    }
}
