// Stand-in for the MiniJSON class (jsonEncode/jsonDecode), which no registry serves: JSON text to
// Hashtable, ArrayList, string, double, bool or null and back, handing the parsing and writing on to
// Newtonsoft.Json. Text that isn't JSON decodes to null.
using System.Collections;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static class MiniJSON
{
    public static string jsonEncode(object json)
    {
        return JsonConvert.SerializeObject(json);
    }

    public static object jsonDecode(string json)
    {
        try
        {
            return ToObject(JToken.ReadFrom(new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None }));
        }
        catch (JsonException)
        {
            return null;
        }
    }

    static object ToObject(JToken token)
    {
        switch (token.Type)
        {
            case JTokenType.Object:
                Hashtable table = new Hashtable();
                foreach (JProperty p in ((JObject)token).Properties())
                    table[p.Name] = ToObject(p.Value);
                return table;
            case JTokenType.Array:
                return new ArrayList(token.Select(ToObject).ToList());
            case JTokenType.Integer:
            case JTokenType.Float:
                return token.Value<double>();
            case JTokenType.Null:
                return null;
            default:
                return ((JValue)token).Value;
        }
    }
}
