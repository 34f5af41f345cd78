// Stand-in for the game's server: the marks by which Server finds each area's handlers.
using System;

namespace GameServer
{
    /// <summary>
    /// A handler of these request paths: a game method ("getQuests"), or "portal:" and a portal
    /// method. The method takes (JsonArray args) or (string path, JsonArray args) and answers the
    /// reply's JSON.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class HandlesAttribute : Attribute
    {
        public readonly string[] Paths;

        public HandlesAttribute(params string[] paths)
        {
            Paths = paths;
        }
    }

    /// <summary>
    /// Adds side fields to every game reply: void (string method, JsonObject reply).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class SideFieldsAttribute : Attribute
    {
    }
}
