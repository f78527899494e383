/*
 * Draws black (or m_Color) bars that letterbox or pillarbox a fixed 1024x576 game area inside the
 * view of the object named "Main Camera". Start looks up that camera and this object's MeshFilter
 * and MeshRenderer, builds a material from the "telrilix/LetterBox" shader and attaches an empty
 * mesh. Each Update pushes m_Color into the material and, whenever the screen size differs from
 * the last one seen, calls CreateMesh. CreateMesh fits the game area to the camera's orthographic
 * view and fills the mesh with two quads covering the leftover margins.
 */
using UnityEngine;

public class LetterBoxDriver : MonoBehaviour {
	private const int MODE_INVALID = 0;	// Invalid
	private const int MODE_TOP_BOTTOM = 1;	// Top / Bottom
	private const int MODE_LEFT_RIGHT = 2;	// Left / Right
	/// <summary>
	/// Only the ratio of this size (576/1024 = 0.5625) decides which side gets bars; the absolute
	/// size sets the scale used to size the margins.
	/// </summary>
	public readonly static Vector2 GameResolution = new Vector2( 1024.0f, 576.0f );	// Game resolution
	private int m_Mode = 0;	// Mode
	private Camera m_Camera = null;	// Target camera
	private MeshFilter m_MeshFilter = null;	// Target MeshFilter
	private MeshRenderer m_MeshRenderer = null;	// Target MeshRenderer
	private Mesh m_Mesh = null;	// Mesh
	private Material m_Material = null; // Material
	private Shader m_Shader = null;	// Shader
	/// <summary>
	/// These start at zero, so the first Update with a non-zero screen size always builds the mesh.
	/// </summary>
	private int m_ScreenWidth = 0;	// screen width
	private int m_ScreenHeight = 0;	// screen height
	public Color m_Color = Color.black;	// Color
	
	// Use this for initialization
	private void Start () {
		// Load "Main Camera".
		GameObject Go = GameObject.Find( "Main Camera" );
		m_Camera = Go.GetComponent<Camera>();
		// The mesh components are read from this object, not from the camera, so both must be
		// attached here.
		Go = gameObject;

		// Get Components.
		MeshFilter mf = Go.GetComponent<MeshFilter>();
		MeshRenderer mr = Go.GetComponent<MeshRenderer>();

		// Create a new shader and material.
		m_Shader = Shader.Find( "telrilix/LetterBox" );
		m_Material = new Material( m_Shader );
		// Update copies m_Color into the material every frame, so changes to the public field show
		// up at runtime.
		m_Material.color = m_Color;
		
		// Create a mesh and apply shaders.
		m_Mesh = new Mesh();
		m_Mesh.name = "DQLetterBoxMesh";
		mf.mesh = m_Mesh;
		mr.materials = new Material[] { m_Material };

		m_MeshFilter = mf;
		m_MeshRenderer = mr;
	}

	// Update is called once per frame
	private void Update () {
		// Apply color.
		m_Material.color = m_Color;

		// Re-create a mesh when display size is changed.
		if ( m_ScreenWidth != Screen.width || m_ScreenHeight != Screen.height ) {
			m_ScreenWidth = Screen.width;
			m_ScreenHeight = Screen.height;

			CreateMesh();
		}
	}
	
