/*
 * Sends one protocol request to the gateway URL and turns the reply into a NetResult. send stores
 * the result callback and calls _startStream, which serializes the parameters, appends a CRC32,
 * compresses and XOR-encrypts them, puts the session id and packet hash in front, and posts them
 * while a one-shot timeout timer runs. A completion event goes to _onComplete, which checks the
 * error header, decrypts and verifies the body through _byteArrayToResult and reports through the
 * result callback. IO, security and timeout events go through _checkRetry, which either hands
 * retry and give-up actions to the retry callback or reports the error at once. Each of these exit
 * paths calls _releaseStream first.
 */
using System;
using UnityEngine;

using pumpkin.events;
using pumpkin.net;

//	NetSender.cs
//	ネットワーク送受信クラス

public class NetSender{

	/// <summary>
	/// This class only stores this callback and exposes it through cbEnd; it never calls it itself.
	/// </summary>
	public delegate  void			EndCallback(NetResult a);
	/// <summary>
	/// Receives every outcome this class reports (success, a server error code or a local failure
	/// code) together with the sender that produced it.
	/// </summary>
	public delegate  void			ResultCallback(NetSender sender, NetResult res);
	/// <summary>
	/// Gets two actions after a transport failure: the first starts a new attempt with the same
	/// parameters and packet hash, and the second reports the error through the result callback.
	/// </summary>
	public delegate  void			RetryCallback(ZnCallback.DefaultCallback retryProc, ZnCallback.DefaultCallback endProc);

	const int	_NUM_TIMEOUT_RETRY = 3;
	/// <summary>
	/// Every reply starts with a big-endian 32-bit error code, and a reply shorter than this is
	/// reported as error 1100.
	/// </summary>
	const int	_RECV_HEADER_SIZE = 4;			// 4byte  (エラーコード)

	//	ローカル変数
	int						_protocolId;
	System.Object			_param;
	EndCallback				_cbEnd;
	RetryCallback			_cbRetry;
	/// <summary>
	/// Derived once in the constructor and sent with every attempt, including retries.
	/// </summary>
	uint					_packetHash;
	URLStreamArk			_stream;
	URLLoaderArk			_loader;
	/// <summary>
	/// One-shot timeout timer for the attempt in flight; it is null when no main driver exists and
	/// after _releaseStream.
	/// </summary>
	TimerEvent				_timer;
	ResultCallback			_cbResult;
	int						_numRetry;
	int						_errorCode;

	/// <summary>
	/// プロトコルID
	/// </summary>
	public int protocolId { get { return _protocolId; } }
	public EndCallback cbEnd { get { return _cbEnd; } }

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NetSender(int protocolId, System.Object param, EndCallback cbEnd, RetryCallback cbRetry ){

		_protocolId = protocolId;
		_param = param;
		_cbEnd = cbEnd;
		_cbRetry = cbRetry;

		// The packet hash is the first 8 hex digits of the MD5 of the current time text, read as
		// an unsigned 32-bit number; for example, a digest starting "a1b2c3d4" gives 0xA1B2C3D4.
		MD5 md5 = new MD5();
		String text = ((AsDate)new AsDate()).time.ToString();
		String hash = md5.hash(text);
		String requestHash = AScomp.substr(hash, 0, 8);

		_packetHash = Convert.ToUInt32(requestHash, 16);
		
		_errorCode = 0;
		_stream = null;
		_loader = null;
	}
	
//	HTTPLoader / HTTPStream
//	使い方の違い
//		loader…通信してきたデータを一旦メモリに置いて扱う
//		stream…通信ごとに処理を行う場合に使用する
//	ガイドを読むと_loaderの方が使いやすそうに見える。
//
//		1 : _loader
//		それ以外 : _stream
	private static int	_connectorType = 1;


	/// <summary>
	/// インスタンス解放
	/// </summary>
	public void release(){
		// Removes the timer and event listeners before it drops the callbacks, so no later event
		// reaches this instance.
		_releaseStream();
		_param = null;
		_cbEnd = null;
		_cbRetry = null;
		_cbResult = null;
	}
	
	/// <summary>
	/// リクエスト送信
	/// </summary>
	public void send(ResultCallback cbResult){
		
		//	プロック全体に対する前処理
		DebugUtil.printf("NetSender.send");
		DebugUtil.printf("URL:" + NetManager.getInstance().gatewayUrl);
		DebugUtil.printf("id:" + _protocolId + ", param:" + _param);

		//	コールバックの保存
		_cbResult = cbResult;
		// Each send resets the attempt count; retries go through _doRetry, not through send.
		_numRetry = 0;

		//	送信開始
		_startStream();
	}

