// Stand-in for the EasyTween UI component: opening or closing shows or hides its target (rectTransform, else its own object) at once.
using UnityEngine;

public class EasyTween : MonoBehaviour
{
    public RectTransform rectTransform;

    private bool m_Opened;

    public void ChangeSetState(bool opened)
    {
        m_Opened = opened;
    }

    public void OpenCloseObjectAnimation()
    {
        m_Opened = !m_Opened;
        GameObject target = rectTransform != null ? rectTransform.gameObject : gameObject;
        target.SetActive(m_Opened);
    }
}
