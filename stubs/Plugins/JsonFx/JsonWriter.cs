// Stand-in for JsonFx 1.x: JsonWriter (objects to JSON text: dictionaries in insertion order, public properties then fields, enums by name).
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace JsonFx.Json
{
	public class JsonWriter
	{
		public static string Serialize(object value)
		{
			var sb = new StringBuilder();
			Write(sb, value);
			return sb.ToString();
		}

		static void Write(StringBuilder sb, object value)
		{
			if (value == null || value is DBNull)
			{
				sb.Append("null");
				return;
			}
			if (value is string)
			{
				WriteString(sb, (string)value);
				return;
			}
			if (value is bool)
			{
				sb.Append((bool)value ? "true" : "false");
				return;
			}
			if (value is Enum)
			{
				WriteString(sb, value.ToString());
				return;
			}
			if (value is float)
			{
				sb.Append(((float)value).ToString("r", CultureInfo.InvariantCulture));
				return;
			}
			if (value is double)
			{
				sb.Append(((double)value).ToString("r", CultureInfo.InvariantCulture));
				return;
			}
			if (value is char)
			{
				WriteString(sb, value.ToString());
				return;
			}
			if (value is DateTime)
			{
				WriteString(sb, ((DateTime)value).ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture));
				return;
			}
			if (value is TimeSpan || value is Guid || value is Uri)
			{
				WriteString(sb, Convert.ToString(value, CultureInfo.InvariantCulture));
				return;
			}
			if (value.GetType().IsPrimitive || value is decimal)
			{
				sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
				return;
			}
			IDictionary dict = value as IDictionary;
			if (dict != null)
			{
				sb.Append('{');
				bool first = true;
				foreach (DictionaryEntry entry in dict)
				{
					if (!first) sb.Append(',');
					first = false;
					WriteString(sb, Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
					sb.Append(':');
					Write(sb, entry.Value);
				}
				sb.Append('}');
				return;
			}
			IEnumerable list = value as IEnumerable;
			if (list != null)
			{
				sb.Append('[');
				bool first = true;
				foreach (object item in list)
				{
					if (!first) sb.Append(',');
					first = false;
					Write(sb, item);
				}
				sb.Append(']');
				return;
			}
			WriteObject(sb, value);
		}

		static void WriteObject(StringBuilder sb, object value)
		{
			Type type = value.GetType();
			sb.Append('{');
			bool first = true;
			foreach (PropertyInfo prop in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (!prop.CanRead || !prop.CanWrite || prop.GetGetMethod() == null || prop.GetSetMethod() == null || prop.GetIndexParameters().Length > 0)
					continue;
				if (!first) sb.Append(',');
				first = false;
				WriteString(sb, prop.Name);
				sb.Append(':');
				Write(sb, prop.GetValue(value, null));
			}
			foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (!first) sb.Append(',');
				first = false;
				WriteString(sb, field.Name);
				sb.Append(':');
				Write(sb, field.GetValue(value));
			}
			sb.Append('}');
		}

		static void WriteString(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default:
						if (c < ' ')
							sb.Append("\\u").Append(((int)c).ToString("X4"));
						else
							sb.Append(c);
						break;
				}
			}
			sb.Append('"');
		}
	}
}
