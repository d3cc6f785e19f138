using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace CryptClass
{
	/// <summary>
	/// 서버와 주고받는 cryptData 의 AES 암복호화.
	/// Manager_Platform.AESEncrypt256 과 같은 방식: Rijndael 기본값(CBC, PKCS7),
	/// 키 문자열과 그 길이(ASCII)를 salt 로 한 PasswordDeriveBytes 에서 키 32바이트, IV 16바이트, 결과는 Base64.
	/// 본문은 UTF-8 로 다룬다.
	/// </summary>
	public static class Crypto
	{
		public static string AES_encrypt(string text, string key)
		{
			RijndaelManaged RijndaelCipher = new RijndaelManaged();

			byte[] PlainText = Encoding.UTF8.GetBytes(text);
			// Salt is the key length as ASCII digits, e.g. a 16-character key gives the bytes of
			// "16". Decrypt must build it the same way.
			byte[] Salt = Encoding.ASCII.GetBytes(key.Length.ToString());
			PasswordDeriveBytes SecretKey = new PasswordDeriveBytes(key, Salt);

			// Key is the first 32 derived bytes and IV the next 16. Both methods must call
			// GetBytes in this order.
			ICryptoTransform Encryptor = RijndaelCipher.CreateEncryptor(SecretKey.GetBytes(32), SecretKey.GetBytes(16));

			MemoryStream memoryStream = new MemoryStream();
			CryptoStream cryptoStream = new CryptoStream(memoryStream, Encryptor, CryptoStreamMode.Write);
			cryptoStream.Write(PlainText, 0, PlainText.Length);
			// Writes the padded final block before ToArray reads the stream. PKCS7 always pads, so
			// empty text still gives 16 bytes.
			cryptoStream.FlushFinalBlock();

			byte[] CipherBytes = memoryStream.ToArray();
			memoryStream.Close();
			cryptoStream.Close();

			return Convert.ToBase64String(CipherBytes);
		}

		public static string AES_decrypt(string text, string key)
		{
			RijndaelManaged RijndaelCipher = new RijndaelManaged();

			byte[] EncryptedData = Convert.FromBase64String(text);
			byte[] Salt = Encoding.ASCII.GetBytes(key.Length.ToString());
			PasswordDeriveBytes SecretKey = new PasswordDeriveBytes(key, Salt);

			ICryptoTransform Decryptor = RijndaelCipher.CreateDecryptor(SecretKey.GetBytes(32), SecretKey.GetBytes(16));

			MemoryStream memoryStream = new MemoryStream(EncryptedData);
			CryptoStream cryptoStream = new CryptoStream(memoryStream, Decryptor, CryptoStreamMode.Read);

			MemoryStream plainStream = new MemoryStream();
			cryptoStream.CopyTo(plainStream);

			memoryStream.Close();
			cryptoStream.Close();

			return Encoding.UTF8.GetString(plainStream.ToArray());
		}
	}
}
