/*
 * Keeps cookies from HTTP responses in a static table and adds them to later request headers. Get
 * parses Set-Cookie headers and keeps a name only when the CRC32 that Crc32.calc computes for it
 * is listed in crc_table. Add joins the stored pairs into one Cookie header.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class Cookie
{
	private static Hashtable msData = new Hashtable();
	public static uint[] crc_table = {
		3740250999,
		3758216908,
		2206981244,
		2042234638,
	};

	//============================================================================
	// パブリックメソッド
	//============================================================================
	// 初期化
	public static void Clear()
	{
		msData = new Hashtable();
	}

	// Cookie取得
	public static void Get( UnityEngine.WWW _Www )
	{
		if ( _Www.responseHeaders.Count == 0 ) {
			return;
		}

		foreach ( KeyValuePair<string, string> item in _Www.responseHeaders ) {
			if ( item.Key.ToLower() != "set-cookie" ) {
				continue;
			}

			// Cookie取得
			string cookie = UnityEngine.WWW.UnEscapeURL( item.Value );
			// Each ';'-separated part is handled on its own, so attributes arrive as name=value
			// pairs just like the cookie itself.
			string[] parts = cookie.Split( ";"[ 0 ] );
			foreach ( string part in parts ) {
				// 情報にsecureがあったら保存しない
				if ( part.ToLower() == "secure" ) {
					continue;
				}
				// Cookie情報分割
				var vals = part.Split( new char[] { "="[ 0 ] }, 2 );
				vals[ 0 ] = vals[ 0 ].Replace( " ", string.Empty );
				if ( vals.Length < 2 ) {
					continue;
				}

				// 項目分岐
				{
					// Names are matched exactly, so only "expires", "path" and "Domain" in this
					// casing are skipped as attributes.
					switch ( vals[ 0 ] ) {
						// 有効期限
						case "expires":
							break;

						// 保存パス
						case "path":
							break;

						// 発行URL
						case "Domain":
							break;

						// 値
						default:
							ByteArray ba = new ByteArray();
							ba.Set( System.Text.Encoding.ASCII.GetBytes( vals[ 0 ] ) );
							uint crc = Crc32.calc( ba );
							for ( int i = 0; i < crc_table.Length; i++ ) {
								if ( crc == crc_table[ i ] ) {
									// A later cookie with the same name overwrites the stored
									// value.
									msData[ vals[ 0 ] ] = vals[ 1 ];
									break;
								}
							}
							break;
					}
				}
			}
		}
	}
	
	// Cookie追加
	public static Hashtable Add( Hashtable _Header )
	{
		string cookie = string.Empty;
		// Pairs follow Hashtable enumeration order; when nothing is stored, no header is added and
		// a null _Header is returned as null.
		foreach ( string key in msData.Keys ) {
			if ( cookie != string.Empty ) {
				cookie += "; ";
			}
			cookie += key + "=" + msData[ key ];
		}
		if ( cookie != string.Empty ) {
			if ( _Header == null ) {
				_Header = new Hashtable();
			}
			_Header[ "Cookie" ] = cookie;
		}
		return _Header;
	}
}
