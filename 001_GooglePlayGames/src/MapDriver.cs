/*
 * Drives a map view in Unity. At startup it finds the MapRoot, MapObject, main camera and map
 * camera objects in the scene, sets up the map camera and creates the MapManager instance. A map
 * prefab, loaded from Resources or from a given object, is instantiated under MapObject and its
 * shaders are rebound by name. Its world bounding box is stored in m_Bounds, which
 * AdjustCameraClipPlane uses to fit the map camera's near and far planes. Most public queries take
 * a child path that GetMapObject resolves under the loaded instance, so a map must be loaded
 * first. PlayAnimation either restarts a legacy Animation clip or attaches a MapFadeController
 * that fades material alpha each frame; every frame Update also pushes animated UV offsets and an
 * alpha into global shader properties.
 */
using UnityEngine;
using System.Collections.Generic;

////////////////////////////////////////////////////////////////
// マップ状態管理クラス
public class MapDriver : MonoBehaviour
{
	// 定数
	private const float MIN_NEAR = 0.05f;					// ニアクリッピングプレーンの値
	/// <summary>
	/// These two values also bound what AdjustCameraClipPlane may set: near is never below 0.05 and
	/// far is never above 100.
	/// </summary>
	private const float MAX_FAR = 100.0f;					// ファークリッピングプレーンの値

	/// <summary>
	/// Fade marker children are probed from suffix 1 up to this count inclusive. Because
	/// MapFadeController adds Time.deltaTime, the suffix is a duration of 1 to 10 seconds.
	/// </summary>
	private const int FADE_TIME_MAX = 10;					// フェードイン/フェードアウトの時間の最大値
	/// <summary>
	/// Appended to an object path together with a number, so path "A" gives "A/FadeIn3".
	/// GetMapObject splits on '/', so this names a direct child FadeIn3 of A.
	/// </summary>
	private const string FADE_IN_OBJECT_NAME = "/FadeIn";	// フェードインする速さを示すオブジェクトの名前
	private const string FADE_OUT_OBJECT_NAME = "/FadeOut";	// フェードアウトする速さを示すオブジェクトの名前


	// マップの表示
	private bool m_bMapVisble;

	// マップのルートオブジェクト
	private GameObject m_MapRootObject;

    // マップオブジェクト
    private GameObject m_MapObject;

	// メインカメラ
	private GameObject m_MainCameraGameObject;
    private Camera m_MainCamera;

	// マップカメラ
	private GameObject m_MapCameraGameObject;
    private Camera m_MapCamera;

	// マッププレハブ
	private GameObject m_MapPrefab;

	// AnimationCurve用のオブジェクト
	public AnimationCurve m_acGreenWaterCU;
	public AnimationCurve m_acGreenWaterCV;
	public AnimationCurve m_acSandD1EffU;
	public AnimationCurve m_acSandD1EffV;
	public AnimationCurve m_acCenterD1EffU;
	public AnimationCurve m_acCenterD1EffV;
	public AnimationCurve m_acCenterD1EffAlpha;
	public AnimationCurve m_acAnimeDU;
	public AnimationCurve m_acAnimeDV;
	public AnimationCurve m_acAnimeEU;
	public AnimationCurve m_acAnimeEV;

	// マップ全体の矩形（境界ボックス）
    private Bounds m_Bounds = new Bounds();

	// ///////////////////////////////////////
	// インスタンス化された時に呼ばれる処理
    void Start()
    {
		// MapRootオブジェクトを取得
		m_MapRootObject = GameObject.Find("MapRoot");
		// Debug.Break pauses the Editor but does not leave Start, so the lookups below still run.
		if (m_MapRootObject == null)
		{
			Debug.Break();
		}

		// MapObjectオブジェクトを取得
		m_MapObject = GameObject.Find("MapObject");
		if (m_MapObject == null)
		{
			Debug.Break();
		}

        // メインカメラを再設定
        m_MainCameraGameObject = GameObject.Find("Main Camera");
		if (m_MainCameraGameObject == null)
		{
			Debug.Break();
		}
		m_MainCamera = m_MainCameraGameObject.GetComponent<Camera>();
		if (m_MainCamera == null)
		{
			Debug.Break();
		}
		// The main camera starts as the one that clears to a solid colour; SetMapVisible swaps the
		// clearing role between the two cameras.
		m_MainCameraGameObject.SetActive(true);
		m_MainCamera.clearFlags = CameraClearFlags.SolidColor;

		// マップカメラを取得
		m_MapCameraGameObject = GameObject.Find("MapCamera");
		if (m_MapCameraGameObject == null)
		{
			Debug.Break();
		}
        m_MapCamera = m_MapCameraGameObject.GetComponent<Camera>();
		if (m_MapCamera == null)
		{
			Debug.Break();
		}
        // The map camera starts disabled and not clearing, which matches m_bMapVisble's default of
        // false, so the first SetMapVisible(true) acts instead of returning early.
        m_MapCamera.enabled = false;
        m_MapCamera.clearFlags = CameraClearFlags.Nothing;
        // Until a map is loaded and AdjustCameraClipPlane narrows them, the planes use the full
        // allowed range.
        m_MapCamera.nearClipPlane = MIN_NEAR;
        m_MapCamera.farClipPlane = MAX_FAR;
        m_MapCamera.fieldOfView = 30.0f;

		// マップカメラのTransformを設定
		m_MapCameraGameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		// This is a local position, so the camera sits one unit behind its parent along -Z with
		// zero rotation.
		m_MapCameraGameObject.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
		m_MapCameraGameObject.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);

