/*
 * Produces a canonical indented text form of JSON, so the same data with keys in any order gives
 * the same string. NormalizeJsonString parses the text, NormalizeToken rebuilds objects with
 * sorted keys, and the result is serialized indented.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

static class JsonUtility
{
    public static string NormalizeJsonString(string json)
    {
        JToken token = JToken.Parse(json);
        JToken normalized = NormalizeToken(token);
        // For example, {"b":1,"a":[{"d":2,"c":3}]} comes out with "a" before "b" and "c" before
        // "d".
        return JsonConvert.SerializeObject(normalized, Newtonsoft.Json.Formatting.Indented);
    }

    public static JToken NormalizeToken(JToken token)
    {
        JObject objToken = token as JObject;
        JArray arrToken = token as JArray;

        if (objToken != null)
        {
            List<JProperty> properties = new List<JProperty>(objToken.Properties());
            
            // Keys are compared ordinally, so the order is the same on every machine; duplicate
            // names cannot occur since JObject rejects them.
            properties.Sort(delegate (JProperty x, JProperty y) { return string.CompareOrdinal(x.Name, y.Name); });

            JObject normalizedObj = new JObject();

            foreach (JProperty property in properties)
            {
                normalizedObj.Add(property.Name, NormalizeToken(property.Value));
            }

            return normalizedObj;
        }
        else if (arrToken != null)
        {
            // Elements keep their order and are replaced in place, so the array passed in is
            // changed and returned, not copied.
            for (int i = 0; i < arrToken.Count; i++)
                arrToken[i] = NormalizeToken(arrToken[i]);
            return arrToken;
        }
        else
            return token;
    }
}
