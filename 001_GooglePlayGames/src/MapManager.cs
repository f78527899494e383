/*
 * Gives the rest of the game one shared object for the map. Its constructor finds the MapDriver
 * component on the scene object named MapObject and loads a fixed set of shaders from Resources.
 * Nearly every public method then forwards its arguments unchanged to that driver and returns its
 * result. CreateInstance has to run after MapObject exists and before any caller uses GetInstance,
 * which returns null otherwise. DestroyInstance drops the driver reference and the instance; a
 * later CreateInstance builds a fresh one and repeats the lookup and the shader loads. FindShader
 * is the only member that answers from this class's own state.
 */
using UnityEngine;
using System.Collections.Generic;
public class MapManager
{
    /// <summary>
    /// Set once in the constructor and set to null by Release. Every forwarding method dereferences
    /// it without a check, so they must only be called on the live instance.
    /// </summary>
    private MapDriver m_MapDriver;

    /// <summary>
    /// Holds one entry per resource path, in the same order, including null for a path that failed
    /// to load, so FindShader has to skip null entries.
    /// </summary>
    List<Shader> m_ShaderList;

    private MapManager()
    {
        GameObject gameObject;

        // MapObjectの設定
        gameObject = GameObject.Find("MapObject");
        // GameObject.Find matches the exact name and sees only active objects, so MapObject must
        // be active when CreateInstance runs.
        if (gameObject == null) {
            // Debug.Break pauses the editor instead of throwing, so the constructor carries on to
            // the next statement.
            Debug.Break();
        }
        // The string overload of GetComponent is combined with an as-cast. This gives null both
        // when no component of that name exists and when the component isn't a MapDriver.
        m_MapDriver = gameObject.GetComponent("MapDriver") as MapDriver;
        if (m_MapDriver == null) {
            Debug.Break();
        }

        //-----------------------------------------------------------------
        // Shaderリソースロード
        //-----------------------------------------------------------------
        string[] resourceList =
        {
            "Shaders/marron-Diffuse",
            "Shaders/marron-DiffuseCutout",
            "Shaders/marron-DiffuseTransparent",
            "Shaders/marron-DiffuseTransparentFirst",
            "Shaders/marron-DiffuseTransparentLast",
            "Shaders/marron-DiffuseTransparentZWrite",
            "Shaders/marron-GreenWaterC",
            "Shaders/marron-SandD1Eff",
            "Shaders/marron-CenterD1Eff",
            "Shaders/marron-DiffuseAnimeD",
            "Shaders/marron-DiffuseTransparentAnimeE",
            "Shaders/marron-VertexColorOnly",
            "Shaders/marron-TextureColorOnly",
        };

        m_ShaderList = new List<Shader>();
        // Loads the thirteen listed paths one by one. A failed load is logged and still added, so
        // the list ends with thirteen entries.
        for (int resourceIndex = 0; resourceIndex < resourceList.Length; resourceIndex++)
        {
            // Resources.Load paths are relative to a Resources folder and carry no file extension;
            // the typeof(Shader) argument limits the match to shader assets.
            Shader shader = (Shader)Resources.Load(resourceList[resourceIndex], typeof(Shader));
            if (shader == null)
            {
                Debug.LogError(resourceList[resourceIndex] + " : shader resouce load error.");
            }
            m_ShaderList.Add(shader);
        }
    }

    //---------------------------------------------------------------------
    //! インスタンス関係処理
    //---------------------------------------------------------------------
    private static MapManager m_Instance = null;

    /// <summary>
    /// Does nothing when an instance already exists, so repeated calls neither repeat the MapObject
    /// lookup nor reload the shaders.
    /// </summary>
    public static void CreateInstance()
    {
        if (m_Instance == null)
        {
            m_Instance = new MapManager();
        }
    }

    /// <summary>
    /// Release runs before the static reference is cleared, so the old object no longer holds the
    /// driver even if a caller kept a reference to it.
    /// </summary>
    public static void DestroyInstance()
    {
        if (m_Instance != null)
        {
            m_Instance.Release();
            m_Instance = null;
        }
    }

    /// <summary>
    /// Returns null before CreateInstance and after DestroyInstance. MapPreviewController calls
    /// members on the result directly, so the instance has to exist while its input is enabled.
    /// </summary>
    public static MapManager GetInstance()
    {
        return m_Instance;
    }

    //---------------------------------------------------------------------
    //! 破棄
    //---------------------------------------------------------------------
    ~MapManager()
    {
    }

