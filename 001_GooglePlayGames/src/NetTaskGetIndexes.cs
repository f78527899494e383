/*
 * Downloads data from a given URL without a protocol id and replaces res.data result with the
 * decrypted text. URLs containing either of two marker strings get a binary decrypt, a
 * trailing-zero trim and zlib decompression. Other URLs get a string decrypt.
 */
using UnityEngine;

public class NetTaskGetIndexes : NetTask
{
	private string _request_url;
	
	public NetTaskGetIndexes(ZnCallback.NetResultCallback cbRecv, string url)
		: base(cbRecv, false)
	{
		_request_url = url;
	}


	public override void release()
	{
		base.release();
	}


	public override int m_protocolId
	{
		get{ return 0; }
	}


	override public void request(NetSender.EndCallback cbResult)
	{

		NetManager.getInstance().sendRequest( _request_url, null, cbResult, _cbRetry );

	}


	override public bool receive(NetResult res)
	{
		if (res.errorCode == 0)
		{
			ByteArray ba = (ByteArray)res.data[ "result" ];

			if (_request_url.LastIndexOf("bfef4a43dda453d0") != -1 || _request_url.LastIndexOf("f8b3af3f87f99df3") != -1) {

				byte[] orgdec;
				AES.decrypt(ba.Get(), out orgdec);

				byte[] cpsdec;
				int length				= orgdec.Length;
				int begin				= orgdec.Length - 32;

				// Only the last 32 bytes are scanned for zero padding. For example, 100 bytes
				// ending in three zeros gives begin 68 and length 97. If every scanned byte is
				// zero, length stays at the full size.
				if(begin < 0)           begin = 0;

				for (int i = (length - 1); i >= begin; i--)
				{
					if (orgdec[i] != 0)
					{
						length = i + 1;
						break;
					}
				}

				cpsdec					= new byte[length];
				System.Array.Copy(orgdec, cpsdec, length);

				byte[] unzipped		= Compress.ZlibDeCompress(cpsdec);

				res.data[ "result" ]		= System.Text.Encoding.UTF8.GetString( unzipped );

			} else {

				// Here the body is treated as text, and NUL characters are trimmed from both ends
				// before the string decrypt.
				string decsrc = System.Text.Encoding.UTF8.GetString( ba.bytes );
				string dec = AES.decrypt(decsrc.Trim('\0'));

				res.data[ "result" ] = dec;
			}

			return true;
		}
		else
		{
			return false;
		}
	}
}
