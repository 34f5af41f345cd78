// Stand-in for the Prime31 plug-in helpers that the Facebook code uses: its JSON decoder and the friend list shapes.
using System.Collections.Generic;
using System.Text.Json;

namespace Prime31
{
    public static class Json
    {
        /// <summary>
        /// Turns a decoded JSON value (dictionaries, lists, numbers, strings) into T by field name.
        /// </summary>
        public static T decodeObject<T>(object value)
        {
            string text = JsonSerializer.Serialize(value);
            return JsonSerializer.Deserialize<T>(text, new JsonSerializerOptions { IncludeFields = true });
        }
    }

    public class FacebookFriendsResult
    {
        public List<FacebookFriend> data = new List<FacebookFriend>();
    }

    public class FacebookFriend
    {
        public string id;
        public string name;
        public Picture picture;

        public class Picture
        {
            public PictureData data;
        }

        public class PictureData
        {
            public string url;
        }
    }
}
