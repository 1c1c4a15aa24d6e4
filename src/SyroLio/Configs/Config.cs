using System;
using System.IO;
using System.Xml.Serialization;
using SyroLio.Core;
using SyroLio.Data.Serialization;
using UnityEngine;

namespace SyroLio.Configs
{
    /// <summary>
    /// An observable model kept in a file, in TPolicy's format: loaded from the persistent data folder
    /// or from Resources, saved to the persistent data folder.
    /// </summary>
    public abstract class Config<TSelf, TPolicy> : Observable
        where TSelf : Config<TSelf, TPolicy>, new()
        where TPolicy : ISerializationPolicy, new()
    {
        [XmlIgnore, NonSerialized]
        private readonly string _fileName;

        protected Config(string fileName)
        {
            _fileName = fileName;
        }

        /// <summary>Throws when the file is missing.</summary>
        public static TSelf Load(string fileName)
        {
            return new TPolicy().Deserialize<TSelf>(File.ReadAllText(PersistentPath(fileName)));
        }

        /// <summary>Reads the TextAsset named like the file without its extension.</summary>
        public static TSelf LoadFromResources(string fileName)
        {
            return new TPolicy().Deserialize<TSelf>(Resources.Load<TextAsset>(Path.ChangeExtension(fileName, null)).text);
        }

        public void Save()
        {
            File.WriteAllText(PersistentPath(_fileName), new TPolicy().Serialize((TSelf)this));
        }

        private static string PersistentPath(string fileName)
        {
            return Path.Combine(Application.persistentDataPath, fileName);
        }
    }
}
