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
    }
}
