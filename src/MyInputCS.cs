using UnityEngine;

// The pointer, fed by MyInputBehavior: the engine's mouse messages come before the frame's
// Update, and Update (called from LateUpdate) clears what held for that frame only.
public static class MyInputCS
{
	public static bool[] g_KeyDown = new bool[1];	// pressed this frame; 0 is the mouse
	public static bool g_MouseHeld;
	public static Vector3 g_MouseWorld;	// the pointer in world coordinates
	static Camera cam;

	public static void Awake()
	{
		g_KeyDown[0] = g_MouseHeld = false;
	}

	public static void SetCamera(Camera camera) { cam = camera; }

	public static void Start() { }

	public static void Update()
	{
		g_KeyDown[0] = false;
	}

	public static void OnMouseDown()
	{
		Track();
		g_KeyDown[0] = g_MouseHeld = true;
	}

	public static void OnMouseDrag()
	{
		Track();
		g_MouseHeld = true;
	}

	public static void OnMouseUp()
	{
		Track();
		g_MouseHeld = false;
	}

	static void Track()
	{
		g_MouseWorld = cam != null ? cam.ScreenToWorldPoint(Input.mousePosition) : Input.mousePosition;
	}
}