    /// <summary>
    /// Clears only the driver; the shader list stays with the object until it is garbage collected.
    /// </summary>
    private void Release()
    {
        m_MapDriver = null;
    }

    /// <summary>
    /// 背景色の設定
    /// 背景色の設定を行う（メインカメラの背景も調整）
    /// </summary>
    public void SetBackColor(Color color)
    {
        m_MapDriver.SetBackColor(color);
    }

    /// <summary>
    /// マッポカメラの取得
    /// </summary>
    public Camera GetMapCamera()
    {
        // This method and the map methods that follow are pure pass-throughs. Their results,
        // including what they return when a path or map is missing, come entirely from MapDriver.
        return m_MapDriver.GetMapCamera();
    }

    /// <summary>
    /// マッポカメラ座標の取得
    /// </summary>
    public Vector3 GetMapCameraPosition()
    {
        return m_MapDriver.GetMapCameraPosition();
    }

    /// <summary>
    /// マッポカメラ座標の設定
    /// </summary>
    public void SetMapCameraPosition(Vector3 vPosition)
    {
        m_MapDriver.SetMapCameraPosition(vPosition);
    }

    /// <summary>
    /// マッポカメラ注視点の設定
    /// </summary>
    public void SetMapCameraLookAt(Vector3 vLookAt)
    {
        m_MapDriver.SetMapCameraLookAt(vLookAt);
    }

    //===================================================================
    //! 表示状態チェック
    //===================================================================
    public bool IsMapVisible()
    {
        return m_MapDriver.IsMapVisible();
    }

    //===================================================================
    //! 表示状態設定
    //===================================================================
    public void SetMapVisible(bool bVisible)
    {
        m_MapDriver.SetMapVisible(bVisible);
    }

    //===================================================================
    //! マップのプレハブがロードされているかチェック
    //===================================================================
    public bool IsLoadMapPrehab()
    {
        return m_MapDriver.IsLoadMapPrehab();
    }

    //===================================================================
    //! マップのプレハブをリソースからロード
    //===================================================================
    public bool LoadMapFromResources(string filename)
    {
        // Only the method name differs from the driver call; the file name and the boolean result
        // pass through untouched.
        return m_MapDriver.LoadMapPrehabFromResources(filename);
    }

    //===================================================================
    //! マップのプレハブをゲームオブジェクトからロード
    //===================================================================
    public bool LoadMapFromGameObject(GameObject gameObject)
    {
        return m_MapDriver.LoadMapPrehabFromGameObject(gameObject);
    }

    //===================================================================
    //! マップのプレハブをアンロード
    //===================================================================
    public void UnloadMap()
    {
        m_MapDriver.UnloadMapPrehab();
    }

    //---------------------------------------------------------------------
    //! 指定マップオブジェクトがあるかチェック
    /**
     * @param path 指定するマップオブジェクトのパス
     **/
    //---------------------------------------------------------------------
    public bool HasMapObject(string path)
    {
        return m_MapDriver.HasMapObject(path);
    }

    //===================================================================
    //! 指定マップオブジェクトを取得
    /**
     * @param path 指定するマップオブジェクトのパス
     **/
    //===================================================================
    public GameObject GetMapObject(string path)
    {
        return m_MapDriver.GetMapObject(path);
    }

    //===================================================================
    //! 指定したマップオブジェクトのパス名を取得
    /**
     * @param name 指定されたオブジェクト名
     **/
    //===================================================================
    public string FindMapObject(string name, string path="")
    {
        // The empty default for path is forwarded as is, so the driver decides what an empty path
        // means.
        return m_MapDriver.FindMapObject(name, path);
    }

    //===================================================================
    //! 指定したマップオブジェクトの可視状態を取得
    /**
     * @param path 指定するマップオブジェクトのパス
     **/
    //===================================================================
    public bool GetMapObjectVisible(string path)
    {
        return m_MapDriver.GetMapObjectVisible(path);
    }

    //===================================================================
    //! 指定したマップオブジェクトの可視状態を設定
    /**
     * @param path 指定するマップオブジェクトのパス
     * @param bVisible 可視状態フラグ
     **/
    //===================================================================
    public bool SetMapObjectVisible(string path, bool bVisible)
    {
        return m_MapDriver.SetMapObjectVisible(path, bVisible);
    }

