/*
 * Stores and loads configuration and save data encrypted with a key derived from the secret bytes.
 * Saved files sit under Application.persistentDataPath and bundled configs under
 * Resources/configs. Every read goes through DecryptToBytes or Decrypt, and every write goes
 * through Encrypt, all with the same secret. LoadConfig tries the saved copy first, then the
 * bundled variants, which it narrows by platform suffix and optional channel. The rest is Android
 * plumbing: the current activity, a Java helper that reads packaged asset files, and a
 * one-at-a-time coroutine that looks up the player's country code.
 */
using DG.Tweening;
using LitJson;
using LuaFramework;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;

[Serializable]
public class Common
{
    public static int initializingConfigsCount;
    public static bool configsInitialized;

    /// <summary>
    /// Android only: the first read fetches UnityPlayer.currentActivity through JNI and caches it,
    /// and later reads return the same object.
    /// </summary>
    static AndroidJavaObject _activity = null;
    public static AndroidJavaObject activity
    {
        get
        {
            if (_activity == null)
            {
                var actClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                _activity = actClass.GetStatic<AndroidJavaObject>("currentActivity");
            }
            return _activity;
        }
    }
    static byte[] _secret = null;
    /// <summary>
    /// The key material for every encrypt and decrypt call here, loaded once from the secFile
    /// TextAsset, which must exist. Assigning a value replaces it for all later reads and writes,
    /// so files written under one secret decrypt only with that same secret.
    /// </summary>
    public static byte[] secret
    {
        get
        {
            if (_secret == null)
            {
                _secret = (Resources.Load("secFile", typeof(TextAsset)) as TextAsset).bytes;
            }
            return _secret;
        }
        set
        {
            _secret = value;
        }
    }

    static string _channel;
    public static string channel {
        get {
            return _channel;
        }
        set {
            _channel = value;
        }
    }

    /// <summary>
    /// Loads Resources/configs/&lt;name&gt; and decrypts it. A missing asset returns null, and so
    /// does an asset that fails to decrypt, because Decrypt turns exceptions into null.
    /// </summary>
    public static string GetResourceConfigString(string name) {
        var textAsset = Resources.Load(GetResourceConfigPath(name), typeof(TextAsset)) as TextAsset;

        if (textAsset == null)
            return null;

        return Decrypt(textAsset.bytes, secret);
    }

    public static string GetStreamingAssetConfigPath(string name)
    {
        return Path.Combine(Application.streamingAssetsPath, name + ".bin");
    }

