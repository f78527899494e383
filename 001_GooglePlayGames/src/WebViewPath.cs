/*
 * URL Path.
 */
using pumpkin;

public class WebViewPath
{
	// 利用規約.
	public static string getAgreementPath()
	{
		// Read from ProfileSystem on every call rather than fixed here.
		return ProfileSystem.getInstance().m_agreeUrl;
	}

	//--------------------------------
	// マイページ側に表示webviewをおくっている.
	// 「詳細は」別webview.
	// その他「お問い合わせ」ガチャ側.

	public static string m_otherHelpPath()
	{
		 // Returns the same fixed string as m_otherContactPath.
		 return "http://www.google.com/";
	}

	//--------------------------------
	// マイページ側に表示するWEBVIEWと同じurlを、ボタンで開く.
	public static string m_otherContactPath()
	{
		 return "http://www.google.com/";
	}
}
