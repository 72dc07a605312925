using System.Collections.Generic;
using UnityEngine;

namespace MyLife
{
    /// <summary>
    /// Base of every panel. A panel opens and closes through the EasyTween on its object (Anim);
    /// one without an EasyTween is simply shown or hidden.
    /// </summary>
    public class Panel : MonoBehaviour
    {
        private static readonly List<Panel> m_Panels = new List<Panel>();

        protected void Awake()
        {
            Register();
        }

        public void ShowPanel()
        {
            Register();
            if (GetComponent<EasyTween>() == null)
            {
                gameObject.SetActive(true);
                return;
            }
            Anim.ShowPanel(gameObject);
        }

        public virtual void HidePanel()
        {
            if (GetComponent<EasyTween>() == null)
            {
                gameObject.SetActive(false);
                return;
            }
            Anim.HidePanel(gameObject);
        }

        /// <summary>
        /// Hides every open panel, nested ones included.
        /// </summary>
        public static void HideAllPanel()
        {
            m_Panels.RemoveAll(panel => panel == null);
            foreach (Panel panel in m_Panels.ToArray())
            {
                if (panel.gameObject.activeSelf)
                {
                    panel.HidePanel();
                }
            }
        }

        private void Register()
        {
            if (!m_Panels.Contains(this))
            {
                m_Panels.Add(this);
            }
        }
    }
}
