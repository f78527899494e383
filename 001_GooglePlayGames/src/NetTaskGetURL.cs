/*
 * Fetches the set of service URLs from the configured guide URL. request sends an encrypted JSON
 * body holding client version, device type and a timestamp, and remembers the timestamp and the
 * CRC of the encrypted bytes. receive decrypts the reply and parses it as flat key:value pairs. It
 * rejects the reply unless timestamp and crc echo those values, then stores the URLs in
 * NetManager, ProfileSystem and ResourceManager.
 */
using UnityEngine;
using System.Collections;

public class NetTaskGetURL : NetTask
{
	/// <summary>
	/// Set in request and compared in receive, so receive only succeeds after request has run on
	/// the same instance.
	/// </summary>
	private long timeStamp;
	private uint crc;

	public NetTaskGetURL(ZnCallback.NetResultCallback cbRecv)
		: base(cbRecv, false)
	{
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
		string gatewayDomain			= (string)Preference.getInstance().getConfigValue("guideurl");
		uint clientApplicationVer   	= uint.Parse((string)Preference.getInstance().getConfigValue("version"));
		int deviceType					= AScomp.toInt(Preference.getInstance().m_deviceType);

		timeStamp = new AsDate().getTime();
		string sendString = "{\"cver\":" + clientApplicationVer + ",\"deviceType\":" + deviceType + ",\"timestamp\":" + timeStamp + "}";
		string enc = AES.encrypt(sendString);

		ByteArray sendBuffer = new ByteArray();
		sendBuffer.Set(System.Text.Encoding.ASCII.GetBytes(enc));

		// The CRC covers the ASCII bytes of the encrypted string, and receive requires the reply's
		// crc entry to equal it.
		crc = Crc32.calc(sendBuffer);

		NetManager.getInstance().sendRequest( gatewayDomain, enc, cbResult, _cbRetry );
	}


	override public bool receive(NetResult res)
	{
		if (res.errorCode == 0)
		{
			ByteArray ba	= (ByteArray)res.data[ "result" ];

			string encsrc	= System.Text.Encoding.UTF8.GetString( ba.bytes );
			string decdata	= AES.decrypt(encsrc.Trim('\0'));

			string dTrim = System.Text.RegularExpressions.Regex.Replace(decdata, "}.*$", string.Empty);
			dTrim = dTrim.Replace("{", string.Empty);
			dTrim = dTrim.Replace("\"", string.Empty);
			dTrim = dTrim.Replace("\\/", "/");

			// Fewer than two pairs, or any pair with no colon, makes receive return false.
			string[] splitResult = dTrim.Split(","[0]);
			if(splitResult.Length < 2)return false;

			Hashtable urls					= new Hashtable();

			for(int i=0; i<splitResult.Length;i++){

				string[] node				= splitResult[i].Split(":"[0]);
				if(node.Length < 2)return false;


				string allNode = node[1];
				for(int j=2;j<node.Length;j++)allNode += ":" + node[j];

				urls[ node[ 0 ] ]			= allNode;
			}

			// タイムスタンプチェック
			long rtimeStamp		= long.Parse((string)(urls[ "timestamp" ]));
			// A mismatch is logged and rejects the whole reply, so no URL is stored.
			if(rtimeStamp != timeStamp)
			{
				DebugUtil.printf("タイムスタンプ不整合 s:%d, c:%d", rtimeStamp, timeStamp);
				return false;
			}

			// CRC
			uint rcrc	= uint.Parse((string)(urls[ "crc" ]));
			if(rcrc != crc)
			{
				DebugUtil.printf("crc不整合 s:%d, c:%d", rcrc, crc);
				return false;
			}

			NetManager.getInstance().setGatewayUrl( ( string )urls[ "api" ] );
			NetManager.getInstance().setNativeSessionCreateUrl( ( string )urls[ "nsc" ] );

			// The backup URLs get the device uuid appended. The resource bundle URL is also passed
			// to ResourceManager.
			ProfileSystem.getInstance().m_backupUrl			= ( string )urls[ "bku" ] + Preference.getInstance().m_uuid;
			ProfileSystem.getInstance().m_backupRegistUrl	= ( string )urls[ "reg" ] + Preference.getInstance().m_uuid;
			ProfileSystem.getInstance().m_resourceBundleUrl	= ( string )urls[ "rsb" ];
			ResourceManager.getInstance().setResourceBundleUrl( ProfileSystem.getInstance().m_resourceBundleUrl );
			ProfileSystem.getInstance().m_contactUrl		= ( string )urls[ "info" ];
			ProfileSystem.getInstance().m_webinfoUrl		= ( string )urls[ "webinfo" ];
			ProfileSystem.getInstance().m_helpUrl			= ( string )urls[ "help" ];
			ProfileSystem.getInstance().m_agreeUrl			= ( string )urls[ "agree" ];
			ProfileSystem.getInstance().m_legallyUrl		= ( string )urls[ "legally" ];
			ProfileSystem.getInstance().m_creditUrl			= ( string )urls[ "credit" ];
			ProfileSystem.getInstance().m_licenseUrl		= ( string )urls[ "license" ];
			ProfileSystem.getInstance().m_rsettlementUrl	= ( string )urls[ "settlement" ];
			ProfileSystem.getInstance().m_eIconUrl			= ( string )urls[ "emark" ];

			return true;
		}
		else
		{
			return false;
		}
	}
}
