/*
 * Keeps per-install settings and a player id in one JSON file. The file is read when Instance is
 * first used. Every property setter writes the whole record back at once. The constructor loads
 * the file if it exists, otherwise it starts from Data's defaults, and it saves straight away when
 * it has to create the id.
 */
using System;
using System.IO;
using LitJson;
using UnityEngine;

namespace MyLife
{
    /// <summary>
    /// Per-install data kept across lives and launches in PlayerGuid.json under
    /// Application.persistentDataPath; every change is written at once.
    /// </summary>
    public class PlayerGuid : Singleton<PlayerGuid>
    {
        private const string FileName = "PlayerGuid.json";

        private Data m_Data;

        public int RebornCount
        {
            get { return m_Data.RebornCount; }
            // Each setter rewrites the whole file, so setting a value many times in a row writes
            // the file each time.
            set { m_Data.RebornCount = value; Save(); }
        }

        public SystemLanguage Language
        {
            get { return m_Data.Language; }
            set { m_Data.Language = value; Save(); }
        }

        /// <summary>
        /// There is no setter here, so only the constructor ever assigns the id.
        /// </summary>
        public string PlayerId
        {
            get { return m_Data.PlayerId; }
        }

        public bool IsMute
        {
            get { return m_Data.IsMute; }
            set { m_Data.IsMute = value; Save(); }
        }

        public string DefaultName
        {
            get { return m_Data.DefaultName; }
            set { m_Data.DefaultName = value; Save(); }
        }

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, FileName); }
        }

        // Building this must not call L.GetString: LocalizationManager reads Language while L is
        // still being set up.
        private PlayerGuid()
        {
            if (File.Exists(FilePath))
            {
                m_Data = JsonMapper.ToObject(File.ReadAllText(FilePath), typeof(Data)) as Data;
            }
            else
            {
                m_Data = new Data();
            }
            // Only an empty or missing id is replaced, so an id that has been saved stays the same
            // across launches. The "N" format gives 32 hex digits with no hyphens.
            if (string.IsNullOrEmpty(m_Data.PlayerId))
            {
                m_Data.PlayerId = Guid.NewGuid().ToString("N");
                Save();
            }
        }

        private void Save()
        {
            // Creating the directory first lets the first write work when the folder is missing.
            // CreateDirectory does nothing if the folder already exists.
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonMapper.ToJson(m_Data));
        }

        private class Data
        {
            public int RebornCount;
            public SystemLanguage Language = SystemLanguage.Chinese;
            public string PlayerId;
            public bool IsMute;
            public string DefaultName = string.Empty;
        }
    }
}
