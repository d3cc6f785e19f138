// Stand-in for JsonFx 1.x: JsonReader (JSON text to Dictionary<string,object> / typed arrays / public fields), parsing handed to Newtonsoft.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace JsonFx.Json
{
	public class JsonReader
	{
		public static object Deserialize(string value)
		{
			return Deserialize(value, null);
		}

		public static T Deserialize<T>(string value)
		{
			object result = Deserialize(value, typeof(T));
			return result == null ? default(T) : (T)result;
		}

		public static object Deserialize(string value, Type type)
		{
			if (string.IsNullOrWhiteSpace(value))
				return null;
			object untyped = Parse(value);
			if (type == null || type == typeof(object))
				return untyped;
			return JsonCoercion.Coerce(untyped, type);
		}

		static object Parse(string text)
		{
			var reader = new Newtonsoft.Json.JsonTextReader(new System.IO.StringReader(text));
			reader.DateParseHandling = Newtonsoft.Json.DateParseHandling.None;
			reader.FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Double;
			JToken token = JToken.ReadFrom(reader);
			return Untyped(token);
		}

		// JsonFx 1.x typing: object -> Dictionary<string,object>, integer -> int (long past int),
		// real -> double, array of one element type -> typed array, otherwise object[].
		static object Untyped(JToken token)
		{
			switch (token.Type)
			{
				case JTokenType.Object:
				{
					var dict = new Dictionary<string, object>();
					foreach (JProperty prop in ((JObject)token).Properties())
						dict[prop.Name] = Untyped(prop.Value);
					return dict;
				}
				case JTokenType.Array:
				{
					var items = new List<object>();
					Type common = null;
					bool mixed = false;
					foreach (JToken item in (JArray)token)
					{
						object v = Untyped(item);
						items.Add(v);
						Type t = v == null ? null : v.GetType();
						if (t == null)
							mixed = true;
						else if (common == null)
							common = t;
						else if (common != t)
							mixed = true;
					}
					Type element = (mixed || common == null) ? typeof(object) : common;
					Array array = Array.CreateInstance(element, items.Count);
					for (int i = 0; i < items.Count; i++)
						array.SetValue(items[i], i);
					return array;
				}
				case JTokenType.Integer:
				{
					object raw = ((JValue)token).Value;
					if (raw is System.Numerics.BigInteger)
						return (double)(System.Numerics.BigInteger)raw;
					long l = Convert.ToInt64(raw, CultureInfo.InvariantCulture);
					if (l >= int.MinValue && l <= int.MaxValue)
						return (int)l;
					return l;
				}
				case JTokenType.Float:
					return Convert.ToDouble(((JValue)token).Value, CultureInfo.InvariantCulture);
				case JTokenType.String:
					return (string)((JValue)token).Value;
				case JTokenType.Boolean:
					return (bool)((JValue)token).Value;
				case JTokenType.Null:
				case JTokenType.Undefined:
					return null;
				default:
					return ((JValue)token).Value;
			}
		}
	}

	// 파싱된 값을 대상 타입으로 맞춘다 (public 필드와 쓰기 가능한 속성을 이름 그대로 채움)
	static class JsonCoercion
	{
		public static object Coerce(object value, Type type)
		{
			if (type == null || type == typeof(object))
				return value;
			if (value == null)
				return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;

			Type underlying = Nullable.GetUnderlyingType(type);
			if (underlying != null)
				return Coerce(value, underlying);

			if (type.IsInstanceOfType(value) && !(value is Array && type.IsArray && type != value.GetType()))
				return value;

			if (type.IsEnum)
			{
				string s = value as string;
				if (s != null)
					return Enum.Parse(type, s, true);
				return Enum.ToObject(type, Convert.ChangeType(value, Enum.GetUnderlyingType(type), CultureInfo.InvariantCulture));
			}

			if (type == typeof(string))
				return Convert.ToString(value, CultureInfo.InvariantCulture);

			if (type == typeof(DateTime))
				return value is string ? DateTime.Parse((string)value, CultureInfo.InvariantCulture) : Convert.ToDateTime(value, CultureInfo.InvariantCulture);

			if (type == typeof(TimeSpan) && value is string)
				return TimeSpan.Parse((string)value, CultureInfo.InvariantCulture);

			if (type == typeof(Guid) && value is string)
				return new Guid((string)value);

			if (type.IsPrimitive || type == typeof(decimal))
				return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);

			MethodInfo implicitOp = FindImplicit(type, value.GetType());
			if (implicitOp != null)
			{
				Type param = implicitOp.GetParameters()[0].ParameterType;
				return implicitOp.Invoke(null, new object[] { Coerce(value, param) });
			}

			if (type.IsArray)
			{
				Type element = type.GetElementType();
				IList source = AsList(value);
				Array array = Array.CreateInstance(element, source.Count);
				for (int i = 0; i < source.Count; i++)
					array.SetValue(Coerce(source[i], element), i);
				return array;
			}

			IDictionary<string, object> map = value as IDictionary<string, object>;

			if (typeof(IDictionary).IsAssignableFrom(type) && map != null)
			{
				Type keyType = typeof(object), valueType = typeof(object);
				if (type.IsGenericType)
				{
					Type[] args = type.GetGenericArguments();
					keyType = args[0];
					valueType = args[1];
				}
				IDictionary dict = (IDictionary)Activator.CreateInstance(type);
				foreach (KeyValuePair<string, object> pair in map)
					dict[Coerce(pair.Key, keyType)] = Coerce(pair.Value, valueType);
				return dict;
			}

			if (typeof(IList).IsAssignableFrom(type))
			{
				Type element = type.IsGenericType ? type.GetGenericArguments()[0] : typeof(object);
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in AsList(value))
					list.Add(Coerce(item, element));
				return list;
			}

			if (map != null)
			{
				object target = Activator.CreateInstance(type, true);
				foreach (KeyValuePair<string, object> pair in map)
				{
					FieldInfo field = type.GetField(pair.Key, BindingFlags.Public | BindingFlags.Instance);
					if (field != null && !field.IsInitOnly)
					{
						field.SetValue(target, Coerce(pair.Value, field.FieldType));
						continue;
					}
					PropertyInfo prop = type.GetProperty(pair.Key, BindingFlags.Public | BindingFlags.Instance);
					if (prop != null && prop.CanWrite && prop.GetSetMethod() != null && prop.GetIndexParameters().Length == 0)
						prop.SetValue(target, Coerce(pair.Value, prop.PropertyType), null);
				}
				return target;
			}

			return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		static IList AsList(object value)
		{
			IList list = value as IList;
			if (list != null)
				return list;
			return new object[] { value };
		}

		static MethodInfo FindImplicit(Type type, Type from)
		{
			MethodInfo fallback = null;
			foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | BindingFlags.Static))
			{
				if (m.Name != "op_Implicit" || m.ReturnType != type)
					continue;
				Type param = m.GetParameters()[0].ParameterType;
				if (param.IsAssignableFrom(from))
					return m;
				if (param.IsPrimitive || param == typeof(string))
					fallback = fallback ?? m;
			}
			return fallback;
		}
	}
}
