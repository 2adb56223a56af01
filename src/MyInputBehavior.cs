/*
 * Keeps one persistent input object across scene loads and forwards its Unity callbacks to
 * MyInputCS.
 */
using UnityEngine;

public class MyInputBehavior : MonoBehaviour
{
	public Camera cam;
	public Vector3 originalPos;
	public Quaternion originalRotation;
	public float originalFOV;
	
	public static System.Action doLateInput = null;
	
	static bool bCreated;
	void Awake()
	{
		// Because of the static flag, any later copy, such as one in a reloaded scene, destroys
		// itself before touching MyInputCS or the camera.
		if (bCreated)
		{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(this);
		MyInputCS.Awake();
		
		MyInputCS.SetCamera(cam);
		originalPos = cam.transform.position;
		originalRotation = cam.transform.rotation;
		originalFOV = cam.fieldOfView;
		bCreated = true;
	}
	// Use this for initialization
	void Start () {
		MyInputCS.Start();
	}
	
	// Update is called once per frame
	void LateUpdate () {
		// doLateInput, when set, runs each frame before MyInputCS.Update.
		if (doLateInput != null)
			doLateInput();
		MyInputCS.Update();
	}
	
	void OnMouseDown()
	{
		MyInputCS.OnMouseDown();
	}
	void OnMouseDrag()
	{
		MyInputCS.OnMouseDrag();
	}
	void OnMouseUp()
	{
		MyInputCS.OnMouseUp();
	}
}
