/*
 * Stores a file under Application.persistentDataPath through BinaryFiler and keeps in PlayerPrefs
 * the value needed to read it back. Hashtable saves use a fresh random 32-bit key and encrypted
 * writes a fresh 16-char password. Either one is stored under the convMD5Hash of _makeKeyword, and
 * load and the read methods fetch it from there. The file and that pref must therefore stay in
 * step.
 */
using pumpkin.geom;
using System;
using System.Collections;
using UnityEngine;
public class TemporaryFile
{
	private string _fileName;

	private BinaryFiler _filer;

	public TemporaryFile(string fileName, bool bICloudBackupFlag = false)
	{
		this._fileName = UnityEngine.Application.persistentDataPath + "/" + fileName;
		string pathKey = "WSrSCWgpZMnzDQiQ";
		// Records persistentDataPath once, the first time no value is stored yet.
		if (!PersistentFile.hasKey(pathKey))
		{
			PersistentFile.setString(pathKey, UnityEngine.Application.persistentDataPath);
			PersistentFile.save();
		}
		this._filer = new BinaryFiler();
	}

	public void clear()
	{
		this._filer.clear(this._fileName);
	}

	public void save(Hashtable param)
	{
		byte[] seed = new byte[4];
		new System.Security.Cryptography.RNGCryptoServiceProvider().GetBytes(seed);
		// A new key is drawn on every save, so the stored pref must be updated with the file, as
		// the lines below do.
		int key = BitConverter.ToInt32(seed, 0);
		this._filer.save(this._fileName, param, (uint)key, true, true);
		string prefsKey = ZnUtils.convMD5Hash(this._makeKeyword());
		PersistentFile.setInt(prefsKey, key);
		PersistentFile.save();
	}

	public Hashtable load()
	{
		string prefsKey = ZnUtils.convMD5Hash(this._makeKeyword());
		// With no stored key, PlayerPrefs gives 0, and 0 is passed as the key.
		int key = PersistentFile.getInt(prefsKey);
		Hashtable result = null;
		try
		{
			result = this._filer.loadHashtable(this._fileName, (uint)key);
		}
		catch (BinaryFiler.BinaryFilerException ex)
		{
			// Only aborting failures show the broken-file dialog; after any caught failure an
			// empty Hashtable is returned.
			if (ex.m_abort)
			{
				ProcessMain.getInstance().dispSystemFileBrokenErrorDialog(ex.Message);
			}
		}
		return (result != null) ? result : new Hashtable();
	}

	public void writeCryptText(string text)
	{
		this.writeCryptBytes(System.Text.Encoding.UTF8.GetBytes(text));
	}

	public void writeCryptBytes(byte[] bytes)
	{
		string password = ZnUtils.generatePassword(16);
		this._filer.cryptWrite(this._fileName, bytes, password, true, true);
		string prefsKey = ZnUtils.convMD5Hash(this._makeKeyword());
		PersistentFile.setString(prefsKey, password);
		PersistentFile.save();
	}

	public string readCryptText()
	{
		return System.Text.Encoding.UTF8.GetString(this.readCryptBytes());
	}

	public byte[] readCryptBytes()
	{
		string prefsKey = ZnUtils.convMD5Hash(this._makeKeyword());
		string password = PersistentFile.getString(prefsKey);
		return this._filer.decryptRead(this._fileName, password);
	}

	public void writeBytes(byte[] bytes)
	{
		this._filer.writeBytes(this._fileName, bytes);
	}

	public byte[] readBytes()
	{
		return this._filer.readBytes(this._fileName);
	}

	public static bool isExists(string filename)
	{
		return BinaryFiler.isExists(UnityEngine.Application.persistentDataPath + "/" + filename);
	}

	/// <summary>
	/// Joins the first and last '/'-separated parts of the full path; for a path starting with '/'
	/// the first part is empty, so the keyword is just the file name.
	/// </summary>
	private string _makeKeyword()
	{
		string[] parts = this._fileName.Split(new char[]
		{
			"/"[0]
		});
		return parts[0] + parts[parts.Length - 1];
	}
}
