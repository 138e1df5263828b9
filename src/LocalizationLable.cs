using UnityEngine;
using UnityEngine.UI;

public class LocalizationLable : MonoBehaviour
{
    [SerializeField]
    private string key;

    [SerializeField]
    private string value;

    // Use this for initialization
    void Awake()
    {
        Text textObj = this.GetComponent<Text>();

        if (textObj != null)
        {
            // Literal backslash-n sequences in the looked-up text become real line breaks.
            textObj.text = Singleton<Localization>.instance.GetLable(key, value).Replace("\\n", "\n");
        }
    }

    void Start ()
    {
    }

    // Update is called once per frame
    void Update ()
    {
	}
}
