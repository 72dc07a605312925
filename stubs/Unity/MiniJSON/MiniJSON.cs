// Stand-in for MiniJSON: objects decode to Hashtable, arrays to ArrayList, numbers to double; the parsing is done by Newtonsoft.Json.
using System.Collections;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class MiniJSON
{
    // Gives null when the text is not valid JSON.
    public static object jsonDecode(string json)
    {
        if (json == null)
        {
            return null;
        }
        try
        {
            using (JsonTextReader reader = new JsonTextReader(new StringReader(json)))
            {
                reader.DateParseHandling = DateParseHandling.None;
                // Newtonsoft's reader accepts single-quoted strings and unquoted property names,
                // which MiniJSON rejects. So this stub decodes some text that MiniJSON turns into
                // null.
                JToken token = JToken.ReadFrom(reader);
                return reader.Read() ? null : ToPlain(token);
            }
        }
        catch (JsonReaderException)
        {
            return null;
        }
    }

    public static string jsonEncode(object json)
    {
        return JsonConvert.SerializeObject(json);
    }

    private static object ToPlain(JToken token)
    {
        switch (token.Type)
        {
            case JTokenType.Object:
                Hashtable table = new Hashtable();
                foreach (JProperty property in ((JObject)token).Properties())
                {
                    table[property.Name] = ToPlain(property.Value);
                }
                return table;
            case JTokenType.Array:
                ArrayList list = new ArrayList();
                foreach (JToken item in (JArray)token)
                {
                    list.Add(ToPlain(item));
                }
                return list;
            case JTokenType.Integer:
            case JTokenType.Float:
                return token.Value<double>();
            case JTokenType.Boolean:
                return token.Value<bool>();
            case JTokenType.Null:
                return null;
            default:
                return (string)token;
        }
    }
}
