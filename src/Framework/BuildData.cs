using System;
using System.Collections.Generic;

/// <summary>
/// The server addresses of one build (production or development). Both builds point at the
/// server named by the setting GAME_SERVER_URL (default http://127.0.0.1:8765), read on every
/// call.
/// </summary>
public class BuildData
{
    public enum BackendType
    {
        Fb,
        Standalone
    }

    public const string ServerUrlSetting = "GAME_SERVER_URL";

    public static readonly BuildData FishFb = new BuildData("FishFb");
    public static readonly BuildData FishdevMobile = new BuildData("FishdevMobile");
    public static readonly List<BuildData> Urls = new List<BuildData> { FishFb, FishdevMobile };

    private static bool secure;

    public readonly string name;

    public BackendType Backend { get; private set; }

    private BuildData(string name)
    {
        this.name = name;
    }

    public static void UseSecureConnection(bool useSecure)
    {
        secure = useSecure;
    }

    public void SetBackend(BackendType backend)
    {
        Backend = backend;
    }

    /// <summary>
    /// The server's base address, with the scheme that UseSecureConnection chose.
    /// </summary>
    public string CurrentUrl
    {
        get
        {
            string url = Environment.GetEnvironmentVariable(ServerUrlSetting);
            UriBuilder uri = new UriBuilder(string.IsNullOrEmpty(url) ? "http://127.0.0.1:8765" : url);
            uri.Scheme = secure ? "https" : "http";
            return uri.Uri.GetLeftPart(UriPartial.Authority);
        }
    }

    public string MobileJsonApiUrl() { return CurrentUrl + "/api/mobile"; }
    public string PortalApiUrl() { return CurrentUrl + "/api/portal"; }
    public string RequiredProtocolUrl() { return CurrentUrl + "/protocol"; }
    public string LangFileUrl() { return CurrentUrl + "/lang"; }
    public string FbApiUrl() { return CurrentUrl + "/fb/"; }
    public string SaLoginUrl() { return CurrentUrl + "/sa/login"; }
    public string SaAcceptRodoUrl() { return CurrentUrl + "/sa/acceptRodo"; }
    public string SaApiUrl() { return CurrentUrl + "/sa/api/"; }
    public string AssetUrl() { return CurrentUrl + "/assets"; }
}
