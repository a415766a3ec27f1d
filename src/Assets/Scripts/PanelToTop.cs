/*
 * Each time it is enabled, the panel draws above its UI siblings.
 */
using UnityEngine;

public class PanelToTop : MonoBehaviour
{
    void OnEnable()
    {
        transform.SetAsLastSibling();
    }
}