	/// <summary>
	/// 送信パラメータを ByteArray に変換する
	/// </summary>
	private ByteArray _paramToByteArray(int pid, System.Object srcParam){

		//	送信パラメータの HashTable化
		System.Object aSendParam = srcParam;
		// A null parameter is replaced by the integer 0, so serialization always gets a value.
		if(aSendParam == null){
			aSendParam = 0;		//	AMP上では送信パラメータが Null通信を行える。
		}
		//	protocolIdを追加する
		ByteArray sendData = new ByteArray();
		if(aSendParam != null){
			if(aSendParam is System.Collections.Hashtable){
				((System.Collections.Hashtable)aSendParam)["protocolId"] = pid;
			}

			//	送信データ作成
			sendData = BinSerializer.serialize(aSendParam, true);

			//	CRC32 の計算
			sendData.position = AScomp.toUint(sendData.length);
			// The payload is extended by a fixed 4-byte value, and the CRC32 is computed over the
			// payload plus that value; a 20-byte payload gives 24 bytes of CRC input.
			sendData.writeUnsignedInt(0x6A5EBA11);
			uint crc = Crc32.calc(sendData);

			//	末尾にCRC32を付ける
			sendData.length = sendData.length-4;
			// The fixed value is cut off again and the CRC is written in its place, so the body is
			// the payload followed by its CRC (20 + 4 = 24 bytes) before compression and
			// encryption.
			sendData.position = AScomp.toUint(sendData.length);
			sendData.writeUnsignedInt(crc);

			//	暗号化
			sendData = _cryptData(sendData, false);
		}
		return sendData;
	}

	/// <summary>
	/// ストリーム開始
	/// </summary>
	private void _startStream(){

		//	パラメータを一旦 ByteArray化します。
		ByteArray data = _paramToByteArray(_protocolId, _param);

		//	アップロードデータを作ります
		ByteArray uploadData = new ByteArray();
		// The header is big-endian: 4 bytes of session id, then 4 bytes of packet hash, then the
		// encrypted body.
		uploadData.endian = "bigEndian";
		uploadData.writeUnsignedInt(NetManager.getInstance().m_sessionId);	// セッションID
		uploadData.writeUnsignedInt(_packetHash);							// 暗号キー
		uploadData.writeBytes(data);										// 送信データ


		//	接続先URL
		string url = NetManager.getInstance().gatewayUrl;

		//	URLリクエスト
		URLRequestArk requestArk = new URLRequestArk(url);
		requestArk.contentType = "application/octet-stream";
		requestArk.method = pumpkin.net.URLRequestMethod.POST;
		requestArk.data = uploadData;
		
		//	タイムアウト判定用タイマーセット
		MainDriver mainDriver = ASutil.GetMainDriver();
		if (mainDriver != null) {
			// Fires once after m_netTimeOutMiliSec; without a main driver no timeout is armed, and
			// only the loader events can end the attempt.
			_timer = mainDriver.SetTimerEvent (this._onTimerEvent, NetManager.getInstance ().m_netTimeOutMiliSec, 1);
		}

		// _connectorType is the static value 1 here, so the loader branch runs; both branches
		// register the same three handlers, which _releaseStream removes.
		switch(_connectorType){

		case 1:
			_loader = new URLLoaderArk();
			_loader.dataFormat = "binary";
			_loader.addEventListener(CEvent.COMPLETE, this._onComplete);
			_loader.addEventListener(IOErrorEvent.IO_ERROR, this._onIOError);
			_loader.addEventListener("securityError", this._onSecurityError);
			_loader.load(requestArk);
			break;
		default:
			_stream = new URLStreamArk();
			_stream.addEventListener(CEvent.COMPLETE, this._onComplete);
			_stream.addEventListener(IOErrorEvent.IO_ERROR, this._onIOError);
			_stream.addEventListener("securityError", this._onSecurityError);
			_stream.load(requestArk);
			break;
		}
	}

	/// <summary>
	/// ストリーミング解放
	/// </summary>
	private void _releaseStream(){

		// Each reference is set to null after cleanup, so a second call does nothing.
		if (_timer != null) {
			MainDriver mainDriver = ASutil.GetMainDriver();
			if(mainDriver != null){
				mainDriver.RemoveTimerEvent(_timer);
			}
			_timer = null;
		}

		if(_stream != null){
			_stream.removeEventListener(CEvent.COMPLETE, this._onComplete);
			_stream.removeEventListener(IOErrorEvent.IO_ERROR, this._onIOError);
			_stream.removeEventListener("securityError", this._onSecurityError);
			_stream = null;
		}
		if(_loader != null){
			_loader.removeEventListener(CEvent.COMPLETE, this._onComplete);
			_loader.removeEventListener(IOErrorEvent.IO_ERROR, this._onIOError);
			_loader.removeEventListener("securityError", this._onSecurityError);
			_loader = null;
		}
	}


