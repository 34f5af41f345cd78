using System;
using UnityEngine;

namespace BRARIMEX.Social
{
    /// <summary>
    /// The device's game-centre account (Game Center or Play Games) through the engine's Social
    /// API; the guest login tries it first.
    /// </summary>
    public static class SocialCenter
    {
        private static Platform platform;

        public static bool isAvailible()
        {
            return UnityEngine.Social.localUser != null;
        }

        public static void init(Platform current)
        {
            platform = current;
        }

        public static void authenticate(Action<bool> callback)
        {
            UnityEngine.Social.localUser.Authenticate(callback);
        }
    }
}
