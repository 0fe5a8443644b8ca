using UnityEngine;
using System.Collections;
using LuaFramework;


[System.Serializable]
public class Gconfig
{
    static Gconfig _config=null;

    static Hashtable _hashTable = new Hashtable();

	public Config[] configsArray;
    public Hashtable hash
    {
        get
        {
            return _hashTable;
        }
    }

    static public Hashtable instance
    {

        get
        {
            if (_config == null)
            {

                _config = new Gconfig();
                string config = Resources.Load("config").ToString();
                _config = JsonUtility.FromJson<Gconfig>(config);
                for (var i = 0; i < _config.configsArray.Length; i++)
                {
                    _hashTable.Add(_config.configsArray[i].key, _config.configsArray[i].value);
                }
            }
            return _config.hash;
        }
    }


}

 [System.Serializable]
public class Config
{

    public string key;
    public string value;

}