	/// <summary>
	/// 送受信データの暗号/復号
	/// </summary>
	private ByteArray _cryptData(ByteArray src , bool bDecrypt){

		ByteArray cryptArray = new ByteArray();
		cryptArray.endian = "bigEndian";

		// The key is read from NetManager on every call, so a key change made for protocol 1009 in
		// _onComplete already applies when that same reply is decrypted.
		uint cryptKey = NetManager.getInstance().m_cryptkey32;

		//	送信時は圧縮を行う
		if(bDecrypt == false){

			// Sending compresses before the XOR and receiving uncompresses after it, so the two
			// directions mirror each other.
			ByteArray dataCompress = new ByteArray();
			dataCompress.writeBytes(src);
			dataCompress.compress();
			src = dataCompress;
		}

		//	暗号化キーの初期化
		NetRandom random = new NetRandom(cryptKey);
		// The generator is advanced by NUM_INIT_RAND 16-bit draws before any byte is used, so
		// encryption and decryption with the same key draw the same byte sequence.
		for(uint i=0;i<NetRandom.NUM_INIT_RAND;i++){
			random.get16();
		}

		//	受信パラメータ暗号解除
		src.position = 0;
		for(uint i=0;i<src.length;i++){
			// Each byte is XORed with the next 8-bit draw; applying the same key stream twice
			// restores the input, which lets one method serve both directions.
			cryptArray.write(i, (src.bytes[i] ^ (int)random.get8()) & 0xFF );
		}

		//	受信時データ解凍
		if(bDecrypt){
			cryptArray.uncompress();
		}

		return cryptArray;
	}
	
	/// <summary>
	/// 結果受け取り
	/// 通信完了時の結果を受け取る
	/// </summary>
	private void _onComplete(CEvent cevent ){

		//	データを整形して転送する
		ByteArray recvData = new ByteArray();

		//	セキュリティキーの変更
		if(_protocolId == 1009){
			string sharedSecurityKey = NetManager.getInstance().m_sharedSecurityKey;

			if (sharedSecurityKey.Length > 0) {
				//	Logic文字列の取得
				ByteArray byteArray = new ByteArray();
				byteArray.writeUTFBytes(sharedSecurityKey);

				//	SecurityKeyの変更
				byteArray.position = 0;
				// The new key is the low 16 bits of the CRC32 of the key's UTF-8 bytes, and 0 is
				// mapped to 1; a CRC of 0x12340000 masks to 0 and becomes key 1.
				uint securityKey = (Crc32.calc(byteArray)) & 65535;
				NetManager.getInstance().setCryptKey((uint)((securityKey == 0) ? 1 : securityKey));
			}
		}

		//	ネットワーク通信結果のクラス
		NetResult netResult = new NetResult(_protocolId, 0);

		switch(_connectorType){
		case 1:
			// The loader holds the whole reply as a byte array, while the stream branch copies the
			// bytes that are available.
			recvData.Set(_loader.data as byte[]);
			break;
		default:
			_stream.readBytes(recvData, 0, _stream.bytesAvailable);
			break;
		}
		

		//	データ長が不十分
		if(recvData.length < _RECV_HEADER_SIZE){
			netResult.errorCode = 1100;
			_releaseStream();
			_cbResult(this, netResult);
			return;
		}
		

		//	エラーコードの取得
		recvData.endian = "bigEndian";
		recvData.position = 0;
		// A non-zero header code is the server's own error; it is passed on unchanged and the body
		// is not decoded.
		netResult.errorCode = recvData.readInt();
		
		if(netResult.errorCode != 0){

			_releaseStream();
			_cbResult(this, netResult);
			return;
		}

		//	復号前のヘッダを除くデータを保存
		ByteArray encodedData = new ByteArray();
		// Only the bytes after the 4-byte header are encrypted, so they are copied out before
		// decoding.
		encodedData.writeBytes(recvData, AScomp.toUint(_RECV_HEADER_SIZE));

		//	共通受信処理
		System.Object tempData = _byteArrayToResult(encodedData);

		//	受信パラメータエラー
		if(tempData is int){
			// Decoding returns an int only on failure: 1101 for a CRC mismatch and 1103 for an
			// exception.
			netResult.errorCode = AScomp.toInt(tempData);
			if(netResult.errorCode != 0){
				_releaseStream();
				_cbResult(this, netResult);
				return;
			}
		}

		//	HashTableへ変換
		if(tempData is System.Collections.Hashtable){
			netResult.data = (System.Collections.Hashtable)tempData;
		}else{
			// A result that is not a Hashtable is replaced by an empty table, so later lookups
			// have a table to read from.
			netResult.data = new System.Collections.Hashtable();
		}

		//	受信プロトコルIDが送信プロトコルIDと不一致
		if(_protocolId != AScomp.toInt(netResult.data["protocolId"])){
			// The protocolId that the decoder stored in the table must equal the id that was sent.
			netResult.errorCode = 1102;
			_releaseStream();
			_cbResult(this, netResult);
			return;
		}

		//	ストリーム解放
		_releaseStream();

		//	ネットワーク通信結果に変換
		_cbResult(this, netResult);
	}

