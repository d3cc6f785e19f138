// Stand-in for CodeStage AntiCheat: ObscuredInt/Float/Bool/String value wrappers kept XOR-ed with their crypto key.
using System;
using System.Text;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredInt : IEquatable<ObscuredInt>
	{
		static int s_CryptoKey = 444444;

		int m_Key;
		int m_Hidden;

		ObscuredInt(int value)
		{
			m_Key = s_CryptoKey;
			m_Hidden = value ^ m_Key;
		}

		public static void SetNewCryptoKey(int newKey) { s_CryptoKey = newKey; }

		int Value { get { return m_Hidden ^ m_Key; } }

		public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
		public static implicit operator int(ObscuredInt value) { return value.Value; }

		public static ObscuredInt operator ++(ObscuredInt value) { return new ObscuredInt(value.Value + 1); }
		public static ObscuredInt operator --(ObscuredInt value) { return new ObscuredInt(value.Value - 1); }

		public bool Equals(ObscuredInt other) { return Value == other.Value; }
		public override bool Equals(object obj) { return obj is ObscuredInt && Equals((ObscuredInt)obj); }
		public override int GetHashCode() { return Value.GetHashCode(); }
		public override string ToString() { return Value.ToString(); }
	}

	[Serializable]
	public struct ObscuredFloat : IEquatable<ObscuredFloat>
	{
		static int s_CryptoKey = 230887;

		int m_Key;
		int m_Hidden;

		ObscuredFloat(float value)
		{
			m_Key = s_CryptoKey;
			m_Hidden = BitConverter.SingleToInt32Bits(value) ^ m_Key;
		}

		public static void SetNewCryptoKey(int newKey) { s_CryptoKey = newKey; }

		float Value { get { return BitConverter.Int32BitsToSingle(m_Hidden ^ m_Key); } }

		public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
		public static implicit operator float(ObscuredFloat value) { return value.Value; }

		public bool Equals(ObscuredFloat other) { return Value.Equals(other.Value); }
		public override bool Equals(object obj) { return obj is ObscuredFloat && Equals((ObscuredFloat)obj); }
		public override int GetHashCode() { return Value.GetHashCode(); }
		public override string ToString() { return Value.ToString(); }
	}

	[Serializable]
	public struct ObscuredBool : IEquatable<ObscuredBool>
	{
		static byte s_CryptoKey = 215;

		byte m_Key;
		int m_Hidden;

		ObscuredBool(bool value)
		{
			m_Key = s_CryptoKey;
			m_Hidden = (value ? 213 : 181) ^ m_Key;
		}

		bool Value { get { return (m_Hidden ^ m_Key) == 213; } }

		public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
		public static implicit operator bool(ObscuredBool value) { return value.Value; }

		public bool Equals(ObscuredBool other) { return Value == other.Value; }
		public override bool Equals(object obj) { return obj is ObscuredBool && Equals((ObscuredBool)obj); }
		public override int GetHashCode() { return Value.GetHashCode(); }
		public override string ToString() { return Value.ToString(); }
	}

	[Serializable]
	public sealed class ObscuredString
	{
		static string s_CryptoKey = "4441";

		readonly string m_Key;
		readonly char[] m_Hidden;

		ObscuredString(string value)
		{
			m_Key = s_CryptoKey;
			m_Hidden = Xor(value, m_Key).ToCharArray();
		}

		public static void SetNewCryptoKey(string newKey) { s_CryptoKey = newKey; }

		static string Xor(string value, string key)
		{
			if (string.IsNullOrEmpty(key))
				return value;
			var sb = new StringBuilder(value.Length);
			for (int i = 0; i < value.Length; i++)
				sb.Append((char)(value[i] ^ key[i % key.Length]));
			return sb.ToString();
		}

		string Value { get { return Xor(new string(m_Hidden), m_Key); } }

		public static implicit operator ObscuredString(string value) { return value == null ? null : new ObscuredString(value); }
		public static implicit operator string(ObscuredString value) { return value == null ? null : value.Value; }

		public override bool Equals(object obj)
		{
			ObscuredString other = obj as ObscuredString;
			return other != null && Value == other.Value;
		}
		public override int GetHashCode() { return Value.GetHashCode(); }
		public override string ToString() { return Value; }
	}
}
