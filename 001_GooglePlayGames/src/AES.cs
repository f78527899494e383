/*
 * Encrypts and decrypts bytes with Rijndael in CBC mode, using a 256-bit block, a 256-bit key and
 * PKCS7 padding. The string overloads wrap the byte overloads, turning UTF-8 text into Base64
 * ciphertext and back. Encryption takes its key from KEYSTR_A and decryption from KEYSTR_B, and
 * both use the IV in IVSTR, so a round trip only works when the two key strings decode to the same
 * bytes.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;

public class AES
{
	private const string KEYSTR_A = "AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA=";
	private const string KEYSTR_B = "AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA=";
	private const string IVSTR    = "UzdWMybIoAG89tHddiy/uq9v80xbIRuqwwqoNZUE1SA=";

	// 暗号化やら文字列変換やら色々します
	public static string encrypt(string text)
	{
		// Text is encoded as UTF-8 here, and decrypt(string) decodes with UTF-8, so the two string
		// overloads undo each other.
		byte[] str = Encoding.UTF8.GetBytes(text);
		byte[] encrypted = null;
		//暗号化
		encrypt(str, out encrypted);

		//base64に変換
		return System.Convert.ToBase64String(encrypted);
	}

	// 暗号化
	public static void encrypt(byte[] str, out byte[] encrypted)
	{
		RijndaelManaged rijndael = new RijndaelManaged();

		//RijndaelManagedオブジェクトのPaddingプロパティにPKCS7を設定
		rijndael.Padding   = PaddingMode.PKCS7;
		rijndael.Mode      = CipherMode.CBC;
		// A 256-bit block means the IV must be 32 bytes and every ciphertext is a multiple of 32
		// bytes; for example, a 5-byte input becomes 32 bytes and a 32-byte input becomes 64.
		rijndael.BlockSize = 256;
		rijndael.KeySize   = 256;

		//共有鍵をbyte配列に変換
		byte[] key = System.Convert.FromBase64String(KEYSTR_A);

		//初期化ベクトルをbyte配列に変換
		byte[] iv = System.Convert.FromBase64String(IVSTR);

		//暗号化オブジェクトの作成
		ICryptoTransform encryptor = rijndael.CreateEncryptor(key, iv);

		using (MemoryStream mStream = new MemoryStream())
		{
			//ストリームを暗号化モードでオープン
			using (CryptoStream ctStream = new CryptoStream(mStream, encryptor, CryptoStreamMode.Write))
			{
				//暗号化したいデータを暗号化ストリームに書き込む
				ctStream.Write(str, 0, str.Length);
				// Flushing writes the padded last block; ToArray runs after the CryptoStream is
				// disposed, which MemoryStream still allows once closed.
				ctStream.FlushFinalBlock();
			}
			// 暗号化したデータの取得と格納
			encrypted = mStream.ToArray();
		}
	}

	// 復号化やら文字列変換やら色々します
	public static string decrypt(string text)
	{
		// Input that is not valid Base64 throws a FormatException here, before any decryption.
		byte[] encryptByte = System.Convert.FromBase64String(text);
		byte[] dst = null;

		//復号化
		decrypt(encryptByte, out dst);

		//復号化したデータを文字列に変換
		return System.Text.Encoding.UTF8.GetString(dst);
	}

	public static void decrypt(byte[] encryptByte, out byte[] dst)
	{
		RijndaelManaged Rijndael = new RijndaelManaged();

		// RijndaelManagedオブジェクトのPaddingプロパティにPKCS7を設定
		Rijndael.Padding   = PaddingMode.PKCS7;
		Rijndael.Mode      = CipherMode.CBC;
		Rijndael.BlockSize = 256;
		Rijndael.KeySize   = 256;

		//共有鍵をbyte配列に変換
		byte[] key = System.Convert.FromBase64String(KEYSTR_B);

		//初期化ベクトルをbyte配列に変換
		byte[] iv = System.Convert.FromBase64String(IVSTR);

		//復号化オブジェクトの作成
		ICryptoTransform decryptor = Rijndael.CreateDecryptor(key, iv);

		using (MemoryStream mStream = new MemoryStream())
		{
			//ストリームを復号モードでオープン
			using (CryptoStream ctStream = new CryptoStream(mStream, decryptor, CryptoStreamMode.Write))
			{
				//復号化したいデータを復号化ストリームに書き込む
				ctStream.Write(encryptByte, 0, encryptByte.Length);
			}
			// The padded last block is only processed when the CryptoStream is disposed, so the
			// result must be read after the inner using ends; a wrong key or damaged data usually
			// throws a CryptographicException at that point.
			dst = mStream.ToArray();
		}
	}
}
