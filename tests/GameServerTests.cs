using System.Collections;
using System.Net;
using UnityEngine;
using Xunit;

// The game server stand-in against the client's own sending code: NetTaskPrelogin goes out through
// NetManager, NetSender, URLLoaderArk and WWW to the server, and the client decodes and reads the answer.
public class GameServerTests
{
	[Fact]
	public void PreloginReachesTheServerThroughTheClientsSender()
	{
		HttpListener listener;
		GameServer server = GameServer.start(0, out listener);
		Hashtable loadParameters = AsMain.m_loadParameters;
		GameObject urlLoader = null;
		try {
			// The settings as the start hands them over: the gateway names the server.
			AsMain.m_loadParameters = new Hashtable { { "gateway", server.m_baseUrl } };
			Preference.getInstance().initialize();
			NetManager.getInstance().initialize();
			NetManager.getInstance().restart();
			ProfileSystem.getInstance().reset();
			Assert.Equal(server.m_baseUrl, NetManager.getInstance().gatewayUrl);

			// The scene's loader queue, which URLLoaderArk.load hands its requests to.
			urlLoader = new GameObject("URLLoader");
			urlLoader.AddComponent<URLLoaderMgr>();

			NetResult result = null;
			NetTaskPrelogin task = new NetTaskPrelogin(null);
			task.request(res => result = res);
			for (int frame = 0; result == null && frame < 300; frame++) {
				EngineLoop.Step();
			}

			Assert.NotNull(result);
			Assert.Equal(0, result.errorCode);
			Assert.Equal(ConstDefine.P_PRELOGIN, result.protocolId);
			Assert.True(task.receive(result));
			Assert.NotEqual(0u, NetManager.getInstance().m_sessionId);
			Assert.Equal(16, NetManager.getInstance().m_nativeToken.Length);
			Assert.Equal(GameServer.NET_TIMEOUT_SEC * 1000, NetManager.getInstance().m_netTimeOutMiliSec);
		} finally {
			if (urlLoader != null) {
				Object.Destroy(urlLoader);
			}
			AsMain.m_loadParameters = loadParameters;
			listener.Stop();
		}
	}
}
