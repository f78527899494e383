/*
 * Keeps the list of unfinished purchase receipts under one PersistentFile key so they survive a
 * restart. Each Add, Update or Remove loads the whole list, changes it and writes it back. Saving
 * serialises with BinaryFormatter, encrypts with Rijndael in CBC mode and stores Base64 text;
 * loading reverses this, and the binder limits which types may be restored.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;

public class PrefLastReceipt {
	// InAppPaymentWrapperのレシート保存先
	private const string _LAST_PURCHASED_RECEIPT_PREF_KEY = "TemporaryIncompleteInfo";
	// 暗号化で使用する
	private const string _KEY = "YOUR_RECEIPT_ENCRYPTION_KEY_32B!";
	private const string _IV = "YOUR_RECEIPT_ENCRYPTION_IV_32BY!";

	/// <summary>
	/// Appends without checking ids, so adding the same info twice stores two entries.
	/// </summary>
	public static void Add(InAppPaymentPurchaseInfo purchaseInfo) {
		// 無ければ作成して入れる
		IncompleteReceipt recipt = load();
		if (recipt == null) {
			recipt = new IncompleteReceipt();
		}
		recipt.infos.Add(purchaseInfo);
		save(recipt);
	}

	/// <summary>
	/// Replaces the first entry with a matching id and saves only if one matched; a missing key or
	/// empty list leaves storage untouched.
	/// </summary>
	public static void Update(InAppPaymentPurchaseInfo purchaseInfo) {
		// 指定のIDが無ければ何もしない
		IncompleteReceipt recipt = load();
		if (recipt == null || recipt.infos.Count == 0) {
			return;
		}
		bool dirty = false;
		for (int i = 0; i < recipt.infos.Count; i++) {
			if (purchaseInfo.id == recipt.infos[i].id) {
				recipt.infos[i] = purchaseInfo;
				dirty = true;
				break;
			}
		}
		if (!dirty) {
			return;
		}
		save(recipt);
	}

	/// <summary>
	/// Removes the first match. A list that becomes empty deletes the key, so Has() turns false; a
	/// stored list that was already empty returns early and keeps its key.
	/// </summary>
	public static void Remove(string id) {
		// 指定のIDが無ければ何もしない
		IncompleteReceipt recipt = load();
		if (recipt == null || recipt.infos.Count == 0) {
			return;
		}
		bool dirty = false;
		for (int i = 0; i < recipt.infos.Count; i++) {
			if (id == recipt.infos[i].id) {
				recipt.infos.RemoveAt(i);
				dirty = true;
				break;
			}
		}
		// 全部消えたらキーごと削除
		if (recipt.infos.Count == 0) {
			delete();
			return;
		}
		if (!dirty) {
			return;
		}
		save(recipt);
	}

	// リストア用に未処理のレシートリストを取り出す
	public static IncompleteReceipt GetIncompleteReceipt() {
		IncompleteReceipt recipt = load();
		return recipt;
	}

	/// <summary>
	/// Checks only that the key exists, not that its data decodes.
	/// </summary>
	public static bool Has() {
		return PersistentFile.hasKey(PrefLastReceipt._LAST_PURCHASED_RECEIPT_PREF_KEY);
	}

	private static void delete() {
		PersistentFile.deleteKey(_LAST_PURCHASED_RECEIPT_PREF_KEY);
	}

	/// <summary>
	/// Failures are logged and swallowed, so callers cannot tell whether the receipt was written.
	/// </summary>
	private static void save(IncompleteReceipt receipt) {
		try {
			using (MemoryStream ms = serialize(receipt)) {
				ByteArray ba = new ByteArray();
				ba.endian = "bigEndian";
				ba.Set(ms.GetBuffer());

				// 暗号化して保存する
				ba = encrypt(ba);

				string base64 = System.Convert.ToBase64String(ba.Get());
				PersistentFile.setString(PrefLastReceipt._LAST_PURCHASED_RECEIPT_PREF_KEY, base64);
			}
		} catch (Exception e) {
			// 取得できないことを除いて例外は投げないようにする
			DebugUtil.warning(new object[]{ "[IAPW_SAVE_ERROR]:" + e.Message });
		}
	}

	/// <summary>
	/// Returns null for a missing key, an empty string, any failure in decoding, decrypting or
	/// deserialising, or a root object of another type.
	/// </summary>
	private static IncompleteReceipt load() {
		if (!Has()) {
			return null;
		}
		IncompleteReceipt recipt = null;
		try {
			string base64 = PersistentFile.getString(PrefLastReceipt._LAST_PURCHASED_RECEIPT_PREF_KEY);
			if (base64 == null || base64 == string.Empty) {
				// PersistentFileに値が入っていなかったり
				return null;
			}
			byte[] rtn = System.Convert.FromBase64String(base64);
			ByteArray ba = new ByteArray();
			ba.endian = "bigEndian";
			ba.write(0, rtn, (uint)rtn.Length);
			ba = decrypt(ba);
			using (MemoryStream ms = new MemoryStream(ba.length)) {
				ms.Write(ba.bytes, 0, ba.length);
				recipt = deserialize(ms) as IncompleteReceipt;
			}
		} catch (Exception e) {
			// 取得できないことを除いて例外は投げないようにする
			DebugUtil.warning(new object[]{ "[IAPW_LOAD_ERROR]:" + e.Message });
		}
		return recipt;
	}

	/// <summary>
	/// Key and IV are the UTF-8 bytes of the two constants; they must be 32 bytes each to match the
	/// 256-bit key and block sizes.
	/// </summary>
	private static ByteArray encrypt(ByteArray src) {
		RijndaelManaged rijndael = new RijndaelManaged();
		rijndael.Padding = PaddingMode.PKCS7;
		rijndael.Mode = CipherMode.CBC;
		rijndael.KeySize = 256;
		rijndael.BlockSize = 256;
		byte[] key = System.Text.UTF8Encoding.UTF8.GetBytes(_KEY);
		byte[] vector = System.Text.UTF8Encoding.UTF8.GetBytes(_IV);
		ICryptoTransform encryptor = rijndael.CreateEncryptor(key, vector);

		MemoryStream encryptStream = new MemoryStream();
		CryptoStream encrypt = new CryptoStream(encryptStream, encryptor, CryptoStreamMode.Write);

		encrypt.Write(src.bytes, 0, src.length);
		encrypt.FlushFinalBlock();

		byte[] dest = encryptStream.ToArray();
		ByteArray ba = new ByteArray();
		ba.endian = "bigEndian";
		ba.Set(dest);
		return ba;
	}

	private static ByteArray decrypt(ByteArray src) {
		RijndaelManaged rijndael = new RijndaelManaged();
		rijndael.Padding = PaddingMode.PKCS7;
		rijndael.Mode = CipherMode.CBC;
		rijndael.KeySize = 256;
		rijndael.BlockSize = 256;
		byte[] key = System.Text.UTF8Encoding.UTF8.GetBytes(_KEY);
		byte[] vector = System.Text.UTF8Encoding.UTF8.GetBytes(_IV);
		ICryptoTransform decryptor = rijndael.CreateDecryptor(key, vector);

		MemoryStream decryptStream = new MemoryStream(src.bytes);
		CryptoStream decrypt = new CryptoStream(decryptStream, decryptor, CryptoStreamMode.Read);

		byte[] dest = new byte[src.length];
		decrypt.Read(dest, 0, dest.Length);
		ByteArray ba = new ByteArray();
		ba.endian = "bigEndian";
		ba.Set(dest);
		return ba;
	}

	private static MemoryStream serialize(object o) {
		MemoryStream ms = new MemoryStream();
		BinaryFormatter bf = new BinaryFormatter();
		bf.Serialize(ms, o);
		return ms;
	}

	private static object deserialize(MemoryStream ms) {
		BinaryFormatter bf = new BinaryFormatter();
		// 保存データに含まれうる型だけを復元する
		bf.Binder = new ReceiptSerializationBinder();
		// load writes the bytes into the stream first, which leaves the position at the end, so it
		// must be rewound.
		ms.Seek(0, SeekOrigin.Begin);
		object o = bf.Deserialize(ms);
		return o;
	}

	/// <summary>
	/// Throws for types outside the allowed set; load catches the exception and returns null.
	/// </summary>
	private sealed class ReceiptSerializationBinder : SerializationBinder {
		public override Type BindToType(string assemblyName, string typeName) {
			Type type = Type.GetType(typeName + ", " + assemblyName);
			if (!isAllowed(type)) {
				throw new SerializationException("Type not allowed: " + typeName);
			}
			return type;
		}

		/// <summary>
		/// Allows arrays and List&lt;T&gt; of allowed types, primitives, enums, string, DateTime
		/// and decimal, and serialisable non-delegate types from the assembly that defines
		/// IncompleteReceipt.
		/// </summary>
		private static bool isAllowed(Type type) {
			if (type == null) {
				return false;
			}
			if (type.IsArray) {
				return isAllowed(type.GetElementType());
			}
			if (type.IsGenericType) {
				if (type.GetGenericTypeDefinition() != typeof(List<>)) {
					return false;
				}
				foreach (Type arg in type.GetGenericArguments()) {
					if (!isAllowed(arg)) {
						return false;
					}
				}
				return true;
			}
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(DateTime) || type == typeof(decimal)) {
				return true;
			}
			return type.Assembly == typeof(IncompleteReceipt).Assembly && type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type);
		}
	}
}

[Serializable()]
public class IncompleteReceipt {
	/// <summary>
	/// Kept in insertion order; restore takes entries from the front.
	/// </summary>
	public List<InAppPaymentPurchaseInfo> infos = new List<InAppPaymentPurchaseInfo>();
}