		// MapManagerのインスタンスを作る
		MapManager.CreateInstance();
    }

	// ///////////////////////////////////////
	// 毎フレーム呼ばれる処理
    void Update()
    {
		// 処理時間
		float elapsedTime = Time.time;
		
		// 海の流れUV(リピート)
		Shader.SetGlobalVector("_GreenWaterCUV", new Vector4(m_acGreenWaterCU.Evaluate(elapsedTime), m_acGreenWaterCV.Evaluate(elapsedTime), 0.0f, 0.0f));

		// 砂浜のUV
		Shader.SetGlobalVector("_SandD1EffUV", new Vector4(m_acSandD1EffU.Evaluate(elapsedTime), m_acSandD1EffV.Evaluate(elapsedTime), 0.0f, 0.0f));
		
		// 中央の波エフェクトのUV
		float scale = 7.0f / 255.0f;
		// Only the U component is scaled by 7/255, so a curve value of 255 becomes 7; V passes
		// unchanged. Shader.SetGlobalVector feeds every shader that declares the same property
		// name, so these names must match the shaders.
		Shader.SetGlobalVector("_CenterD1EffUV", new Vector4(m_acCenterD1EffU.Evaluate(elapsedTime) * scale, m_acCenterD1EffV.Evaluate(elapsedTime), 0.0f, 0.0f));
		
		// 中央の波エフェクトのαテスト
		Shader.SetGlobalFloat("_CenterD1EffAlpha", m_acCenterD1EffAlpha.Evaluate(elapsedTime));

		// Mangaの斜線のuv
		Shader.SetGlobalVector("_AnimeDUV", new Vector4(m_acAnimeDU.Evaluate(elapsedTime), m_acAnimeDV.Evaluate(elapsedTime), 0.0f, 0.0f));
		
		// Mangaの水滴のuv
		Shader.SetGlobalVector("_AnimeEUV", new Vector4(m_acAnimeEU.Evaluate(elapsedTime), m_acAnimeEV.Evaluate(elapsedTime), 0.0f, 0.0f));
    }

	// ///////////////////////////////////////
	// 背景色の変更
	public void SetBackColor(Color color)
	{
		// The colour is seen only while the map is visible, because only in that state does the
		// map camera clear with a solid colour.
		m_MapCamera.backgroundColor = color;
	}

	// ///////////////////////////////////////
	// 地図描画カメラ情報の取得
	public Camera GetMapCamera()
	{
		return m_MapCamera;
	}

	// ///////////////////////////////////////
	// 地図描画カメラの座標の取得
	public Vector3 GetMapCameraPosition()
	{
		return m_MapCamera.transform.position;
	}
	
	// ///////////////////////////////////////
	// 地図描画カメラの座標の設定
	public void SetMapCameraPosition(Vector3 vPosition)
	{
		// Moving the camera re-fits the clip planes to m_Bounds. Turning it with
		// SetMapCameraLookAt does not, so the planes from the last fit stay in place.
		m_MapCamera.transform.position = vPosition;

		// 地図全体が描画範囲に入るように調整
		AdjustCameraClipPlane();
	}

	// ///////////////////////////////////////
	// 地図描画カメラの注視点の設定
	public void SetMapCameraLookAt(Vector3 vLookAt)
	{
		m_MapCamera.transform.LookAt(vLookAt);
	}

	// ///////////////////////////////////////
	// 地図を表示するカメラに合わせて、スクリーン座標とワールド座標のカメラ位置からの距離を調整
	public void AdjustCameraClipPlane()
	{
		// ワールド単位のBoundingBoxをスクリーン単位のBoundingBoxに変換
		Matrix4x4 worldToLocalMatrix = m_MapCamera.transform.worldToLocalMatrix;
		// worldToLocalMatrix maps world points into the camera's own axes, where it looks along
		// +Z, so the z range of the transformed box is the depth range the map spans.
		Bounds ssBounds = TransformBounds( m_Bounds, worldToLocalMatrix );

		// 変換後(LocalToWorld)のBoundBoxの前後のZ座標を取得
		float min = ssBounds.min.z;
		float max = ssBounds.max.z;
		if (min > max)
		{
			float work = min;
			min = max;
			max = work;
		}

		// クリッピングプレーンの値を設定
		min *= 0.8f;
		// The multipliers widen the range: a map spanning z 10 to 20 gives near 8 and far 30. A
		// map partly behind the camera gives a negative min, which the clamp raises to 0.05.
		// Before any load m_Bounds is a zero box at the origin, so both planes come from the
		// distance to the world origin.
		max *= 1.5f;
		if (min < MIN_NEAR)
		{
			min = MIN_NEAR;
		}
		if (max > MAX_FAR)
		{
			max = MAX_FAR;
		}
		m_MapCamera.nearClipPlane = min;
		m_MapCamera.farClipPlane = max;
	}

	// ///////////////////////////////////////
	// 地図が表示状態判定
	public bool IsMapVisible()
    {
		return m_bMapVisble;
	}
	
	// ///////////////////////////////////////
	// 地図の表示状態の設定
	public void SetMapVisible(bool bVisble)
    {
		// A call with the current value does nothing, so camera flags change only on a real
		// switch.
		if (m_bMapVisble == bVisble)
		{
			return;
		}

		m_bMapVisble = bVisble;
		// In each state exactly one camera clears the screen. Showing the map enables the map
		// camera and lets it clear, while the main camera stops clearing; hiding restores the
		// setup from Start.
		if (m_bMapVisble)
		{
			// 地図の表示状態
			m_MainCamera.clearFlags = CameraClearFlags.Nothing;
			m_MapCamera.enabled = true;
			m_MapCamera.clearFlags = CameraClearFlags.SolidColor;
		}
		else
        {
			// ゲームの表示状態
			m_MainCamera.clearFlags = CameraClearFlags.SolidColor;
			m_MapCamera.enabled = false;
			m_MapCamera.clearFlags = CameraClearFlags.Nothing;
		}
	}

	// ///////////////////////////////////////
	// プレハブが読み込まれているか判定
	public bool IsLoadMapPrehab()
	{
        // m_MapPrefab holds the instance created in LoadMapPrehabFromGameObject, not the loaded
        // asset.
        if (m_MapPrefab != null)
        {
			return true;
		}
		return false;
	}


	// ///////////////////////////////////////
	// リソースファイルからプレハブを取得して読み込み
	public bool LoadMapPrehabFromResources(string filename)
	{
		Debug.Log("[MAP]MapDriver.LoadMapPrehabFromResources : " + filename);

		// A missing resource or a non-GameObject asset makes the cast yield null, and the load
		// then fails.
		GameObject gameObject = Resources.Load(filename) as GameObject;
		if (gameObject == null)
		{
			return false;
		}
        // Both outcomes follow LoadMapPrehabFromGameObject, which returns true whenever it runs to
        // its end.
        bool bRes = LoadMapPrehabFromGameObject(gameObject);
		if (bRes)
		{
			return true;
		}
		return false;
	}

	// ///////////////////////////////////////
	// 指定したゲームオブジェクトからプレハブを読み込み
	public bool LoadMapPrehabFromGameObject(GameObject gameObject)
    {
        // リソースファイルからマップを読み込みインスタンス化
		GameObject ins = Object.Instantiate(gameObject) as GameObject;

		// シェーダーの再割り当て
		ReassignShader(ins);

		// 既に読み込んでいるなら削除
		if (IsLoadMapPrehab())
		{
			// The old instance is removed only after the new one has been instantiated and its
			// shaders rebound, so if those steps throw, the previous map stays.
			UnloadMapPrehab();
		}
		m_MapPrefab = ins;

		// TransForm設定
		m_MapPrefab.transform.parent = m_MapObject.transform;
        m_MapPrefab.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		m_MapPrefab.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);	// マップ読み込み時に再回転しておく
        // The second assignment is the one that stays: the map ends up turned 180 degrees about Y
        // under MapObject. The bounds below are taken after this, so they include the turn.
        m_MapPrefab.transform.localEulerAngles = new Vector3(0.0f, 180.0f, 0.0f);	// マップ読み込み時に再回転しておく
		m_MapPrefab.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);

		// 境界ボックスの取得
		m_Bounds = ComputeBoundingBox(m_MapPrefab);
		// The MapBoundingBox object is optional. When present, its local position and scale are
		// set to the bounds' center and full size; extents (2,1,3) give scale (4,2,6). The bounds
		// are in world space, so they match the box's world placement only where its parent adds
		// no transform.
		GameObject boundingBox = GameObject.Find("MapBoundingBox");
		if (boundingBox != null)
		{
			boundingBox.transform.localPosition = m_Bounds.center;
			boundingBox.transform.localScale = new Vector3(m_Bounds.extents.x * 2.0f, m_Bounds.extents.y * 2.0f, m_Bounds.extents.z * 2.0f);
		}
		// AdjustCameraClipPlane is not called here, so the new bounds reach the clip planes only
		// on the next SetMapCameraPosition or a direct AdjustCameraClipPlane call.
		return true;
	}


	// ///////////////////////////////////////
	// 読み込んでいるマップのプレハブを削除
	public void UnloadMapPrehab()
	{
		if (m_MapPrefab != null)
		{
			// Object.Destroy removes the object at the end of the frame, but the reference and
			// bounds are cleared now, so IsLoadMapPrehab reports false at once.
			Object.Destroy(m_MapPrefab);
			m_MapPrefab = null;

            // 境界ボックスのクリア
            m_Bounds = new Bounds();
		}
	}

	// ///////////////////////////////////////
	// 名前からマップ中のオブジェクトを取得
	public GameObject GetMapObject(string path)
	{
		// Every path-based method goes through here, so with no map loaded each of them pauses the
		// Editor and gets null.
		if (m_MapPrefab == null)
		{
			Debug.Break();

			return null;
		}

		// '.'と'/'でsplit
		string[] names = path.Split(new char[] { '.', '/' });

		// 順次参照
		GameObject currentGameObject = m_MapPrefab;
		// Each segment names a direct child of the previous object, starting under the instance
		// root, whose own name is not part of the path. For "A.B/C", A is a child of the root, B
		// is under A and C is under B.
		for (int i = 0; i < names.Length; i++)
		{
			string name = names[i];
			Transform childTransform = currentGameObject.transform.FindChild(name);
			if (childTransform == null)
			{
				// The warning holds the whole path, not the segment that failed.
				Debug.LogWarning("[MAP]MapDriver.GetMapObject : not found '" + path + "'.");

				return null;
			}

			// 参照を進める
			currentGameObject = childTransform.gameObject;
		}

		return currentGameObject;
	}

	// ///////////////////////////////////////
	// マップ中のオブジェクトの名前からパスを探す
	public string FindMapObject(string name, string path = "")
	{
		GameObject gameObject = m_MapPrefab;
        // An empty path searches from the instance root. Otherwise the search starts at the object
        // the path resolves to, and a path that does not resolve returns an empty string.
        if (path != string.Empty)
		{
			gameObject = GetMapObject(path);
		}
		if (gameObject == null)
		{
			return string.Empty;
		}

		// The result is the start path plus ".name" for each level descended, so a search from the
		// root gives a string that begins with a dot, such as ".A.B" for B under A.
		string foundPath = _findMapObject(gameObject, path, name);
		return foundPath;
	}

	// ///////////////////////////////////////
	// マップ中のオブジェクトの名前からパスを探す
	private string _findMapObject(GameObject obj, string path, string name)
	{
        // The search is depth-first: an object is tested before its children, and children in
        // index order, so the first match wins and later duplicates are never reached. A match on
        // the start object returns the start path unchanged.
        if (obj.name == name)
		{
			return path;
		}

        int childrenCount = obj.transform.childCount;

		if (childrenCount > 0)
		{
			// 子供を探す
			string foundPath = string.Empty;
			for (int i = 0; i < childrenCount; i++)
			{
				GameObject childObj = obj.transform.GetChild(i).gameObject;
				foundPath = _findMapObject(childObj, path + "." + childObj.name, name);
				// An empty string means the subtree had no match, so the loop moves on to the next
				// sibling.
				if (foundPath != string.Empty)
				{
					return foundPath;
				}
			}
		}

		// 見つからない
		return string.Empty;
	}

	// ///////////////////////////////////////
	// マップオブジェクトが存在するか判定
	public bool HasMapObject(string path)
	{
		// マップオブジェクトを取得
		GameObject gameObject = GetMapObject(path);
		if (gameObject == null)
		{
			return false;
		}
		return true;
	}

	// ///////////////////////////////////////
	// マップオブジェクトの表示状態を取得
	public bool GetMapObjectVisible(string path)
	{
		// マップオブジェクトを取得
		GameObject gameObject = GetMapObject(path);
		if (gameObject == null)
		{
			return false;
		}

		// Only a Renderer on the object itself counts; children are ignored, and an object with no
		// Renderer reads as hidden.
		if (gameObject.GetComponent<Renderer>() == null)
		{
			return false;
		}
		bool bRes = gameObject.GetComponent<Renderer>().enabled;

		return bRes;
	}

	// ///////////////////////////////////////
	// マップオブジェクトの表示状態を設定
	public bool SetMapObjectVisible(string path, bool bVisible)
	{
		// By default the change also covers every active Renderer below the object.
		return SetMapObjectVisibleEx(path, bVisible, true);
	}

	// ///////////////////////////////////////
	// マップオブジェクトの表示状態を設定
	public bool SetMapObjectVisibleEx(string path, bool bVisible, bool bWithChildren)
	{
		// マップオブジェクトを取得
		GameObject gameObject = GetMapObject(path);
		if (gameObject == null)
		{
			return false;
		}

		// If the direct parent has a disabled Renderer, the call returns true and changes nothing,
		// so a hidden parent blocks showing its child here. Only the immediate parent is checked.
		if (gameObject.transform.parent != null)
		{
			Renderer rendererParent = gameObject.transform.parent.gameObject.GetComponent<Renderer>();
			if (rendererParent != null && rendererParent.enabled == false)
			{
				return true;
			}
		}

		if (bWithChildren == false)
		{
			// When children are excluded, the object must have its own Renderer; otherwise the
			// call returns false and nothing changes.
			if (gameObject.GetComponent<Renderer>() == null)
			{
				return false;
			}
			gameObject.GetComponent<Renderer>().enabled = bVisible;
		}
		else
		{
			// GetComponentsInChildren includes the object's own Renderer and, without the
			// includeInactive argument, skips Renderers on inactive objects.
			Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
			for (int i = 0; i < renderers.Length; i++)
			{
				renderers[i].enabled = bVisible;
			}
		}
		return true;
	}

	// ///////////////////////////////////////
	// マップオブジェクトのα値を設定
	public bool SetMapObjectAlpha(string path, float alpha)
	{
		// マップオブジェクトを取得
		GameObject gameObject = GetMapObject(path);
		if (gameObject == null)
		{
			return false;
		}

        // Passing true includes meshes on inactive children. Every material slot gets the same
        // alpha and keeps its RGB. The result is true whenever the path resolves, even if no
        // MeshRenderer lies below it.
        MeshRenderer[] childMeshRenderers = gameObject.GetComponentsInChildren<MeshRenderer>(true);
        foreach (MeshRenderer childMeshRenderer in childMeshRenderers)
        {
            Material[] materials = childMeshRenderer.materials;
            foreach (Material material in materials)
            {
                Color color = material.color;
                color.a = alpha;
                material.color = color;
            }
        }
		return true;
	}
	
	// ///////////////////////////////////////
	// マップオブジェクトのワールド座標を取得
	public Vector3 GetMapObjectPosition(string path)
	{
		// マップオブジェクトを取得
		GameObject gameObject = GetMapObject(path);
		if (gameObject == null)
		{
			// Vector3.zero is also the not-found result, so a missing object looks the same as one
			// at the origin.
			return Vector3.zero;
		}

        Vector3 vPosition = gameObject.transform.position;
		return vPosition;
	}
	
	// ///////////////////////////////////////
	// マップオブジェクトのスクリーン座標を取得
	public Vector3 GetMapObjectScreenPoint(string path)
	{
		// マップオブジェクトを取得
		GameObject gameObject = GetMapObject(path);
		if (gameObject == null)
		{
			return Vector3.zero;
		}
		
        Vector3 vPosition = gameObject.transform.position;
		// WorldToScreenPoint gives x and y in pixels and z as the distance in world units from the
		// map camera.
		Vector3 vScreenPoint = m_MapCamera.WorldToScreenPoint(vPosition);
		return vScreenPoint;
	}
	
	// ///////////////////////////////////////
	// ワールド座標をスクリーン座標に変換
	public Vector3 MapWorldToScreenPoint(Vector3 vPosition)
	{
		return m_MapCamera.WorldToScreenPoint(vPosition);
	}
	
	// ///////////////////////////////////////
	// スクリーン座標をワールド座標に変換
	public Vector3 ScreenToMapWorldPoint(Vector3 vPosition)
	{
		// The z of the input sets how far in front of the map camera the world point lies; a z of
		// 0 gives the camera's own position.
		return m_MapCamera.ScreenToWorldPoint(vPosition);
	}
	
    // ///////////////////////////////////////
    // 境界ボックスの算出
    static Bounds ComputeBoundingBox(GameObject gameObject)
	{
        // The box starts at zero size at the origin, and that is what is returned when no active
        // MeshFilter lies below the object.
        Bounds bounds = new Bounds();

        MeshFilter[] meshFilters = gameObject.GetComponentsInChildren<MeshFilter>();
        for (int i=0; i<meshFilters.Length; ++i)
        {
            MeshFilter meshFilter = meshFilters[i];
            Mesh mesh = meshFilter.mesh;
            Bounds childBounds = mesh.bounds;
            GameObject gameObj = meshFilter.gameObject;

            // citymark、ememyは除外
            if (gameObj.name.IndexOf("citymark") != -1 || gameObj.name.IndexOf("ememy") != -1)
            {
                continue;
            }

			// ローカルの座標をワールドの座標に変換
			// BoundingBoxを8つのポイントに変換して最小と最大のポイントを探す
			Vector3 minPoint = childBounds.min;
			// Each mesh box is in local space. Its eight corners are moved to world space and a
			// new axis-aligned box is fitted around them, because moving only min and max would
			// not enclose a rotated box.
			Vector3 maxPoint = childBounds.max;
			List<Vector3> worldPoints = new List<Vector3>();
			worldPoints.Add(gameObj.transform.TransformPoint(new Vector3(minPoint.x, minPoint.y, minPoint.z)));
			worldPoints.Add(gameObj.transform.TransformPoint(new Vector3(minPoint.x, minPoint.y, maxPoint.z)));
			worldPoints.Add(gameObj.transform.TransformPoint(new Vector3(minPoint.x, maxPoint.y, minPoint.z)));
			worldPoints.Add(gameObj.transform.TransformPoint(new Vector3(minPoint.x, maxPoint.y, maxPoint.z)));
			worldPoints.Add(gameObj.transform.TransformPoint(new Vector3(maxPoint.x, minPoint.y, minPoint.z)));
			worldPoints.Add(gameObj.transform.TransformPoint(new Vector3(maxPoint.x, minPoint.y, maxPoint.z)));
			worldPoints.Add(gameObj.transform.TransformPoint(new Vector3(maxPoint.x, maxPoint.y, minPoint.z)));
			worldPoints.Add(gameObj.transform.TransformPoint(new Vector3(maxPoint.x, maxPoint.y, maxPoint.z)));
			minPoint = worldPoints[0];
			maxPoint = worldPoints[0];
			for (int j = 1; j < worldPoints.Count; ++j)
			{
				if (minPoint.x > worldPoints[j].x)
				{
					minPoint.x = worldPoints[j].x;
				}
				if (minPoint.y > worldPoints[j].y)
				{
					minPoint.y = worldPoints[j].y;
				}
				if (minPoint.z > worldPoints[j].z)
				{
					minPoint.z = worldPoints[j].z;
				}
				if (maxPoint.x < worldPoints[j].x)
				{
					maxPoint.x = worldPoints[j].x;
				}
				if (maxPoint.y < worldPoints[j].y)
				{
					maxPoint.y = worldPoints[j].y;
				}
				if (maxPoint.z < worldPoints[j].z)
				{
					maxPoint.z = worldPoints[j].z;
				}
			}
			// For example, corners spanning x from -2 to 4 give center x 1 and size x 6.
			Vector3 newCenter = new Vector3((minPoint.x + maxPoint.x) / 2, (minPoint.y + maxPoint.y) / 2, (minPoint.z + maxPoint.z) / 2);
			Vector3 newSize = new Vector3(maxPoint.x - minPoint.x, maxPoint.y - minPoint.y, maxPoint.z - minPoint.z);
			childBounds = new Bounds(newCenter, newSize);

			// 全体の境界ボックスに統合
			if (i == 0)
            {
				// The box from the first filter replaces the default; later boxes are merged with
				// Encapsulate, which only grows the box.
				bounds = childBounds;
            }
            else
            {
				bounds.Encapsulate(childBounds);
			}
        }
		return bounds;
	}

	// ///////////////////////////////////////
	// 境界ボックスの取得
	public Bounds GetMapBoundingBox()
	{
		return m_Bounds;
	}
	
	// ///////////////////////////////////////
	// マップオブジェクトの境界ボックスの取得
	public Bounds GetMapObjectBoundingBox(string path)
	{
		GameObject gameObject = GetMapObject(path);
        if (gameObject == null)
        {
            return new Bounds();
        }

        // The box is recomputed from the object's current transforms, unlike GetMapBoundingBox,
        // which returns the box stored at load.
        Bounds bounds = ComputeBoundingBox(gameObject);

        // Querying one object also moves and scales the shared MapBoundingBox object to that
        // object's box, replacing the whole-map fit made at load.
        GameObject boundingBox = GameObject.Find("MapBoundingBox");
        // 境界ボックスのサイズ設定
        if (boundingBox != null)
        {
            boundingBox.transform.localPosition = bounds.center;
            boundingBox.transform.localScale = new Vector3(bounds.extents.x * 2.0f, bounds.extents.y * 2.0f, bounds.extents.z * 2.0f);
        }
        return bounds;
    }

	// ///////////////////////////////////////
	// アニメーション再生
	public bool PlayAnimation(string path, string name)
	{
		// マップオブジェクトを取得
		GameObject gameObject = GetMapObject(path);
		if(gameObject == null)
		{
			return false;
		}

		// アニメーションの再生
		Animation animation = gameObject.GetComponent<Animation>();

		// Only the legacy Animation component is checked. A clip whose name matches stops all
		// clips and then plays from the start.
		if (animation != null)
		foreach (AnimationState state in animation)
		{
			if (state.name == name)
			{
				// アニメーションされているなら停止して開始
				animation.Stop();
				animation.Play(name);

				return true;
			}
		}
		

		// Fade-in markers are checked before fade-out markers. Any name other than "stop", "end"
		// or "start" falls through the fade-in branch to the fade-out check.
		int fadeValueIn = GetFadeInObjectValue(path);
		// A marker FadeIn<n> sets n seconds. "stop" sets alpha to 0 at once, "end" sets it to 1,
		// and "start" fades it from 0 to 1, so FadeIn3 takes 3 seconds.
		if (fadeValueIn > 0)
		{
			// フェードイン
			if (name == "stop")
			{
				// 停止はフェードを消して、即セット
				SetMapObjectAlpha(path, 0.0f);
				return true;
			}
			if (name == "end")
			{
				// 終了時はフェードを消して、即セット
				SetMapObjectAlpha(path, 1.0f);
				return true;
			}
			if (name == "start")
			{
				// フェード設定
				PlayFade(path, (float)fadeValueIn, 0.0f, 1.0f);

				return true;
			}
		}
		
		int fadeValueOut = GetFadeOutObjectValue(path);
		// Fade-out mirrors fade-in: "stop" sets alpha to 1, "end" sets it to 0, and "start" fades
		// it from 1 to 0 over n seconds; any other name returns false.
		if (fadeValueOut > 0)
		{
			// フェードアウト
			if (name == "stop")
			{
				// 停止はフェードを消して、即セット
				SetMapObjectAlpha(path, 1.0f);
				return true;
			}
			if (name == "end")
			{
				// 終了時はフェードを消して、即セット
				SetMapObjectAlpha(path, 0.0f);
				return true;
			}
			if (name == "start")
			{
				// フェード設定
				PlayFade(path, (float)fadeValueOut, 1.0f, 0.0f);

				return true;
			}
			return false;
		}
		return false;
	}

	// ///////////////////////////////////////
	// アニメーション停止
	public bool StopAnimation(string path, string name = null)
	{
		// マップオブジェクトを取得
		GameObject gameObject = GetMapObject(path);
		if (gameObject == null)
		{
			return false;
		}

		// フェードコンポーネントの取得
		MapFadeController fadeController = gameObject.GetComponent<MapFadeController>();
		// A fade controller takes priority over any Animation, and the name is ignored. The alpha
		// stays at its last value, and Destroy removes the component at the end of the frame, so a
		// later start adds a fresh one.
		if (fadeController != null)
		{
			fadeController.Stop();
			Object.Destroy(fadeController);
			fadeController = null;
			return true;
		}
		
		// アニメーションの停止
		Animation animation = gameObject.GetComponent<Animation>();
		if (animation == null)
		{
			return false;
		}
		// A null name stops every clip on the object; a given name stops only that clip.
		if (name == null)
		{
			animation.Stop();
		}
		else
		{
			animation.Stop(name);
		}

		return true;
	}

	// ///////////////////////////////////////
	// アニメーション再生中チェック
	public bool IsPlayingAnimation(string path, string name = null)
	{
		// マップオブジェクトを取得
		GameObject gameObject = GetMapObject(path);
		if (gameObject == null)
		{
			return false;
		}

		// フェードコンポーネントの取得
		MapFadeController fadeController = gameObject.GetComponent<MapFadeController>();
		// Once a controller is attached, it alone decides. A finished fade leaves its controller
		// in the done state, so the result is false without consulting the Animation.
		if (fadeController != null)
		{
			bool bFade = fadeController.IsFade();
			if (bFade)
			{
				return true;
			}
			return false;
		}
		
		// アニメーションの再生
		Animation animation = gameObject.GetComponent<Animation>();
		if (name == null)
		{
			return animation.isPlaying;
		}
		return animation.IsPlaying(name);
	}

	// ///////////////////////////////////////
	// アニメーションの巻き戻し
	public bool RewindAnimation(string path, string name = null)
	{
		// マップオブジェクトを取得
		GameObject gameObject = GetMapObject(path);
		if (gameObject == null)
		{
			return false;
		}

		// アニメーションの巻き戻し
		Animation animation = gameObject.GetComponent<Animation>();
		// Only the legacy Animation is reset to time zero, for all clips or for the named one;
		// fade controllers and alpha are not touched.
		if (name == null)
		{
			animation.Rewind();
		}
		else
		{
			animation.Rewind(name);
		}

		return true;
	}

	// ///////////////////////////////////////
	// デバッグログの出力
	void outDebugLog(string str)
	{
	}

	// ///////////////////////////////////////
	// シェーダーの再割当
	void ReassignShader(GameObject rootGameObject)
	{
		outDebugLog("[MAP]MapDriver.ReassignShader");

		// 子供オブジェクトのMeshRendererを取得
		MeshRenderer[] meshRenderers = rootGameObject.GetComponentsInChildren<MeshRenderer>(true);
		foreach (MeshRenderer meshRedererObject in meshRenderers)
		{
			// sharedMaterials are the materials the renderers reference directly, so a shader set
			// here reaches every user of the same material.
			foreach (Material material in meshRedererObject.sharedMaterials)
			{
				if (material == null)
				{
					outDebugLog("material = null.");
					continue;
				}
				if (material.shader == null)
				{
					outDebugLog("shader = null.");
					continue;
				}
				
				// ゲームオブジェクトにアタッチされているシェーダを取得
				Shader shader = material.shader;
				if (material.mainTexture != null)
				{
					outDebugLog("MaterialName='" + material.name + "', ShaderName='" + shader.name + "', TextureName='" + material.mainTexture.name + "'.");
				}
				else
				{
					outDebugLog("MaterialName='" + material.name + "', ShaderName='" + shader.name + "', TextureName=null.");
				}

				// シェーダの再割り当て
				Shader newShader = Shader.Find(shader.name);
				if (newShader == null)
				{
					// プレハブキャッシュから参照
					newShader = MapManager.GetInstance().FindShader(shader.name);
				}
				if (newShader == null)
				{
					outDebugLog("Find...failed.");
				}
				else
				{
					outDebugLog("Find...succeed.");
				}
				// シェーダの再割り当て
				material.shader = newShader;
			}
		}
	}

	// ///////////////////////////////////////
	// フェードイン/フェードアウトするオブジェクトの値を取得
	int GetFadeInObjectValue(string path)
	{
		// Returns the smallest n from 1 to 10 for which a child FadeIn<n> exists under the path,
		// or 0. Each miss goes through GetMapObject and logs a warning, so a path with no markers
		// logs ten warnings here.
		for (int i = 1; i <= FADE_TIME_MAX; ++i)
		{
			string searchPath = path + FADE_IN_OBJECT_NAME + i.ToString();
			// マップオブジェクトを取得
			GameObject gameObject = GetMapObject(searchPath);
			if (gameObject != null)
			{
				return i;
			}
		}
		return 0;
	}

	// ///////////////////////////////////////
	// フェードイン/フェードアウトするオブジェクトの値を取得
	int GetFadeOutObjectValue(string path)
	{
		// The same scan for FadeOut<n>. The two scans are independent, so an object with both
		// kinds of marker is handled by the fade-in branch for the three keywords.
		for (int i = 1; i <= FADE_TIME_MAX; ++i)
		{
			string searchPath = path + FADE_OUT_OBJECT_NAME + i.ToString();
			// マップオブジェクトを取得
			GameObject gameObject = GetMapObject(searchPath);
			if (gameObject != null)
			{
				return i;
			}
		}
		return 0;
	}

	// ///////////////////////////////////////
	// フェードコントローラの取得
	 MapFadeController GetFadeController(string path)
	 {
		// オブジェクトを取得
		GameObject gameObject = GetMapObject(path);
		// Returns null when either the object or its MapFadeController is missing.
		if (gameObject != null)
		{
			// フェードコンポーネントの取得
			MapFadeController mapFadeController = gameObject.GetComponent<MapFadeController>();
			if (mapFadeController != null)
			{
				return mapFadeController;
			}
		}
		return null;
	 }

	// ///////////////////////////////////////
	// フェードの再生
	void PlayFade(string path, float fTime, float fBeginAlpha, float fEndAlpha)
	{
		// オブジェクトを取得
		GameObject gameObject = GetMapObject(path);
		if (gameObject != null)
		{
			// フェードコンポーネントの取得
			MapFadeController mapFadeController = gameObject.GetComponent<MapFadeController>();
			// An existing controller is reused, so a new start restarts the fade from its begin
			// alpha instead of adding a second controller.
			if (mapFadeController == null)
			{
				// フェードコンポーネントの追加
				mapFadeController = gameObject.AddComponent<MapFadeController>();
			}

			mapFadeController.Play(fTime, fBeginAlpha, fEndAlpha);
		}
	}

	// ///////////////////////////////////////
	// フェードチェック
	bool IsFade(string path)
	{
		// オブジェクトを取得
		GameObject gameObject = GetMapObject(path);
		// True only while a controller on the object is mid-fade; a missing object or controller
		// counts as not fading.
		if (gameObject != null)
		{
			// フェードコンポーネントの取得
			MapFadeController fadeController = gameObject.GetComponent<MapFadeController>();
			if (fadeController != null)
			{
				bool bFade = fadeController.IsFade();
				if (bFade)
				{
					return true;
				}
			}
		}
		return false;
	}

	// ///////////////////////////////////////
	// 変換しての境界ボックスの取得
	private Bounds TransformBounds(Bounds bounds, Matrix4x4 matrix)			// ワールド空間からスクリーン空間に変換してBoundingBoxの取得
	{
		// ワールド空間の境界ボックス
		Vector3 minPoint = bounds.min;
		Vector3 maxPoint = bounds.max;

		// 8つのポイントにして、byMatrix変換してminPoint/maxPointを取得
		List<Vector3> worldPoints = new List<Vector3>();
		worldPoints.Add(new Vector3(minPoint.x, minPoint.y, minPoint.z));
		worldPoints.Add(new Vector3(minPoint.x, minPoint.y, maxPoint.z));
		worldPoints.Add(new Vector3(minPoint.x, maxPoint.y, minPoint.z));
		worldPoints.Add(new Vector3(minPoint.x, maxPoint.y, maxPoint.z));
		worldPoints.Add(new Vector3(maxPoint.x, minPoint.y, minPoint.z));
		worldPoints.Add(new Vector3(maxPoint.x, minPoint.y, maxPoint.z));
		worldPoints.Add(new Vector3(maxPoint.x, maxPoint.y, minPoint.z));
		worldPoints.Add(new Vector3(maxPoint.x, maxPoint.y, maxPoint.z));
		for (int i = 0; i < worldPoints.Count; ++i)
		{
			// MultiplyPoint applies the full matrix, translation included, so each corner lands in
			// the target space before the box is refitted.
			worldPoints[i] = matrix.MultiplyPoint(worldPoints[i]);
		}
		minPoint = worldPoints[0];
		maxPoint = worldPoints[0];
		// Refitting gives a box aligned to the target axes: a cube of size 2 turned 45 degrees
		// about Y comes back about 2.83 wide in x and z.
		for (int i = 1; i < worldPoints.Count; ++i)
		{
			if (minPoint.x > worldPoints[i].x)
			{
				minPoint.x = worldPoints[i].x;
			}
			if (minPoint.y > worldPoints[i].y)
			{
				minPoint.y = worldPoints[i].y;
			}
			if (minPoint.z > worldPoints[i].z)
			{
				minPoint.z = worldPoints[i].z;
			}
			if (maxPoint.x < worldPoints[i].x)
			{
				maxPoint.x = worldPoints[i].x;
			}
			if (maxPoint.y < worldPoints[i].y)
			{
				maxPoint.y = worldPoints[i].y;
			}
			if (maxPoint.z < worldPoints[i].z)
			{
				maxPoint.z = worldPoints[i].z;
			}
		}

		// minPoint/maxPointからuniTy Boundsを算出
		Vector3 center = new Vector3((minPoint.x + maxPoint.x) / 2, (minPoint.y + maxPoint.y) / 2, (minPoint.z + maxPoint.z) / 2);
		Vector3 size = new Vector3(maxPoint.x - minPoint.x, maxPoint. y - minPoint.y, maxPoint.z - minPoint.z);
		Bounds ssBounds = new Bounds(center, size);
		return ssBounds;
	}
}

