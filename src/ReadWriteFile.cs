using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Saves objects as XML files under Application.persistentDataPath.
/// </summary>
public static class ReadWriteFile
{
    public static void Save<T>(T obj, string fileName)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        using (FileStream stream = File.Create(PathOf(fileName)))
        {
            new XmlSerializer(typeof(T)).Serialize(stream, obj);
        }
    }

    /// <summary>
    /// The saved object, or the type's default when nothing is saved under that name.
    /// </summary>
    public static T Read<T>(string fileName)
    {
        if (!File.Exists(PathOf(fileName)))
            return default(T);
        using (FileStream stream = File.OpenRead(PathOf(fileName)))
        {
            return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
        }
    }

    static string PathOf(string fileName)
    {
        return Path.Combine(Application.persistentDataPath, fileName + ".xml");
    }
}