    //===================================================================
    //! 指定したマップオブジェクトの可視状態を設定（子供の状態も変更可能）
    /**
     * @param path 指定するマップオブジェクトのパス
     * @param bVisible 可視状態フラグ
     * @param bWithChildren 子供も含める
     **/
    //===================================================================
    public bool SetMapObjectVisibleEx(string path, bool bVisible, bool bWithChildren)
    {
        return m_MapDriver.SetMapObjectVisibleEx(path, bVisible, bWithChildren);
    }

    //===================================================================
    //! 指定したマップオブジェクトの透明度を設定
    /**
     * @param path 指定するマップオブジェクトのパス
     * @param alpha 透明度
     **/
    //===================================================================
    public bool SetMapObjectAlpha(string path, float alpha)
    {
        return m_MapDriver.SetMapObjectAlpha(path, alpha);
    }

    //===================================================================
    //! 指定したマップオブジェクトの位置を取得
    /**
     * @param path 指定するマップオブジェクトのパス
     **/
    //===================================================================
    public Vector3 GetMapObjectPosition(string path)
    {
        return m_MapDriver.GetMapObjectPosition(path);
    }

    //===================================================================
    //! 指定したマップオブジェクトの表示位置を取得
    /**
     * @param path 指定するマップオブジェクトのパス
     **/
    //===================================================================
    public Vector3 GetMapObjectScreenPoint(string path)
    {
        return m_MapDriver.GetMapObjectScreenPoint(path);
    }

    /// <summary>
    /// マップ座標からスクリーン座標の変換を行う
    /// </summary>
    public Vector3 MapWorldToScreenPoint(Vector3 vPosition)
    {
        return m_MapDriver.MapWorldToScreenPoint(vPosition);
    }

    /// <summary>
    /// スクリーン座標からマップ座標への変換を行う（高さ情報なし）
    /// </summary>
    public Vector3 ScreenToMapWorldPoint(Vector3 vPosition)
    {
        return m_MapDriver.ScreenToMapWorldPoint(vPosition);
    }

    /// <summary>
    /// マップの境界ボリュームを取得
    /// </summary>
    public Bounds GetMapBoundingBox()
    {
        return m_MapDriver.GetMapBoundingBox();
    }

    /// <summary>
    /// マップオブジェクトの境界ボリュームを取得
    /// </summary>
    public Bounds GetMapObjectBoundingBox(string path)
    {
        return m_MapDriver.GetMapObjectBoundingBox(path);
    }

    //=====================================================================
    //! 指定したマップオブジェクトのアニメーションを再生
    /**
     * @param path 指定するマップオブジェクトのパス
     **/
    //=====================================================================
    public bool PlayAnimation(string path, string name)
    {
        return m_MapDriver.PlayAnimation(path, name);
    }

    //=====================================================================
    //! 指定したマップオブジェクトのアニメーションを停止
    /**
     * @param path 指定するマップオブジェクトのパス
     **/
    //=====================================================================
    public bool StopAnimation(string path, string name = null)
    {
        // A null name is forwarded unchanged, here and in IsPlayingAnimation and RewindAnimation;
        // how null is handled is up to the driver.
        return m_MapDriver.StopAnimation(path, name);
    }

    //=====================================================================
    //! 指定したマップオブジェクトが再生中かチェック
    /**
     * @param path 指定するマップオブジェクトのパス
     **/
    //=====================================================================
    public bool IsPlayingAnimation(string path, string name = null)
    {
        return m_MapDriver.IsPlayingAnimation(path, name);
    }

    //=====================================================================
    //! 指定したマップオブジェクトのアニメーション巻き戻し
    /**
     * @param path 指定するマップオブジェクトのパス
     **/
    //=====================================================================
    public bool RewindAnimation(string path, string name = null)
    {
        return m_MapDriver.RewindAnimation(path, name);
    }

    /// <summary>
    /// Linear search that returns the first loaded shader whose Shader.name equals shaderName, or
    /// null when none does. Shader.name is the name declared inside the shader source, not the
    /// Resources path used to load it, so callers must pass that declared name.
    /// </summary>
    public Shader FindShader(string shaderName)
    {
        for (int shaderIndex = 0; shaderIndex < m_ShaderList.Count; shaderIndex++)
        {
            // The null test skips entries left by failed loads, which would otherwise throw on
            // reading name.
            if (m_ShaderList[shaderIndex] != null && m_ShaderList[shaderIndex].name == shaderName)
            {
                return m_ShaderList[shaderIndex];
            }
        }
        return null;
    }
}