////////////////////////////////////////////////////////////////

// マップフェードコントローラ
public class MapFadeController : MonoBehaviour
{
	// 状態
	private const int STATUS_IDLE = 0;
	private const int STATUS_FADE = 1;
	private const int STATUS_DONE = 2;
	/// <summary>
	/// The status starts at 0, idle, until Play runs. Done differs from idle, so IsDone can tell a
	/// finished fade from a stopped or unstarted one.
	/// </summary>
	int m_Status;

	// フェード時間
	float m_fTime;
	// 経過時間
	float m_fElapsedTime;
	// アルファ値
	float m_fBeginAlpha = 1.0f;
	/// <summary>
	/// Begin defaults to 1 and end to 0, but Play sets both before any fade runs.
	/// </summary>
	float m_fEndAlpha;

	// ///////////////////////////////////////
	// インスタンス化された時に呼ばれる処理
	void Start()
	{
	}

	// ///////////////////////////////////////
	// 毎フレーム呼ばれる処理
	void Update()
	{
		// Only the fade state advances; idle and done leave alpha untouched.
		if (m_Status == STATUS_FADE)
		{
			// 経過時間の加算
			m_fElapsedTime += Time.deltaTime;
			
			// 経過時間からリング時間までの間は、処理時間/リング時間からアルファ値を求める
			if (m_fElapsedTime < m_fTime)
			{
				// The blend is linear. Fading from 0 to 1 over 3 seconds, after 1.5 seconds the
				// rate is 0.5 and alpha is 0.5. A duration of 0 or less skips this branch and ends
				// on the first frame.
				float fRate = m_fElapsedTime / m_fTime;
				float fAlpha = m_fBeginAlpha + (m_fEndAlpha -  m_fBeginAlpha) * fRate;

				UpdateAlpha(fAlpha);
			}
			else
			{
				// 終わる
				m_Status = STATUS_DONE;

				// The final step writes the exact end alpha, because elapsed time usually
				// overshoots the duration between frames.
				UpdateAlpha(m_fEndAlpha);
			}
		}
	}

