/*
 * Persists data to files in two encodings, each guarded by retries and an optional ".bk" mirror
 * copy. The save/load pair serializes an object with BinSerializer, appends a CRC32, compresses it
 * and XORs it with a key-seeded NetRandom stream; load reverses this and checks the CRC. The
 * cryptWrite/decryptRead pair stores raw bytes zlib-compressed and AES-128-CBC encrypted behind a
 * random 16-byte IV. Writes retry up to RETRY_COUNT times with optional read-back verification and
 * mirroring. Reads retry, fall back to the mirror, copy a good mirror back over the primary, and
 * raise an abort-flagged BinaryFilerException when an existing mirror cannot be read.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Security.Cryptography;
using System.IO;
using System.IO.Compression;
using Ionic.Zlib;

public class BinaryFiler{

  /// <summary>
  /// m_abort marks failures that loadHashtable rethrows instead of mapping to null; load and
  /// decryptRead set it when the mirror exists but cannot be read.
  /// </summary>
  public class BinaryFilerException : System.Exception {
    public BinaryFilerException () : base() {}
    public BinaryFilerException (string message) : base(message) {}
    public BinaryFilerException (string message, System.Exception inner) : base(message, inner) {}

    public bool m_abort
    { get; set; }
  }
  public class FileVerifyException : System.Exception {
    public FileVerifyException () : base() {}
    public FileVerifyException (string message) : base(message) {}
    public FileVerifyException (string message, System.Exception inner) : base(message, inner) {}
  }

  /// <summary>
  /// Appended before the CRC is computed and then overwritten by the CRC, so the checksum covers it
  /// without it being stored; _byteArrayToResult re-appends the same value to check.
  /// </summary>
  private const int		FIXED_CODE				= 0x05A0500A;
  private const int 	RETRY_COUNT 			= 3;

	public BinaryFiler(){}
  /// <summary>
  /// File.Delete does not throw for a missing file, so clearing works whether or not a mirror was
  /// ever written.
  /// </summary>
  public virtual void clear(string filePath) {
    File.Delete(_toMirrorFilePath(filePath));
    File.Delete(filePath);
  }


  //--- ファイルベリファイ(保存したファイルが壊れていないかチェック)
  private void _verify( byte[] writedBytes, string writedFilePath) {
    // Reads the written file back; a length or byte mismatch throws FileVerifyException, which the
    // calling retry loop catches as one failed attempt.
    byte[] readedBytes = File.ReadAllBytes(writedFilePath);
    if (readedBytes.Length != writedBytes.Length) throw new FileVerifyException();
    for ( int i = 0; i < readedBytes.Length; i ++  ) {
      if (readedBytes[i] != writedBytes[i]) throw new FileVerifyException();
    }
  }
  //--- ファイルミラー(予備保存)
  private void _mirror( string srcFilePath) {
    var dstFilePath = _toMirrorFilePath(srcFilePath);
    File.Copy(srcFilePath, dstFilePath, true);
  }
  //--- パラメーターの保存
  public virtual void save( string filePath, object param, uint cryptKey, bool bVerify, bool bMirror){
    // Encoding runs once; only the write, verify and mirror steps are retried, and any exception
    // from them starts the next attempt.
    ByteArray bytes = _paramToByteArray(param,cryptKey);
    // ファイルリトライ
    byte[] _bytes = bytes.Get();
    for ( int i = 0; i < RETRY_COUNT; i ++ ) {
      try {
        File.WriteAllBytes( filePath,  _bytes );
        if (bVerify) _verify(_bytes, filePath);
        if (bMirror) _mirror(filePath);
        return;
      }
      catch(System.Exception e) {
        continue;        
      }
    }
    throw new BinaryFilerException("file write error.");
  }

  //--- ハッシュテーブルとしてロード
  public virtual Hashtable loadHashtable(string filePath, uint decryptKey){
    try {
      // Any failure, including a body that is not a Hashtable, yields null, except a
      // BinaryFilerException with m_abort set, which is rethrown.
      return (Hashtable)load( filePath, decryptKey );
    }
    catch ( System.Exception e ) {
      if ( e is BinaryFilerException ) {
        BinaryFilerException BFex = e as BinaryFilerException;
        if ( BFex.m_abort ) {
          throw e;
        }
      }
      return null;
    }
  }
  
  //--- セーブ時に付与した暗号化キーを指定してバイナリを取得
  public virtual object load( string filePath, uint decryptKey){
    try {
      // ファイルリトライ
      byte[] bytes = null;
      bool fromPrimary = false;
      // Up to three read attempts; the first success sets fromPrimary and breaks out.
      for ( int i = 0; i < RETRY_COUNT; i ++ ) {         
        try {
          bytes = File.ReadAllBytes(filePath);
          fromPrimary = true;
        }
        catch ( System.Exception e ) {
          continue;
        }
        break;
      }
      
      if ( bytes == null ) {
        // リカバー処理
        string mirrorFilePath = _toMirrorFilePath(filePath);
        // Only reached when the primary could not be read at all; with no mirror, bytes stays null
        // and load returns null.
        if ( File.Exists(mirrorFilePath) ) {
          try {
            bytes = File.ReadAllBytes(mirrorFilePath);
          }
          catch ( System.Exception e ) {
            // The error code is a fixed prefix plus the first four characters of md5.hash of the
            // path's last "/" segment; m_abort makes loadHashtable propagate it.
            string[] fileNameArray = filePath.Split("/"[0]);
            MD5 md5 = new MD5();
            string errorCode = "7439-" + (md5.hash(fileNameArray[fileNameArray.Length-1]).Substring(0, 4));
            throw new BinaryFilerException(errorCode) { m_abort = true };
          }
          // ミラーファイルからのリカバーに成功
          File.Copy( mirrorFilePath, filePath, true );
        }
      }
      ByteArray byteArray = new ByteArray();
      if (bytes == null){ return null;}
      byteArray.Set(bytes);
      Hashtable result = _byteArrayToResult(byteArray,decryptKey);
      // A good decode from the primary refreshes the mirror; a failed copy is ignored because the
      // data is already in hand.
      if(AScomp.toInt(result["error"] ) == 0){
        if ( fromPrimary ) {
          try {
            File.Copy( filePath, _toMirrorFilePath(filePath), true );
          }
          catch ( System.Exception e ) {
          }
        }
        return result["body"];
      }
      else {
        string mirrorPath = _toMirrorFilePath(filePath);
        // A primary that reads but fails the CRC or deserialization falls back to a valid mirror,
        // which is then copied over the primary; data that came from the mirror gets no second
        // chance.
        if ( fromPrimary && File.Exists(mirrorPath) ) {
          ByteArray mirrorArray = new ByteArray();
          mirrorArray.Set(File.ReadAllBytes(mirrorPath));
          Hashtable mirrorResult = _byteArrayToResult(mirrorArray,decryptKey);
          if(AScomp.toInt(mirrorResult["error"] ) == 0){
            // ミラーファイルからのリカバーに成功
            File.Copy( mirrorPath, filePath, true );
            return mirrorResult["body"];
          }
        }
        return null;
      }
    }
    catch ( BinaryFilerException e ) {
      throw e;
    }
    catch ( System.Exception e ){
      // Any other exception, such as a failing mirror read in the fallback branch, ends as null.
      return null;
    }
  }

  /*
   * ファイルの存在を調べる.
   */
  public static bool isExists(string filePath) {
    return File.Exists(filePath);
  }
  
  //--- 暗号化する:Write
  private byte[]  _cryptWriteToFile(string filePath, byte[] bytes, 
		  string password) {
    //戻り値用バイトストリーム
    byte[] bOutput = null;
    //ファイルストリームを開く
    using (FileStream target = new  FileStream(filePath, FileMode.Create, 
			  FileAccess.Write)) {
      // Builds the whole file in memory as a 16-byte IV followed by AES-128-CBC/PKCS7 ciphertext
      // of the zlib-compressed input, writes it to filePath and returns the same bytes for
      // _verify.
      using ( MemoryStream memBuffer = new MemoryStream() ) { 
        using (AesManaged aesMgr = new AesManaged()) {
          aesMgr.BlockSize = 128;
          aesMgr.KeySize = 128;
          aesMgr.Mode = CipherMode.CBC;
          aesMgr.Padding = PaddingMode.PKCS7;

          // The key is the first 16 UTF-8 bytes of the password, zero-padded; e.g. "abc" gives
          // 0x61 0x62 0x63 then 13 zero bytes, and longer passwords are cut at 16 bytes.
          var key = new byte[16];
          var pass_bytes = Encoding.UTF8.GetBytes (password);
          for (int i=0; i<16 && i<pass_bytes.Length; i++){
						key[i]=pass_bytes[i];
					}
          aesMgr.Key = key;
          
		  
          //ランダムでInitialベクトルを生成
          var IV = new byte[16];
          RNGCryptoServiceProvider rn = new RNGCryptoServiceProvider();
          // A fresh IV per write makes the same input encrypt differently each time;
          // decryptReadFromFile reads it back from the first 16 bytes.
          rn.GetNonZeroBytes(IV);
          aesMgr.IV = IV;//Initialベクター
          
          ICryptoTransform cryptorEncrypt = aesMgr.CreateEncryptor(aesMgr.Key, aesMgr.IV);

          //暗号化されたストリームを作る
          using (CryptoStream cStreamEncrypt = new CryptoStream(memBuffer, 
						  cryptorEncrypt, CryptoStreamMode.Write)) {
	          //IVを先頭16バイトに書く
	          memBuffer.Write(IV, 0, 16);

			  byte[] compBytesTemp = Compress.ZlibCompress(bytes);
              
              //データの書き込み
              cStreamEncrypt.Write(compBytesTemp, 0, compBytesTemp.Length);
          }	
        }

        //暗号化されたバイト配列を受け取る
        bOutput = memBuffer.ToArray();
        // bOutput was taken after the CryptoStream block closed, so the final padded block has
        // already been flushed into memBuffer.
        target.Write(bOutput, 0, bOutput.Length);
      }
    }        
    return bOutput;//バイトストリーム閉じる
  }

  //暗号化して出力
  public void cryptWrite(string filePath, byte[] bytes, 
		  string password, bool bVerify, bool bMirror) {
    // Creates a missing directory first; the retry loop then treats any exception from encrypting,
    // writing, verifying or mirroring as one failed attempt and throws after three.
    var dirpath = Path.GetDirectoryName(filePath);
    //存在チェック
    if (!Directory.Exists(dirpath)) { 
      //ディレクトリ作成
      Directory.CreateDirectory(dirpath);
    }
    // ファイルリトライ
    for ( int i = 0; i < RETRY_COUNT; i ++ ) {  
      try {
        byte[] _bytes = _cryptWriteToFile(filePath, bytes, password);       
        // ベリファイ(保存したファイルが壊れていないかチェック)      
        if (bVerify) {
          _verify(_bytes, filePath);
        }
        // ミラー
        if (bMirror) {
          _mirror(filePath);
        }
      } 
      catch(System.Exception e) {
        continue;
      }
      return;
    }    
    throw new BinaryFilerException("file cryptWrite error.");
  }

  //--- 複合化する:Read
  public byte[] decryptReadFromFile(String filePath, String password) 
  {
    byte[] bRet;

    //ファイルストリームを開く
    using (FileStream source = new  FileStream(filePath, FileMode.Open, 
		  FileAccess.Read)){
      //AESのインスタンスを作る
      using (AesManaged aesMgr = new AesManaged()){
        aesMgr.BlockSize = 128;
        aesMgr.KeySize = 128;
        aesMgr.Mode = CipherMode.CBC;
        aesMgr.Padding = PaddingMode.PKCS7;

        var key = new byte[16];
        var pass_bytes = Encoding.UTF8.GetBytes (password);
        for (int i=0; i<16 && i<pass_bytes.Length; i++){
					key[i]=pass_bytes[i];
				}
        aesMgr.Key = key;
        
        //最初の16byteに書かれているIVを読み込む
        byte[] bIV=new byte[16];
        // Consuming the IV leaves the CryptoStream positioned at the ciphertext; errors from
        // decrypting or decompressing propagate to the caller.
        source.Read(bIV, 0, 16);
        aesMgr.IV = bIV;

        ICryptoTransform cryptorDecrypt = aesMgr.CreateDecryptor(aesMgr.Key, aesMgr.IV);

        //複合化したストリームを作る
        using (CryptoStream cStreamDecrypt = new CryptoStream(source, 
			  cryptorDecrypt, CryptoStreamMode.Read)){
          using (MemoryStream memDecryptBuffer = new MemoryStream()){
            using (BinaryWriter wDecryptedBuffer = new BinaryWriter(memDecryptBuffer)){
              //生データの終わりに達するまでループ
              int SIZE = 4096;
              int bytesRead;
              byte[] buf = new byte[SIZE];
              // Reads in 4096-byte chunks until the decrypted stream ends, then inflates the
              // collected bytes.
              while ((bytesRead = cStreamDecrypt.Read(buf, 0, SIZE)) > 0) {
                wDecryptedBuffer.Write(buf, 0, bytesRead);
              }
            }
            //戻り値
			byte[] seCompBytes = memDecryptBuffer.ToArray();
			bRet = Compress.ZlibDeCompress(seCompBytes);
          }
        }
      }
    } 
    return bRet;//バイト配列を返す
  }

  //複合化して読み込む
  public byte[] decryptRead(System.String filePath, System.String password) {
    byte[] bBytes = null;
    // ファイルリトライ
    for ( int i = 0; i < RETRY_COUNT; i ++ ) {     
      try {
        bBytes = decryptReadFromFile(filePath, password);
        // Each successful read also refreshes the mirror; if that copy throws, the attempt counts
        // as failed and the file is decrypted again.
        File.Copy(filePath, _toMirrorFilePath(filePath), true);
      }
      catch(System.Exception e) {
        continue;        
      }
      return bBytes;
    }
    
    // After three failures the mirror is tried once; an unreadable mirror throws with m_abort set,
    // a missing one throws a plain BinaryFilerException.
    string mirrorFilePath = _toMirrorFilePath(filePath);
    if ( File.Exists(mirrorFilePath)) {
      try {
        bBytes = decryptReadFromFile(mirrorFilePath, password); //ミラーファイルからのリカバー
      }
      catch ( System.Exception e ) {
        string[] fileNameArray = filePath.Split("/"[0]);
        MD5 md5 = new MD5();
        string errorCode = "7b7d-" + (md5.hash(fileNameArray[fileNameArray.Length-1]).Substring(0, 4)); 
        throw new BinaryFilerException(errorCode) { m_abort = true };
      }
      // ミラーファイルからのリカバーに成功
      File.Copy( mirrorFilePath, filePath, true );
      return bBytes;      
    }    
    throw new BinaryFilerException("file read error.");
  }


	//--- ByteArrayに直列化して、暗号化してByteArrayで返します。
	protected ByteArray _paramToByteArray(object srcParam, uint cryptKey){
		// Before encryption the layout is the serialized bytes followed by a 4-byte CRC32; e.g. a
		// 10-byte serialization grows to 14 bytes with FIXED_CODE, the CRC is taken over those 14,
		// then the last 4 are replaced by the CRC. A null param returns null.
		object param=srcParam;//暗号化の作法
		ByteArray bytes=null;
		if(param!=null){
			ByteArray data=BinSerializer.serialize(param, true);
			//詰め物付加
			data.position=AScomp.toUint(data.length);
	            	data.writeUnsignedInt(FIXED_CODE);
			//crc付加
			uint crc=Crc32.calc(data);
			data.length-=4;
			data.position=AScomp.toUint(data.length);
			data.writeUnsignedInt(crc);
			//暗号化
			bytes=_cryptData(data,false,cryptKey);
		}
		return bytes;
	}	
	  
	//--- 暗号化(圧縮してから暗号化し"result"に結果を格納 展開して複合化も)
	protected ByteArray _cryptData(ByteArray src, bool bDecrypt, uint key){
		//戻り値初期化
		ByteArray result=new ByteArray();
		// The decrypt result is later read with readUnsignedInt, so its byte order is fixed here.
		result.endian="bigEndian";
		//暗号化する場合は、先に圧縮する。
		if(!bDecrypt){
			// Encryption compresses srcTemp, filled from src, before the XOR, while decryption
			// inflates only after it, so the two directions mirror each other.
			ByteArray srcTemp=new ByteArray();
			srcTemp.writeBytes(src);
			srcTemp.compress();
			src=srcTemp;
		}
	
	
		//暗号化ランダムの開始
		NetRandom rand=new NetRandom((object)(key));
		// Discards the first NUM_INIT_RAND 16-bit values; both directions must discard the same
		// count to stay aligned.
		for(int i=0;i<NetRandom.NUM_INIT_RAND;i++){
			rand.get16();
		}
	
		//暗号化処理
		src.position=0;
		// XORs each byte with the next get8 value and writes it at index i; running this again
		// with the same key and sequence restores the input.
		for(uint i=0;i<src.length;i++){
			result.write(AScomp.toUint(i),
			      AScomp.toInt((src.bytes[i]^rand.get8())&0xff));
		}
	
		//複合化する場合は、後で展開する。
		if(bDecrypt) result.uncompress();
		return result;
	}
	  
	//--- 暗号化を解除する
	protected Hashtable _byteArrayToResult(ByteArray data, uint cryptKey){
		// Returns a table with error 0 and body on success, error 1101 on CRC mismatch and 1103 on
		// any exception.
		Hashtable result=new Hashtable();
		try{
			data.position=0;
			data=_cryptData(data,true,cryptKey);
		
			//crcチェック
			data.position=AScomp.toUint(data.length)-4;
			uint crcA=data.readUnsignedInt();
			data.length-=4;
			data.position=AScomp.toUint(data.length);
			data.writeUnsignedInt(FIXED_CODE);
			uint crcB=Crc32.calc(data);
			if(crcA!=crcB){
				result=new Hashtable();
				result["error"]=1101;
				return result;
			}
			// Drops FIXED_CODE again so BinSerializer sees only the payload.
			data.length-=4;
			
			//メインデータのデシリアライズ
			data.position=0;
			result["body"]=BinSerializer.deserialize(data, 0);
			//正常終了
			result["error"]=0;
		}catch(System.Exception e){
			result=new Hashtable();
			result["error"]=1103;
			return result;
		}
		
		return result;
	}		
	
  //--- Bytesファイル出力
  public void writeBytes(string filePath, byte[] bytes) {
    var dirpath = Path.GetDirectoryName(filePath);
    //存在チェック
    if (!Directory.Exists(dirpath)) { 
      //ディレクトリ作成
      Directory.CreateDirectory(dirpath);
    }
    File.WriteAllBytes( filePath, bytes );
  }
  
  public void writeStream(string filePath, byte[] bytes) {
    var dirpath = Path.GetDirectoryName(filePath);
    //存在チェック
    if (!Directory.Exists(dirpath)) { 
      //ディレクトリ作成
      Directory.CreateDirectory(dirpath);
    }
    // Like writeBytes, but through a FileStream with FileMode.Create, which truncates an existing
    // file.
    using (FileStream wStream = new FileStream(filePath, FileMode.Create)) {
      wStream.Write(bytes, 0, bytes.Length);
    }
  }
  
  public byte[] readBytes(string filePath) {
    return File.ReadAllBytes(filePath);
  }

  private string _toMirrorFilePath( string path ) {
    // E.g. "a/save.dat" mirrors to "a/save.dat.bk".
    return path + ".bk";
  }
}
