/*
 * Shared wrapper around the ScreenCaptureDriver found on the ScreenCaptureRoot object. Request and
 * SetSkipFrameBufferRender pass straight through. GetTexture2D reads the driver's render texture
 * back into a new opaque texture. The instance is created by ScreenCaptureDriver.Start, so
 * GetInstance returns null before that runs.
 */
using UnityEngine;

public class ScreenCaptureManager
{
    ScreenCaptureDriver m_Driver;

    //---------------------------------------------------------------------
    //! ctor
    //---------------------------------------------------------------------
    private ScreenCaptureManager()
    {
        GameObject gameObject;

        // ScreenCaptureRootの設定
        gameObject = GameObject.Find("ScreenCaptureRoot");
        if (gameObject == null)
        {
            Debug.LogError(string.Empty);
        }
        m_Driver = gameObject.GetComponent<ScreenCaptureDriver>();
        if (m_Driver == null)
        {
            Debug.LogError(string.Empty);
        }
    }

    //---------------------------------------------------------------------
    //! インスタンス関係処理
    //---------------------------------------------------------------------
    private static ScreenCaptureManager m_Instance = null;

    /// <summary>
    /// Later calls keep the existing instance and its driver reference.
    /// </summary>
    public static void CreateInstance()
    {
        if (m_Instance == null)
        {
            m_Instance = new ScreenCaptureManager();
        }
    }

    /// <summary>
    /// Release is empty, so this only drops the static reference.
    /// </summary>
    public static void DestroyInstance()
    {
        if (m_Instance != null)
        {
            m_Instance.Release();
            m_Instance = null;
        }
    }

    public static ScreenCaptureManager GetInstance()
    {
        return m_Instance;
    }

    //---------------------------------------------------------------------
    //! 破棄
    //---------------------------------------------------------------------
    ~ScreenCaptureManager()
    {
    }

    private void Release()
    {
    }

    /// <summary>
    /// スクリーンキャプチャの実行を要求
    /// </summary>
    public void Request()
    {
        m_Driver.Request();
    }

    /// <summary>
    /// 描画命令のスキップ
    /// </summary>
    public void SetSkipFrameBufferRender(bool bSkip)
    {
        m_Driver.SetSkipFrameBufferRender(bSkip);
    }

    /// <summary>
    /// テクスチャの取得
    /// </summary>
    public Texture2D GetTexture2D()
    {
        Debug.Log("[ScreenCapture]ScreenCaptureManager.GetRenderTexture");
        // Each call reads this texture into a new ARGB32 texture of the same size without mipmaps,
        // which the caller then owns.
        RenderTexture renderTexture = m_Driver.GetRenderTexture();

        //読み込み先にレンダーテクスチャを指定
        RenderTexture.active = renderTexture;
        //テクスチャの読み出し
        Texture2D texture = new Texture2D(renderTexture.width, renderTexture.height, TextureFormat.ARGB32, false);
        // ReadPixels copies from the active render target, which is why the render texture was
        // made active just above. RenderTexture.active is left pointing at it afterwards.
        texture.ReadPixels(new Rect(0f, 0f, renderTexture.width, renderTexture.height), 0, 0);
        texture.Apply();
        Color32[] at = texture.GetPixels32();
        // Forces every pixel opaque, e.g. (10, 20, 30, 0) becomes (10, 20, 30, 255), so areas the
        // render left transparent keep their colour when drawn. The second Apply uploads this
        // change.
        for (int cou = 0; cou < at.Length; cou++)
        {
            at[cou].a = 255;
        }
        texture.SetPixels32(at);
        texture.Apply();
        //ラップモードをリピートに設定
        texture.wrapMode = TextureWrapMode.Repeat;

        return texture;
    }
}
