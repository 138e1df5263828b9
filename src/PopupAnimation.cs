/*
 * Shrinks the object to 90% of a given scale and back again, in two 0.1-second linear iTween steps
 * chained by method-name callbacks, then turns its Button back on if it has one.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupAnimation : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void oncompleteScaleMax(object scale)
    {
        float time = 0.1f;
        Vector3 vecScale = (Vector3)scale;
        // For example, a scale of (1,1,1) tweens to (0.9,0.9,0.9), and the original vector is
        // passed along so the next step can restore it.
        iTween.ScaleTo(this.gameObject, iTween.Hash("scale", 0.9f * vecScale, "time", time, "easetype", iTween.EaseType.linear, "oncomplete", "oncompleteScaleMin", "oncompleteparams", vecScale));
    }

    private void oncompleteScaleMin(object scale)
    {
        float time = 0.1f;
        Vector3 vecScale = (Vector3)scale;
        iTween.ScaleTo(this.gameObject, iTween.Hash("scale", vecScale, "time", time, "easetype", iTween.EaseType.linear, "oncomplete", "oncomplete"));
    }

    private void oncomplete()
    {
        Button btn = this.gameObject.GetComponent<Button>();
        // Objects without a Button simply finish the animation.
        if (null != btn)
            btn.enabled = true;
    }
}
