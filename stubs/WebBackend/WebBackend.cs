// Stand-in for the game's web backend: version check, notices, SMS codes, register, password reset and the egg
// top-up check, over HTTP on 127.0.0.1:StandInSettings.WebPort. Answers come from the request and the state below.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using LitJson;
using UnityEngine;

public static class WebBackend
{
    /// <summary>GetVar's serverEnable (GAME_WEB_SERVER_ENABLED): false makes the client show the stop prompt.</summary>
    public static bool ServerEnabled = Environment.GetEnvironmentVariable("GAME_WEB_SERVER_ENABLED") != "false";
    /// <summary>GetVar's version (GAME_WEB_VERSION); Start sets it to Resources/config's version unless set before.</summary>
    public static string Version = Environment.GetEnvironmentVariable("GAME_WEB_VERSION");
    /// <summary>The last SMS code sent.</summary>
    public static string LastCode;
    /// <summary>Registered accounts: phone → password.</summary>
    public static readonly Dictionary<string, string> Accounts = new Dictionary<string, string>();
    static readonly Dictionary<string, string> codes = new Dictionary<string, string>();
    static HttpListener listener;

    public static void Start()
    {
        lock (codes)
        {
            if (listener != null) return;
            Version ??= Gconfig.instance["version"].ToString();
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + StandInSettings.WebPort + "/");
            listener.Start();
        }
        new Thread(() => { while (true) Serve(listener.GetContext()); }) { IsBackground = true }.Start();
    }

    static void Serve(HttpListenerContext ctx)
    {
        var req = ctx.Request;
        string body = new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd();
        Debug.Log("[web] " + req.HttpMethod + " " + Uri.UnescapeDataString(req.Url.PathAndQuery) + (body.Length > 0 ? " " + body : ""));
        NameValueCollection q = HttpUtility.ParseQueryString(req.Url.Query), form = HttpUtility.ParseQueryString(body);
        string answer;
        lock (codes)
        {
            try { answer = Answer(req.Url.AbsolutePath, q, form); }
            catch (Exception e) { Debug.Log("[web] " + e); answer = null; }
        }
        byte[] bytes = Encoding.UTF8.GetBytes(answer ?? "");
        ctx.Response.StatusCode = answer == null ? 404 : 200;
        ctx.Response.ContentType = "application/json; charset=utf-8";
        ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
        ctx.Response.Close();
    }

    static string Answer(string path, NameValueCollection q, NameValueCollection form)
    {
        string account = form["account"];
        switch (path)
        {
            case "/GetVar":
                string apk = "http://203.0.113.10:9090/apk/version" + Version.Replace('.', '_') + ".apk";
                return Json("serverEnable", ServerEnabled, "stopDesc", "", "version", Version, "url", apk,
                    "desc", "发现新版本" + Version + "，下载地址：" + apk,
                    "resServerUrl", "http://203.0.113.10:9090/res/", "gameServerUrl", "203.0.113.10");
            case "/notice/GetNotice":
                var notices = File.Exists(StandInSettings.NoticesFile ?? "") ? JsonMapper.ToObject(File.ReadAllText(StandInSettings.NoticesFile)) : new JsonData();
                notices.SetJsonType(JsonType.Array);
                var root = new JsonData();
                root["notice"] = notices;
                return root.ToJson();
            case "/register":
                return Accounts.ContainsKey(q["account"]) ? Sms(0, "该手机号已注册") : SendCode(q["account"]);
            case "/ForgetPass":
                return Accounts.ContainsKey(q["account"]) ? SendCode(q["account"]) : Sms(0, "该手机号未注册");
            case "/OnCoad":
                return CodeOk(account, form["smscode"]) ? Sms(1, "验证成功") : Sms(0, "验证码错误");
            case "/sendRegister":
                if (!CodeOk(account, form["smscode"])) return Sms(0, "验证码错误");
                if (Accounts.ContainsKey(account)) return Sms(0, "该手机号已注册");
                Accounts[account] = form["passwd"];
                GameServer.RegisterAccount(account, form["passwd"]);
                return Json("status", 1, "content", account, "error", "注册成功");
            case "/ResetPass":
                if (!CodeOk(account, form["code"]) || !Accounts.ContainsKey(account)) return Sms(0, "验证码错误");
                Accounts[account] = form["newpasswd"];
                GameServer.SetPassword(account, form["newpasswd"]);
                return Sms(1, "密码重置成功");
            case "/EggVoucher":
                SendCode((string)JsonMapper.ToObject(q["data"])["request"]["shouji"]);
                return Json("status", "ok", "msg", "验证码已发送");
            case "/EggYanzheng":
                var r = JsonMapper.ToObject(q["data"])["request"];
                return CodeOk((string)r["shouji"], (string)r["yzm"]) ? Json("status", "ok", "msg", "验证成功") : Json("status", "fail", "msg", "验证码错误");
        }
        return path.StartsWith("/apk/") ? "stand-in package " + path.Substring(5) : null;
    }

    static string SendCode(string phone)
    {
        LastCode = codes[phone] = System.Random.Shared.Next(1000, 10000).ToString();
        Debug.Log("[web] SMS code for " + phone + ": " + LastCode);
        return Sms(1, "验证码已发送");
    }

    static bool CodeOk(string phone, string code) => phone != null && codes.TryGetValue(phone, out var c) && c == code;

    static string Sms(int status, string error) => Json("status", status, "error", error);

    static string Json(params object[] kv)
    {
        var j = new JsonData();
        for (int i = 0; i < kv.Length; i += 2)
            j[(string)kv[i]] = kv[i + 1] is bool b ? new JsonData(b) : kv[i + 1] is int n ? new JsonData(n) : new JsonData((string)kv[i + 1]);
        return j.ToJson();
    }
}
