/*
 * Extension methods that send Hashtable and Dictionary encoding, and string decoding, through
 * MiniJSON. The decode helpers use "as", so a decoded value of the other collection type comes
 * back as null instead of throwing.
 */
using System.Collections;
using System.Collections.Generic;


public static class MiniJsonExtensions {

        public static string toJson(this Hashtable obj) {
                return MiniJSON.jsonEncode(obj);
        }

        public static string toJson(this Dictionary<string, string> obj) {
                return MiniJSON.jsonEncode(obj);
        }

        public static ArrayList arrayListFromJson(this string json) {
                return MiniJSON.jsonDecode(json) as ArrayList;
        }
        public static Hashtable hashtableFromJson(this string json) {
                return MiniJSON.jsonDecode(json) as Hashtable;
        }
}