	// ///////////////////////////////////////
	// アルファ値の更新
	void UpdateAlpha(float fAlpha)
	{
		// 所属するオブジェクトを取得
		GameObject gameObject = this.gameObject;
		// Covers the controller's object and all its children, inactive ones too, in every
		// material slot; only the alpha channel changes.
		if (gameObject != null)
		{
			// 子供オブジェクトのMeshRendererを取得
			MeshRenderer[] meshRenderers = gameObject.GetComponentsInChildren<MeshRenderer>(true);
			foreach (MeshRenderer meshRedererObject in meshRenderers)
			{
				foreach (Material material in meshRedererObject.materials)
				{
					Color color = material.color;
					color.a = fAlpha;
					material.color = color;
				}
			}
		}
	}

	// ///////////////////////////////////////
	// プレイ
	public void Play(float fTime, float fBeginAlpha, float fEndAlpha)
	{
		m_Status = STATUS_FADE;

		m_fTime = fTime;
		m_fElapsedTime = 0.0f;

		m_fBeginAlpha = fBeginAlpha;
		m_fEndAlpha = fEndAlpha;

		// The begin alpha is applied at once, so the object does not show its old alpha for a
		// frame before Update runs.
		UpdateAlpha(m_fBeginAlpha);
	}

	// ///////////////////////////////////////
	// 停止
	public void Stop()
	{
		// Stopping leaves the alpha where the fade last set it.
		m_Status = STATUS_IDLE;
	}

	// ///////////////////////////////////////
	// フェード中チェック
	public bool IsFade()
	{
		if (m_Status == STATUS_FADE)
		{
			return true;
		}
		return false;
	}

	// ///////////////////////////////////////
	// 終了チェック
	public bool IsDone()
	{
		if (m_Status == STATUS_DONE)
		{
			return true;
		}
		return false;
	}
}
