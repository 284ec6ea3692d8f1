/*
 * Wraps a value parsed by JavaScriptSerializer, where objects become Dictionary<string, object>
 * and arrays become object[]. Callers can walk the value by key and index without exceptions: a
 * missing key, a wrong container type or a too-large index yields an empty wrapper whose Value is
 * null. The typed readers convert Value through Convert, and Serialize writes it back to JSON
 * text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web.Script.Serialization;

namespace Auto3dBuilderServer.tools
{
    public class JsonObject
    {
        public static JsonObject Parse(string json)
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            object parsed;
            try
            {
                // Invalid JSON prints a message and gives a wrapper with a null Value instead of
                // throwing.
                parsed = serializer.DeserializeObject(json);
            }
            catch
            {
                System.Console.WriteLine("json不合法！");
                parsed = null;
            }
            return new JsonObject { Value = parsed };
        }

        public JsonObject this[string key]
        {
            get
            {
                var dic = Value as Dictionary<string, object>;
                if (dic != null && dic.ContainsKey(key) == true)
                {
                    return new JsonObject { Value = dic[key] };
                }
                else
                {
                    return new JsonObject();
                }
            }
        }

        public JsonObject this[int index]
        {
            get
            {
                var list = Value as object[];
                if (list != null && index < list.Length)
                {
                    return new JsonObject { Value = list[index] };
                }
                else
                {
                    return new JsonObject();
                }
            }
        }

        public T GetValue<T>()
        {
            // A null Value converts to null for reference types and throws for value types.
            return (T)Convert.ChangeType(this.Value, typeof(T));
        }

        public string Text()
        {
            // Convert maps null to an empty string, 0 or false, so obj["missing"].Integer()
            // returns 0.
            return Convert.ToString(this.Value);
        }

        public double Number()
        {
            return Convert.ToDouble(this.Value);
        }

        public int Integer()
        {
            return Convert.ToInt32(this.Value);
        }

        public bool Boolean()
        {
            return Convert.ToBoolean(this.Value);
        }

        public object Value { get; private set; }

        public int Length
        {
            get
            {
                var list = Value as object[];
                // Objects and scalars also report 0, since only arrays are counted.
                return list == null ? 0 : list.Length;
            }
        }

        public string Serialize()
        {
            var sb = new StringBuilder();
            // A null Value is written as null.
            new JavaScriptSerializer().Serialize(this.Value, sb);
            return sb.ToString();
        }
    }
}
