/*
 * Adds extension methods that pass Hashtable, dictionary and string values to MiniJSON encoding
 * and decoding.
 */
using System.Collections;
using System.Collections.Generic;

namespace PolyXXJSON
{
    public static class MiniJsonExtensions
    {
        public static string toJson(this Hashtable obj)
        {
            return MiniJSON.jsonEncode(obj);
        }

        public static string toJson(this Dictionary<string, string> obj)
        {
            return MiniJSON.jsonEncode(obj);
        }

        public static ArrayList arrayListFromJson(this string json)
        {
            // The as cast returns null when the decoded root is not an array, including when
            // decoding produced null.
            return MiniJSON.jsonDecode(json) as ArrayList;
        }

        public static Hashtable hashtableFromJson(this string json)
        {
            return MiniJSON.jsonDecode(json) as Hashtable;
        }
    }
}