	/// <summary>
	/// 受け取ったバイト列をHashTableへ変換
	/// @return	失敗時 int
	///         成功時 HashTable
	/// </summary>
	private System.Object _byteArrayToResult(ByteArray data){
		System.Object tempObj = null;

		ByteArray tempData;

		try {
			//	復号
			data.position = 0;
			// Decryption also uncompresses, so tempData holds the plain payload followed by its
			// 4-byte CRC.
			tempData = _cryptData(data, true);

			//	CRC値抜き出し
			tempData.position = AScomp.toUint(tempData.length - 4);
			uint crc_recv = tempData.readUnsignedInt();

			//	末尾からCRC値を除外
			tempData.length -= 4;
			tempData.position = AScomp.toUint(tempData.length);
			// The same fixed value used when sending is appended, so the recomputed CRC covers the
			// same bytes as on the sending side.
			tempData.writeUnsignedInt (0x6A5EBA11);

			//	CRC値を算出
			uint crc_his = Crc32.calc(tempData);

			//	CRC一致せず (エラーコード1101に置き換える)
			if(crc_recv != crc_his){
				return 1101;
			}

			//	HashTableに変換
			tempData.length -= 4;
			tempData.position = 0;
			int pid = tempData.readInt();
			tempObj = (System.Object)BinSerializer.deserialize(tempData, 4);
			if(tempObj is System.Collections.Hashtable){
				((System.Collections.Hashtable)tempObj)["protocolId"] = pid;
			}
		} catch(System.Exception e) {
			// Any exception while decrypting, uncompressing or deserializing becomes error 1103.
			DebugUtil.printf("NetSender decode   error message = %s", e.Message);
			return 1103;
		}

		return tempObj;
	}

	/// <summary>
	/// ストリームIOエラーイベント
	/// StreamErrorEvent
	/// </summary>
	private void _onIOError(CEvent sevent){
		// IO errors report 1003 and security errors report 1002; both release first, so a retry
		// starts without the failed attempt's handlers.
		_releaseStream();
		int errorCode = 1003;
		_checkRetry(errorCode);
	}

	/// <summary>
	/// セキュリティーエラー
	/// </summary>
	private void _onSecurityError(CEvent sevent){

		_releaseStream();
		int errorCode = 1002;
		_checkRetry(errorCode);
	}

	/// <summary>
	/// タイマーイベント
	/// </summary>
	private void _onTimerEvent(){
		// A timeout releases the loader, so a reply that arrives later is ignored; the code is
		// 1004 unless _errorCode holds another value.
		_releaseStream();
		//	errorCode
		int errorCode = (_errorCode == 0) ? 1004 : _errorCode;
		_checkRetry(errorCode);
	}

	/// <summary>
	/// リトライ処理確認
	/// </summary>
	private void _checkRetry(int errorCode){

		//	リトライ処理をする場合
		if(null != _cbRetry){
			// The retry action runs _doRetry, and the give-up action reports the error through the
			// result callback.
			_cbRetry(delegate(){
				_doRetry(false, errorCode);
			}, delegate(){
				_cbResult(this, new NetResult(0, errorCode));
			});
		}else{
			//	リトライ処理をしない場合
			_cbResult(this, new NetResult(_protocolId, errorCode));
		}
	}

	private void _doRetry(bool bIncCount, int errorCode){

		++_numRetry;

		// NetManager gets the parameters before the new attempt, and that attempt reuses this
		// instance's packet hash and callbacks.
		NetManager.getInstance().setReloadParam(_param as System.Collections.Hashtable, bIncCount, errorCode);

		//	送信開始
		_startStream();
	}


}
