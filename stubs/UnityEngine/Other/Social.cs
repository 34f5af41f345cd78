// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms: there is no Game Center / Play Games here, so authentication always calls back false.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    class LocalUser : ILocalUser
    {
        public bool authenticated { get { return false; } }
        public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static readonly ILocalUser user = new LocalUser();
        public static ILocalUser localUser { get { return user; } }
    }
}
