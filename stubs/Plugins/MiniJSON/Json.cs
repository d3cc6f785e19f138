// Stand-in for MiniJSON: Json.Deserialize handed to Newtonsoft (Dictionary<string,object>, List<object>, long, double, string, bool).
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
	public static class Json
	{
		// 잘못된 JSON이면 null
		public static object Deserialize(string json)
		{
			if (json == null)
				return null;
			try
			{
				var reader = new Newtonsoft.Json.JsonTextReader(new System.IO.StringReader(json));
				reader.DateParseHandling = Newtonsoft.Json.DateParseHandling.None;
				return Convert(JToken.ReadFrom(reader));
			}
			catch (Newtonsoft.Json.JsonException)
			{
				return null;
			}
		}

		static object Convert(JToken token)
		{
			switch (token.Type)
			{
				case JTokenType.Object:
				{
					var dict = new Dictionary<string, object>();
					foreach (JProperty prop in ((JObject)token).Properties())
						dict[prop.Name] = Convert(prop.Value);
					return dict;
				}
				case JTokenType.Array:
				{
					var list = new List<object>();
					foreach (JToken item in (JArray)token)
						list.Add(Convert(item));
					return list;
				}
				case JTokenType.Integer:
					return System.Convert.ToInt64(((JValue)token).Value, CultureInfo.InvariantCulture);
				case JTokenType.Float:
					return System.Convert.ToDouble(((JValue)token).Value, CultureInfo.InvariantCulture);
				case JTokenType.Null:
				case JTokenType.Undefined:
					return null;
				default:
					return ((JValue)token).Value;
			}
		}
	}
}