    /// <summary>
    /// Appends a platform suffix, so "shop" becomes "shop_android" on Android and "shop_ios" on
    /// iPhone. In the editor the name is left unchanged, and any unlisted platform gets "_other".
    /// </summary>
    public static string GetPlatformConfigName(string name)
    {
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                return name + "_ios";
            case RuntimePlatform.Android:
                return name + "_android";
            case RuntimePlatform.OSXPlayer:
                return name + "_osx";
            case RuntimePlatform.WP8Player:
                return name + "_wp8";
            case RuntimePlatform.WindowsPlayer:
                return name + "_win";
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.WindowsEditor:
                return name;
            default:
                return name + "_other";
        }
    }

    /// <summary>
    /// The name is relative to persistentDataPath and may include folders, such as
    /// configs/shop.bin. The parent folder is created first because WriteAllBytes does not create
    /// folders. Any existing file is replaced whole.
    /// </summary>
    public static void SavePersistFile(string name, string text)
    {
        var path = Path.Combine(Application.persistentDataPath, name);
        if (!Directory.Exists(Path.GetDirectoryName(path)))
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
        }
        File.WriteAllBytes(path, Common.Encrypt(text, secret));
    }
    public static void SavePersistFile(string name, byte[] text)
    {
        var path = Path.Combine(Application.persistentDataPath, name);
        if (!Directory.Exists(Path.GetDirectoryName(path)))
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
        }
        File.WriteAllBytes(path, Common.Encrypt(text, secret));
    }

    public static void SavePersistConfig(string name, string text)
    {
        SavePersistFile(GetPersistConfigPath(name), text);
    }

    public static string GetPersistFile(string name)
    {
        var path = Path.Combine(Application.persistentDataPath, name);
        if (!File.Exists(path))
            return null;

        var bytes = File.ReadAllBytes(path);
        return Decrypt(bytes, secret);
    }

    /// <summary>
    /// A missing file is created empty and null is returned, so callers treat null as no saved data
    /// yet. If a file exists but cannot be decrypted, DecryptToBytes also gives null.
    /// </summary>
    public static byte[] GetPersistFileBytes(string name)
    {
        var path = Path.Combine(Application.persistentDataPath, name);
        if (!File.Exists(path))
        {
            Debuger.Log("file not exist, Create at once! Sir!");
            File.Create(path).Dispose();
            return null;
        }

        var bytes = File.ReadAllBytes(path);
        return DecryptToBytes(bytes, secret);
    }

    public static byte[] GetResourceFileBytes(string path)
    {
        var content = Resources.Load<TextAsset>(path).bytes;
        return DecryptToBytes(content, secret);
    }

    /// <summary>
    /// Decrypts the resource and passes the bytes to BinaryFormatter through EasySerializer. T must
    /// be the runtime type that was serialized, or the cast throws.
    /// </summary>
    public static T GetResourceFile<T>(string path) {
            var content = GetResourceFileBytes(path);
            return (T)EasySerializer.DeserializeObject(content);
    }

    public static string GetPersistConfigString(string name)
    {
        return GetPersistFile(GetPersistConfigPath(name));
    }

    public static string GetResourceConfigPath(string name)
    {
        return "configs/" + name;
    }

    /// <summary>
    /// Turns "shop" into "shop.bin" under a configs folder, using the platform's path separator.
    /// This is always relative to persistentDataPath when it is handed to SavePersistFile or
    /// GetPersistFile.
    /// </summary>
    public static string GetPersistConfigPath(string name)
    {
        return Path.Combine("configs", name + ".bin");
    }
    
    #region
    public static byte[] Encrypt(string toEncrypt, byte[] key)
    {
        byte[] toEncryptArray = Encoding.UTF8.GetBytes(toEncrypt);
        return Encrypt(toEncryptArray, key);
    }

    /// <summary>
    /// The key is hashed with SHA-256, which gives 32 bytes, so AES runs with a 256-bit key
    /// whatever length the secret has. The cipher is AES with PKCS7 padding and no IV, so the same
    /// input and key always give the same bytes. Padding rounds the output up to the next whole
    /// 16-byte block: 20 input bytes give 32, and exactly 16 bytes also give 32.
    /// </summary>
    public static byte[] Encrypt(byte[] toEncryptArray, byte[] key)
    {
        SHA256CryptoServiceProvider hashmd5 = new SHA256CryptoServiceProvider();
        byte[] keyhash = hashmd5.ComputeHash(key);

        KeyParameter kp = new KeyParameter(keyhash);

        PaddedBufferedBlockCipher p = new PaddedBufferedBlockCipher(
            new AesEngine(), new Pkcs7Padding());
        p.Reset ();
        p.Init (true, kp);

        return p.DoFinal(toEncryptArray);
    }

    public static byte[] Encrypt(string toEncrypt, string key)
    {
        return Encrypt(toEncrypt, Encoding.UTF8.GetBytes(key));
    }

    /// <summary>
    /// Mirrors Encrypt with the cipher in decrypt mode. Any exception, such as bad padding from a
    /// wrong key or corrupted bytes, is logged and turned into null instead of being thrown.
    /// </summary>
    public static byte[] DecryptToBytes(byte[] toEncryptArray, byte[] key)
    {
        try
        {
            SHA256CryptoServiceProvider hashmd5 = new SHA256CryptoServiceProvider();
            byte[] keyhash = hashmd5.ComputeHash(key);
            KeyParameter kp = new KeyParameter(keyhash);

            IBlockCipherPadding padding = new Pkcs7Padding();
            PaddedBufferedBlockCipher p = new PaddedBufferedBlockCipher(
                new AesEngine(), new Pkcs7Padding());
            p.Reset ();
            p.Init (false, kp);
            return p.DoFinal(toEncryptArray);
        }
        catch (Exception e)
        {
            Debuger.Log(e.Message);
        }
        return null;
    }

    public static string Decrypt(byte[] toEncryptArray, string key)
    {
        return Decrypt(toEncryptArray, Encoding.UTF8.GetBytes(key));
    }

    /// <summary>
    /// Decrypts, then decodes the bytes as UTF-8. Null from DecryptToBytes or any decode error
    /// returns null.
    /// </summary>
    public static string Decrypt(byte[] toEncryptArray, byte[] key)
    {
        try
        {
            var bytes = DecryptToBytes(toEncryptArray, key);
            if (bytes == null)
            {
                return null;
            }

            return Encoding.UTF8.GetString(bytes);
        }
        catch (Exception e)
        {
            Debuger.Log(e.Message);
        }

        return null;
    }
    #endregion

    /// <summary>
    /// Tries the saved copy, then the bundled copies, and returns the first non-null result. If
    /// neither is found it asks the app to quit, which the editor ignores, and still returns null,
    /// so callers must handle null.
    /// </summary>
    public static object LoadConfig(String configName, bool shouldLoadFromPersist, bool shouldLoadFromResource) {
        object configHash;
        if (shouldLoadFromPersist)
        {
            configHash = Common.LoadPersistConfig(configName);
            if (configHash != null)
                return configHash;
        }
        if (shouldLoadFromResource)
        {
            configHash = Common.LoadResourceConfig(configName);
            if (configHash != null)
                return configHash;
        }
        Application.Quit();
        return null;
    }

    public static object LoadPersistConfig(String configName)
    {
        var configString = Common.GetPersistConfigString(configName);
        if (!string.IsNullOrEmpty(configString))
        {
            return JsonMapper.ToObject(configString);
        }
        return null;
    }

    /// <summary>
    /// With channel "x" and name "shop" on Android, it tries configs/shop_android_x, then
    /// configs/shop_android, then configs/shop, and the first non-empty text wins. In the editor
    /// the last two paths are the same.
    /// </summary>
    public static object LoadResourceConfig(String configName)
    {
        if (!string.IsNullOrEmpty(channel)) {
            var configString = Common.GetResourceConfigString(Common.GetPlatformConfigName(configName)+"_"+channel);
            if (!string.IsNullOrEmpty(configString))
            {
                return JsonMapper.ToObject(configString);
            }
        }
        var configString_1 = Common.GetResourceConfigString(Common.GetPlatformConfigName(configName));
        if (!string.IsNullOrEmpty(configString_1))
        {
            return JsonMapper.ToObject(configString_1);
        }
        if (string.IsNullOrEmpty(configString_1))
        {
            configString_1 = Common.GetResourceConfigString(configName);
            if (!string.IsNullOrEmpty(configString_1))
            {
                return JsonMapper.ToObject(configString_1);
            }
        }
        return null;
    }
    
    /// <summary>
    /// Reads the packaged file through a Java helper, which needs a live activity. onDone runs only
    /// when the helper returns a non-null array. Otherwise the callback never fires. The coroutine
    /// finishes on its first step because nothing here waits.
    /// </summary>
    public static IEnumerator GetStreamingAssetConfigString(string configName, Action<string> onDone)
    {
        var name = Common.GetStreamingAssetConfigPath(configName);

        var ajc = new AndroidJavaClass("com.lanroro.libs.Utils");

        var informtationJavaObject = ajc.CallStatic<AndroidJavaObject>("GetAssetFile", configName, Common.activity);
        if(informtationJavaObject != null)
        {
            var addr = informtationJavaObject.GetRawObject();
            if (addr != IntPtr.Zero)
            {
                byte[] bytes = AndroidJNIHelper.ConvertFromJNIArray<byte[]>(addr);
                onDone(Common.Decrypt(bytes, secret));
            }
            informtationJavaObject.Dispose();
        }
        ajc.Dispose();
        yield break;
    }

    [Serializable]
    private class CountryInfo
    {
        public string geoplugin_countryCode;
    }

    public static bool fetchingCountryCode;
    public static string countryCode;
    /// <summary>
    /// Only one request runs at a time: a second caller waits for the running one to finish and
    /// then ends. It reads the country code set by the first caller and does not fetch its own. The
    /// flag is cleared as soon as the response arrives. A request error or a parse failure leaves
    /// countryCode as it was, because the exception is swallowed.
    /// </summary>
    public static IEnumerator GetCountryCode()
    {
        if (fetchingCountryCode)
        {
            while (fetchingCountryCode)
                yield return null;
            yield break;
        }

        fetchingCountryCode = true;
        string url = "http://www.geoplugin.net/json.gp";
        WWW www = new WWW(url);
        yield return www;
        fetchingCountryCode = false;


        try
        {
            if (www.error == null)
            {
                var countryInfo = JsonUtility.FromJson<CountryInfo>(www.text);
                countryCode = countryInfo.geoplugin_countryCode;
            }
        }
        catch
        {
        }
        www.Dispose();
    }


}
