/*
 * Decrypt undoes Encrypt: it reads the Base64 text back as the IV followed by the ciphertext, then
 * decrypts with the same key.
 */
using System;
using System.Security.Cryptography;
using System.Text;

// Encrypts the game's save strings: AES-256-CBC, random IV prepended, Base64 text.
public class SimplerAES
{
	private static readonly byte[] key = Encoding.UTF8.GetBytes("TruckGarageSaves.k3y#2x9QmV7wLpR");

	public string Encrypt(string text)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = key;
			// A fresh random IV comes with each Aes instance, so the same text encrypts
			// differently on every save.
			byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV);
			byte[] data = new byte[aes.IV.Length + cipher.Length];
			aes.IV.CopyTo(data, 0);
			cipher.CopyTo(data, aes.IV.Length);
			return Convert.ToBase64String(data);
		}
	}

	public string Decrypt(string text)
	{
		byte[] data = Convert.FromBase64String(text);
		using (Aes aes = Aes.Create())
		{
			aes.Key = key;
			// The first 16 bytes, AES's block size, are the IV that Encrypt put first; everything
			// after them is ciphertext.
			return Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(16), data.AsSpan(0, 16)));
		}
	}
}
