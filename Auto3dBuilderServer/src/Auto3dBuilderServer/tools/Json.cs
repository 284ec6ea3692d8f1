/*
 * Builds a JSON object text by accumulating comma-separated "key":value pairs in a private string
 * and wrapping them in braces in getJson. Each addProperty reads val, which appends a comma when
 * pairs are already stored, and then writes the new pair back. This places separators only between
 * pairs. Nested Json values and Json arrays are embedded through each child's getJson. Other
 * values are formatted by Newtonsoft.Json, by JavaScriptSerializer or with the invariant culture.
 * Keys are never checked, so adding the same key twice writes both pairs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;

namespace Auto3dBuilderServer.tools
{
    /// <summary>
    /// Builds a JSON object by string concatenation; string values are escaped, keys are not, so
    /// quotes or backslashes in a key produce invalid JSON.
    /// </summary>
    public class Json
    {

        private string _val = "";
        /// <summary>
        /// Example: after adding a=1 the stored text is "a":1, so val returns "a":1, with a
        /// trailing comma, and adding b=2 stores "a":1,"b":2.
        /// </summary>
        public string val
        {
            get
            {
                if (_val == "")
                {
                    return _val;
                }
                else
                {
                    return _val + ",";
                }

            }
            set
            {
                _val = value;
            }
        }

        public void addProperty(string key, string value)
        {
            // JsonConvert.ToString quotes and escapes the text; a null value throws on ToString
            // before that.
            val = val + "\"" + key + "\":" + JsonConvert.ToString(value.ToString());
        }

        public void addProperty(string key, Json value)
        {
            val = val + "\"" + key + "\":" + value.getJson();
        }

        public void addProperty(string key, JsonObject value)
        {
            val = val + "\"" + key + "\":" + value.Serialize();
        }

        public void addProperty(string key, Boolean value)
        {
            string _value = value ? "true" : "false";
            val = val + "\"" + key + "\":" + _value;
        }

        public void addProperty(string key, int value)
        {
            val = val + "\"" + key + "\":" + value.ToString();
        }

        public void addProperty(string key, long value)
        {
            val = val + "\"" + key + "\":" + value.ToString();
        }

        public void addProperty(string key, float value)
        {
            // Written with the invariant culture, so a comma-decimal locale still writes 1.5.
            val = val + "\"" + key + "\":" + value.ToString(CultureInfo.InvariantCulture);
        }

        public void addProperty(string key, Double value)
        {
            val = val + "\"" + key + "\":" + value.ToString(CultureInfo.InvariantCulture);
        }

        public void addProperty(string key, Json[] value)
        {
            // An empty array gives [].
            var children = new string[value.Length];
            for (int i = 0; i < value.Length; i++)
            {
                children[i] = value[i].getJson();
            }
            val = val + "\"" + key + "\":" + "[" + String.Join(",", children) + "]";
        }

        public void addProperty<T>(string key, T[] value)
        {
            // Writes the elements as a JSON array; use the Json[] or List<Json> overloads for Json
            // elements.
            val = val + "\"" + key + "\":" + JsonConvert.SerializeObject(value);
        }



        /// <summary>
        /// Reads _val rather than val, so no trailing comma is placed before the closing brace;
        /// with no pairs the result is {}.
        /// </summary>
        public string getJson()
        {
            return "{" + _val + "}";

        }


        internal void addProperty(string key, List<Json> value)
        {
            var children = new string[value.Count];
            for (int i = 0; i < value.Count; i++)
            {
                children[i] = value[i].getJson();
            }
            val = val + "\"" + key + "\":" + "[" + String.Join(",", children) + "]";
        }
    }
}
