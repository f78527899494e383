/*
 * Runs a map preview screen with an IMGUI menu that lists map prefabs and loads the chosen one.
 * Start adds a MapPreviewController to "MapObject" and collects prefab names from the
 * Resources/Map folder on disk. On the first Update, the MapManager and ScreenCaptureManager
 * singletons are created, and any map that is already loaded is shown and framed. The sequence
 * then switches to Main, and from then on OnGUI draws the menu. Opening the menu turns the
 * controller's input off. Picking a name unloads the current map, loads the chosen one from
 * Resources and reframes the camera. A test button requests a screen capture, and the next Update
 * fetches the resulting texture.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class MapPreviewMain : MonoBehaviour
{
	private enum Sequence
	{
		Invalid = 0,
		Startup,
		Idle,
		Main,
	};

	/// <summary>
	/// ASSET_PATH is scanned on disk while RESOURCE_PATH prefixes Resources loads; both must name
	/// the same folder so that listed names can be loaded.
	/// </summary>
	private const string ASSET_PATH		= "Resources/Map";
	private const string RESOURCE_PATH	= "Map/";

	private const float BoxMargin = (5.0f);
	private const float MenuBoxX = (5.0f);
	private const float MenuBoxY = (5.0f);
	private const float MenuBoxW = (130.0f);
	private const float MenuBoxH = (30.0f);
	private const float MenuButtonX = (10.0f);
	private const float MenuButtonY = (10.0f);
	private const float MenuButtonW = (120.0f);
	private const float MenuButtonH = (20.0f);
	private const float MenuListX = (10.0f);
	private const float MenuListY = (35.0f);
	private const float MenuListW = (240.0f);

	private MapPreviewController m_MapPreviewController;
	private Sequence m_Sequence	= Sequence.Startup;

	/// <summary>
	/// Names are stored without extension, in the same order as the buttons in the selection grid,
	/// so a grid index maps straight into this list.
	/// </summary>
	private List<string> m_FilenameList	= new List<string>();

	private float m_fScreenWidth		= 0.0f;
	private float m_fScreenHeight		= 0.0f;
	private bool m_bMenuOpen			= false;
	private float m_BoxWidth			= 0.0f;
	private float m_BoxHeight			= 0.0f;
	private float m_ListHeight			= 0.0f;
	private Vector2	m_ScrollPosition	= Vector3.zero;

	/// <summary>
	/// OnGUI sets this flag when the test button is pressed, and the next Update reads the texture
	/// and clears it.
	/// </summary>
	private bool m_bUpdateScreenTexture	= false;
	private Texture2D m_ScreenTexture	= null;

	/*
	 * Start
	 */
	void Start()
	{
		// Create MapPreviewController.
		GameObject mapGameObject = GameObject.Find("MapObject");
		if(mapGameObject == null) {
			Debug.Break();
		}

		// Input starts on and is switched off only while the menu is open.
		m_MapPreviewController = mapGameObject.AddComponent<MapPreviewController>();
		if(m_MapPreviewController == null) {
			Debug.Break();
		}
		m_MapPreviewController.SetInputEnable(true);

		// Store map filenames.
		string folderPath = Application.dataPath + "/" + ASSET_PATH;
		// GetFiles returns full paths; only the bare file names are kept.
		string[] files = System.IO.Directory.GetFiles(folderPath, "*.prefab");
		for(int i = 0; i < files.Length; ++i) {
			string filename = System.IO.Path.GetFileNameWithoutExtension(files[i]);
			m_FilenameList.Add(filename);
		}
	}

	/*
	 * Update
	 */
	void Update()
	{
		if(m_Sequence == Sequence.Startup) {

			// This branch runs once, since it moves the sequence to Main at the end.
			MapManager.CreateInstance();
			if(MapManager.GetInstance().IsLoadMapPrehab()) {
				MapManager.GetInstance().SetMapVisible(true);

				// Get map boundingbox.
				Bounds boundBox = MapManager.GetInstance().GetMapBoundingBox();
				// The camera distance uses the largest max coordinate of the bounds; for example,
				// max (10, 3, 20) gives range 20, so the camera goes to (0, 20, 40) and looks at
				// the origin.
				float range = boundBox.max.x;
				if(range < boundBox.max.y) {
					range = boundBox.max.y;
				}
				if(range < boundBox.max.z) {
					range = boundBox.max.z;
				}
				MapManager.GetInstance().SetMapCameraPosition(new Vector3(0.0f, range, range*2.0f));
				MapManager.GetInstance().SetMapCameraLookAt(new Vector3(0.0f, 0.0f, 0.0f));
			}

			ScreenCaptureManager.CreateInstance();

			// The switch to Main happens whether or not a map was loaded, and from then on OnGUI
			// draws the menu.
			m_Sequence = Sequence.Main;

		}else if(m_Sequence == Sequence.Main) {
			// nop	
		}

		if(m_bUpdateScreenTexture) {
			m_ScreenTexture = ScreenCaptureManager.GetInstance().GetTexture2D();
			m_bUpdateScreenTexture = false;
		}

	}

	/*
	  * OnGUI() [event]
	  */
	void OnGUI()
	{
		if(m_Sequence != Sequence.Main) {
			return;
		}

		// Compute box size.
		if(m_fScreenWidth != Screen.width || m_fScreenHeight != Screen.height) {
			m_fScreenWidth = Screen.width;
			m_fScreenHeight = Screen.height;
			ComputeGUISize();
		}

		// Display "Menu" button.
		if(m_bMenuOpen == false) {
			OnGUI_MenuClosed();
		}else {
			OnGUI_MenuOpened();
		}

		// A fixed-position test button; the capture is requested here and the texture is fetched
		// later, in Update.
		bool bScreenCap = GUI.Button(new Rect(100, 100, 100, 100), "Test");
		if(bScreenCap) {
			ScreenCaptureManager.GetInstance().Request();
			m_bUpdateScreenTexture = true;
		}
		if(m_ScreenTexture != null) {
			GUI.DrawTexture(new Rect(200, 200, 100, 100), m_ScreenTexture);
		}
	}

	/// メニューを閉じている時の描画.
	void OnGUI_MenuClosed()
	{
		// menu box
		GUI.Box(new Rect(MenuBoxX, MenuBoxY, MenuBoxW, MenuBoxH), string.Empty);

		// "Menu Open" button
		bool bOpen = GUI.Button(new Rect(MenuButtonX, MenuButtonY, MenuButtonW, MenuButtonH), "Menu Open");
		if(bOpen) {
			m_bMenuOpen = true;
			m_MapPreviewController.SetInputEnable(false);
		}
	}

	/// メニューを開いている時の描画.
	void OnGUI_MenuOpened()
	{
		// menu box
		GUI.Box(new Rect(MenuBoxX, MenuBoxY, m_BoxWidth, m_BoxHeight), string.Empty);

		// "Menu Close" button
		bool bClose = GUI.Button(new Rect(MenuButtonX, MenuButtonY, MenuButtonW, MenuButtonH), "Menu Close");
		if(bClose) {
			m_bMenuOpen = false;
			m_MapPreviewController.SetInputEnable(true);
			// Returning here skips drawing the list in the frame that closes the menu.
			return;
		}

		// list for map files
		ArrayList list = new ArrayList();
		for(int i = 0; i < m_FilenameList.Count; ++i) {
			list.Add(m_FilenameList[i]);
		}

		GUIStyle newStyle = new GUIStyle((GUIStyle)"button");
		newStyle.alignment = TextAnchor.MiddleLeft;
		newStyle.margin = new RectOffset(0, 0, 0, 0);
		newStyle.fontSize = 14;

		GUILayout.BeginArea(new Rect(MenuListX, MenuListY, MenuListW, m_ListHeight));
		m_ScrollPosition = GUILayout.BeginScrollView(m_ScrollPosition, GUILayout.Width(MenuListW), GUILayout.Height(m_ListHeight));
		// Passing -1 as the selected index means no button stays highlighted, so the call returns
		// the index of the button clicked this frame, or -1.
		int index = GUILayout.SelectionGrid(-1, (string[])list.ToArray(typeof(string)), 1, newStyle);
		if(index != -1) {
			// select stage path.
			string inputPath = RESOURCE_PATH + m_FilenameList[index];

			// Any current map is hidden and unloaded before the new one is loaded from Resources.
			if(MapManager.GetInstance().IsMapVisible()) {
				MapManager.GetInstance().SetMapVisible(false);
			}
			if(MapManager.GetInstance().IsLoadMapPrehab()) {
				MapManager.GetInstance().UnloadMap();
			}

			MapManager.GetInstance().LoadMapFromResources(inputPath);

			MapManager.GetInstance().SetMapVisible(true);

			// Get map boundingbox.
			Bounds boundBox = MapManager.GetInstance().GetMapBoundingBox();
			float range = boundBox.max.x;
			if(range < boundBox.max.y) {
				range = boundBox.max.y;
			}
			if(range < boundBox.max.z) {
				range = boundBox.max.z;
			}
			MapManager.GetInstance().SetMapCameraPosition(new Vector3(0.0f, range, range*2.0f));
			MapManager.GetInstance().SetMapCameraLookAt(new Vector3(0.0f, 0.0f, 0.0f));
		}
		GUILayout.EndScrollView();
		GUILayout.EndArea();
	}

	/// GUIサイズを算出.
	private void ComputeGUISize()
	{
		m_BoxWidth = 250.0f;
		// The box fills the screen height minus a 5-pixel margin above and below; at 600 pixels
		// high, the box is 590 and the list is 590 - 20 - 15 = 555.
		m_BoxHeight = m_fScreenHeight - 10.0f;
		m_ListHeight = m_BoxHeight - MenuButtonH - 15.0f;
		// Scrolling resets whenever the screen size changes.
		m_ScrollPosition = Vector3.zero;
	}
}
