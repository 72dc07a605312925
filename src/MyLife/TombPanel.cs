/*
 * Lists saved tomb files as buttons and opens the death panel for the one tapped. Init rebuilds
 * the list from LocalSave whenever the panel is enabled, reading the name, age and time from each
 * file name.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace MyLife
{
    public class TombPanel : Panel
    {
        private ScrollRect m_ScrollRect;
        private Transform m_ItemPrefab;

        private List<FileInfo> m_TombFileInfos;

        /// <summary>
        /// Unity calls OnEnable before Start on the first activation. Init returns early until
        /// Start sets this flag, and then Start runs Init itself.
        /// </summary>
        private bool m_IsStart;

        void Start()
        {
            m_TombFileInfos = new List<FileInfo>();
            m_ScrollRect = transform.Find("Scroll View").GetComponent<ScrollRect>();
            m_ItemPrefab = m_ScrollRect.viewport.Find("Tomb");
            m_IsStart = true;
            Init();
        }

        void OnEnable()
        {
            Init();
        }

        public void Init()
        {
            if (!m_IsStart)
                return;
            m_TombFileInfos.Clear();
            //将所有的墓碑文件读取 显示
            m_TombFileInfos.AddRange(LocalSave.LoadAllTombFile());
            // Every old row is destroyed before rebuilding, so rows never pile up. Unity defers
            // Destroy to the end of the frame, so calling it while iterating content is allowed.
            foreach (Transform item in m_ScrollRect.content)
            {
                Destroy(item.gameObject);
            }
            if (m_TombFileInfos != null)
            {
                foreach (var file in m_TombFileInfos)
                {
                    // A file name must split on '&' into exactly three parts, or the file is
                    // skipped. For example, "N&72&T.json" shows name N, age 72 and time T.
                    string[] info = file.Name.Split('&');
                    if (info.Length != 3)
                        continue;
                    var item = Instantiate(m_ItemPrefab.gameObject, m_ScrollRect.content);
                    item.transform.Find("Name").GetComponent<Text>().text = info[0];
                    item.transform.Find("Age").GetComponent<Text>().text = info[1] + Localization.L.GetString("岁");
                    item.transform.Find("Time").GetComponent<Text>().text = info[2].Replace(".json", string.Empty);
                    item.GetComponent<Button>().onClick.AddListener(
                        () => { ShowTombPanel(file.Name); }
                        );
                    item.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Loads the tomb by file name. If loading returns null, nothing is shown.
        /// </summary>
        public void ShowTombPanel(string fileName)
        {
            TombInfo info = LocalSave.LoadTombInfo(fileName);
            if (info != null)
            {
                MonoSingleton<GameCanvas>.Instance().DeathPanel.ShowDiedPanel(info, true);
            }
        }
    }
}
