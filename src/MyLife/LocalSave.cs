/*
 * Saves each tomb as LitJson JSON and reads it back. The folder is created only when a tomb is
 * saved, so the loaders treat a missing folder or file as nothing saved.
 */
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

namespace MyLife
{
    /// <summary>
    /// Tombs of finished lives, one "key.json" file each in the Tomb folder under
    /// Application.persistentDataPath.
    /// </summary>
    public static class LocalSave
    {
        private static string TombFolder
        {
            get { return Path.Combine(Application.persistentDataPath, "Tomb"); }
        }

        public static void SaveTombInfo(string key, TombInfo tombInfo)
        {
            // This does nothing when the folder already exists. Saving again under the same key
            // overwrites that tomb's file.
            Directory.CreateDirectory(TombFolder);
            File.WriteAllText(Path.Combine(TombFolder, key + ".json"), JsonMapper.ToJson(tombInfo));
        }

        /// <summary>
        /// Oldest first.
        /// </summary>
        public static List<FileInfo> LoadAllTombFile()
        {
            List<FileInfo> files = new List<FileInfo>();
            if (Directory.Exists(TombFolder))
            {
                files.AddRange(new DirectoryInfo(TombFolder).GetFiles("*.json"));
                // The sort is by last write time, so rewriting a tomb moves it to the end of the
                // list.
                files.Sort((a, b) => a.LastWriteTimeUtc.CompareTo(b.LastWriteTimeUtc));
            }
            return files;
        }

        /// <summary>
        /// Null when the file is missing.
        /// </summary>
        public static TombInfo LoadTombInfo(string fileName)
        {
            string path = Path.Combine(TombFolder, fileName);
            if (!File.Exists(path))
            {
                return null;
            }
            // The "as" cast gives null when the mapped object is not a TombInfo.
            return JsonMapper.ToObject(File.ReadAllText(path), typeof(TombInfo)) as TombInfo;
        }
    }
}
