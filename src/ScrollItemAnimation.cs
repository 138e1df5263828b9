/*
 * Re-enables the Button component on this object and each sibling under the same parent once the
 * callback receives true.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollItemAnimation : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void oncomplete(object isLastItem)
    {
        // A non-bool argument here throws InvalidCastException.
        if ((bool)isLastItem)
        {
            // Only direct children are visited, not nested descendants.
            foreach (Transform t in gameObject.transform.parent.transform)
            {
                Button btn = t.gameObject.GetComponent<Button>();
                if (null != btn)
                {
                    btn.enabled = true;
                }
            }
        }
    }
}
