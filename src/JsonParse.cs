using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// JSON through Newtonsoft.Json. Objects are read as Dictionary&lt;string, object&gt;, arrays as
/// List&lt;object&gt;, whole numbers as long and other numbers as double, which is what the
/// Convert helpers read; text that looks like a date stays text.
/// </summary>
public static class JsonParse
{
    public static T DeserializeObject<T>(string json)
    {
        using (JsonTextReader reader = new JsonTextReader(new StringReader(json)))
        {
            reader.DateParseHandling = DateParseHandling.None;
            return (T)ToPlain(JToken.ReadFrom(reader));
        }
    }

    public static string SerializeObject(object value)
    {
        return JsonConvert.SerializeObject(value);
    }

    private static object ToPlain(JToken token)
    {
        if (token.Type == JTokenType.Object)
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            foreach (JProperty property in ((JObject)token).Properties())
            {
                dict[property.Name] = ToPlain(property.Value);
            }
            return dict;
        }
        if (token.Type == JTokenType.Array)
        {
            List<object> list = new List<object>();
            foreach (JToken item in (JArray)token)
            {
                list.Add(ToPlain(item));
            }
            return list;
        }
        return ((JValue)token).Value;
    }
}
