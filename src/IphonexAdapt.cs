/*
 * On Awake, screens taller than 16:9 (height*9 > width*16) set the CanvasScaler to match width
 * fully.
 */
using UnityEngine;
using UnityEngine.UI;

public class IphonexAdapt : MonoBehaviour
{
    void Awake ()
    {
        Adapt();
	}

    private void Adapt()
    {
        CanvasScaler scaler = GetComponent<CanvasScaler>();
        if (scaler != null && Screen.height * 9 > Screen.width * 16)
        {
            scaler.matchWidthOrHeight = 0;
        }
    }
}
