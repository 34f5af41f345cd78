using System;

public class FbApiMessageType : BRARIMEX.MessageType{
    /// <summary>
    /// Passes the method as a delegate, so the URL is read when the base calls it.
    /// </summary>
    public FbApiMessageType(Type type, string path = null, bool hasRepository = true) : base(type, PortalApiUrl, path, hasRepository) {
    }

    private static string PortalApiUrl() {
        return _.BuildParams.PortalApiUrl();
    }
}