	// Create a mesh.
	void CreateMesh() {
		float height = m_Camera.orthographicSize;
		// The view size comes from the orthographic half-height and the screen aspect; for
		// example, orthographicSize 5 on an 800x600 screen gives a 13.33 x 10 view.
		float width = height * 2.0f * ( (float)Screen.width / (float)Screen.height );
		Vector2 CameraSize = new Vector2( width, height * 2.0f );
		
		// Calculate the display size.
		float scale = 1.0f;
		float auto_height = CameraSize.x * ( GameResolution.y / GameResolution.x );
		Vector2 Margin = Vector2.zero;
		// For a 13.33 x 10 view, the game area's height at full width is 13.33 * 0.5625 = 7.5,
		// which fits in 10, so bars go top and bottom with Margin.y = (10 - 7.5) / 2 = 1.25.
		if ( auto_height <= CameraSize.y ) { // Only height is blank area.
			scale = CameraSize.x / GameResolution.x;
			Margin.x = CameraSize.x;
			Margin.y = ( CameraSize.y - GameResolution.y * scale ) / 2.0f;
			m_Mode = LetterBoxDriver.MODE_TOP_BOTTOM;
			
		} else { // Only width is blank area.
			// For a 33.33 x 10 view (a 2000x600 screen), the height does not fit, so scale = 10 /
			// 576 and Margin.x = (33.33 - 17.78) / 2 = 7.78 on each side.
			scale = CameraSize.y / GameResolution.y;
			Margin.x = ( CameraSize.x - GameResolution.x * scale ) / 2.0f;
			Margin.y = CameraSize.y;
			m_Mode = LetterBoxDriver.MODE_LEFT_RIGHT;
		}
		
		// Create vertices.
		if ( m_Mode == LetterBoxDriver.MODE_TOP_BOTTOM ) {
			Vector3[] vertices = new Vector3[8];
			// Vertices are in local space around the origin, and each quad runs top-left,
			// bottom-left, bottom-right, top-right, so one index pattern serves both modes.
			float px = 0.0f - ( CameraSize.x * 0.5f );
			float py = 0.0f + ( CameraSize.y * 0.5f );
			vertices[0] = new Vector3( px, py, 0.0f );
			vertices[1] = new Vector3( px, py - Margin.y, 0.0f );
			vertices[2] = new Vector3( px + Margin.x, py - Margin.y, 0.0f );
			vertices[3] = new Vector3( px + Margin.x, py, 0.0f );
			// The bottom bar's top edge sits Margin.y above the bottom of the view.
			py = 0.0f - ( CameraSize.y * 0.5f ) + Margin.y;
			vertices[4] = new Vector3( px, py, 0.0f );
			vertices[5] = new Vector3( px, py - Margin.y, 0.0f );
			vertices[6] = new Vector3( px + Margin.x, py - Margin.y, 0.0f );
			vertices[7] = new Vector3( px + Margin.x, py, 0.0f );
			m_Mesh.vertices = vertices;
			
		} else if ( m_Mode == LetterBoxDriver.MODE_LEFT_RIGHT ) {
			Vector3[] vertices = new Vector3[8];
			float px = 0.0f - ( CameraSize.x * 0.5f );
			float py = 0.0f + ( CameraSize.y * 0.5f );
			vertices[0] = new Vector3( px, py, 0.0f );
			vertices[1] = new Vector3( px, py - Margin.y, 0.0f );
			vertices[2] = new Vector3( px + Margin.x, py - Margin.y, 0.0f );
			vertices[3] = new Vector3( px + Margin.x, py, 0.0f );
			// The right bar starts Margin.x in from the right edge and spans the full height.
			px = 0.0f + ( CameraSize.x * 0.5f ) - Margin.x;
			vertices[4] = new Vector3( px, py, 0.0f );
			vertices[5] = new Vector3( px, py - Margin.y, 0.0f );
			vertices[6] = new Vector3( px + Margin.x, py - Margin.y, 0.0f );
			vertices[7] = new Vector3( px + Margin.x, py, 0.0f );
			m_Mesh.vertices = vertices;
			
		} else { // Default
			m_MeshRenderer.enabled = false;
		}
		
		// Create indices.
		if ( m_Mode == LetterBoxDriver.MODE_TOP_BOTTOM || m_Mode == LetterBoxDriver.MODE_LEFT_RIGHT ) {
			// Each quad is drawn as triangles (0,1,3) and (3,1,2); the second quad uses the same
			// pattern shifted by 4.
			int[] indices = new int[ 12 ];
			indices[0] = 0;
			indices[1] = 1;
			indices[2] = 3;
			indices[3] = 3;
			indices[4] = 1;
			indices[5] = 2;
			indices[6] = ( indices[0] + 4 );
			indices[7] = ( indices[1] + 4 );
			indices[8] = ( indices[2] + 4 );
			indices[9] = ( indices[3] + 4 );
			indices[10] = ( indices[4] + 4 );
			indices[11] = ( indices[5] + 4 );
			m_Mesh.SetIndices( indices, MeshTopology.Triangles, 0 );
			m_MeshFilter.mesh = m_Mesh;
			m_MeshRenderer.enabled = true;
		}
	}
}
