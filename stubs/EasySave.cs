// Stand-in for EasySave's string files: text saved under Application.persistentDataPath, AES-GCM encrypted with the password when encryptionOn.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class EasySave
{
	public static bool encryptionOn;
	public static string encryptionPassword = string.Empty;

	static string PathOf(string fileName) { return Application.persistentDataPath + "/" + fileName; }

	static byte[] Key(byte[] salt) { return Rfc2898DeriveBytes.Pbkdf2(encryptionPassword, salt, 10000, HashAlgorithmName.SHA256, 32); }

	public static void saveString(string text, string fileName)
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		if (!encryptionOn) {
			File.WriteAllText(PathOf(fileName), "P" + text);
			return;
		}
		byte[] plain = Encoding.UTF8.GetBytes(text);
		byte[] data = new byte[16 + 12 + 16 + plain.Length];
		RandomNumberGenerator.Fill(data.AsSpan(0, 28));
		using (AesGcm aes = new AesGcm(Key(data.AsSpan(0, 16).ToArray()), 16)) {
			aes.Encrypt(data.AsSpan(16, 12), plain, data.AsSpan(44), data.AsSpan(28, 16));
		}
		File.WriteAllText(PathOf(fileName), "E" + Convert.ToBase64String(data));
	}

	/// <summary>Empty for a missing file, or for one that does not decrypt with the current password.</summary>
	public static string loadString(string fileName)
	{
		if (!File.Exists(PathOf(fileName))) {
			return string.Empty;
		}
		string content = File.ReadAllText(PathOf(fileName));
		if (content.StartsWith("P")) {
			return content.Substring(1);
		}
		try {
			byte[] data = Convert.FromBase64String(content.Substring(1));
			byte[] plain = new byte[data.Length - 44];
			using (AesGcm aes = new AesGcm(Key(data.AsSpan(0, 16).ToArray()), 16)) {
				aes.Decrypt(data.AsSpan(16, 12), data.AsSpan(44), data.AsSpan(28, 16), plain);
			}
			return Encoding.UTF8.GetString(plain);
		} catch (Exception) {
			return string.Empty;
		}
	}
}
