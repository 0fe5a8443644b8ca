/*
 * Keeps one object in step with an encrypted JSON file under persistentDataPath. The constructor
 * loads the file straight away and copies its values over the fields of the object it was given,
 * and Save writes the whole object back as indented JSON.
 */
using System;
using System.Text;
using UnityEngine;

public class FastSecurityFile<T> where T : class, new()
{
    public string fileName;
    public T content;

    public FastSecurityFile(String name, T content)
    {
        Debuger.Log("FastSecurityFile constructor");
        this.fileName = name;
        this.content = content;
        Reload();

    }
    public virtual void Save()
    {
        Debuger.Log(content == null);
        var writeStr = JsonUtility.ToJson(content, true);
        Debuger.Log("Save() -> writeStr:" + writeStr);
        Common.SavePersistFile(this.fileName, Encoding.UTF8.GetBytes(writeStr));
    }

    /// <summary>
    /// When no file exists, GetPersistFileBytes creates an empty one and returns null, so content
    /// keeps the values it was constructed with.
    /// </summary>
    public virtual void Reload()
    {
        Debuger.Log ("fastsecurity reload");
        var bytes = Common.GetPersistFileBytes(fileName);
        if(bytes != null)
        {
            var readStr = Encoding.UTF8.GetString(bytes);
            Debuger.LogFormat("readstr:{0}", readStr);
            JsonUtility.FromJsonOverwrite(readStr, content);
        }
    }
}
