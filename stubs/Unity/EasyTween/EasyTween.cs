// Stand-in for the EasyTween UI component: opening or closing shows or hides its object at once.
using UnityEngine;

public class EasyTween : MonoBehaviour
{
    private bool m_Opened;

    public void ChangeSetState(bool opened)
    {
        m_Opened = opened;
    }

    public void OpenCloseObjectAnimation()
    {
        m_Opened = !m_Opened;
        gameObject.SetActive(m_Opened);
    }
}
