/*
 * Drags the level-select strip with touch input and snaps it to the nearest child when the touch
 * ends. LateUpdate tracks where a touch began and where it is now. Once the horizontal distance
 * passes fThreshold, the strip follows the finger along direction, starting from the position it
 * had when scrolling began. SnapWindow then moves the strip so its closest child sits at the local
 * origin.
 */
using UnityEngine;

public class LevelSelectScrollbar : MonoBehaviour {

	
	Collider[] itemColliders;
	public float fThreshold = 50.0f;
	public Vector3 direction = new Vector3(1,0,0);
	
	Vector2 downLocation;
	bool bDown;
	Vector3 locationBeforeScroll;
	bool bScrollChildren;
	
	// Use this for initialization
	void Start () {
		itemColliders = new Collider[transform.childCount];
		for (int i = 0; i < transform.childCount; ++i)
		{
			itemColliders[i] = transform.GetChild(i).collider;
		}
	}
	
	Vector2 downPos;
	// Update is called once per frame
	void LateUpdate () {
		foreach (Touch touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Began)
			{
				bDown = true;
				downLocation = touch.position;
				downPos = touch.position;
			}
			else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
			{
				bDown = false;
				bScrollChildren = false;
				
				SnapWindow();
			}
			else if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
			{
				downPos = touch.position;
			}
		}
		
		if (bDown)
		{
			// Example: a touch that started at x 500 and is now at 420 gives 80, which is past the
			// default 50, so the strip shifts by -80 along direction.
			float fDist =downLocation.x - downPos.x;
			if (Mathf.Abs(fDist) > fThreshold) // Use threshold for scrolling check, based on dpi.
			{
				if (bScrollChildren == false)
				{
					bScrollChildren = true;
					locationBeforeScroll = transform.localPosition;
				}
			}
			
			if (bScrollChildren)
			{
				transform.localPosition = locationBeforeScroll - direction * fDist;
			}
		}
		

	}
	
	void SnapWindow()
	{
	   
		// Needs at least one child. Example: with the strip at x -330 and children at 0, 300 and
		// 600, the child at 300 is closest, and the strip moves to x -300.
		Transform closestObject = transform.GetChild(0).transform;
		float closestDist = 50000.0f;
		int index = 0;
		for (int i = 0; i < this.transform.childCount; ++i)
		{
			Transform t = this.transform.GetChild(i);
			
			float dist = Vector3.Distance(-this.transform.localPosition, t.localPosition);
			if (dist < closestDist)
			{
				closestDist = dist;
				closestObject = t;
				index = i;
			}
		}
		

		Vector3 finalPos = closestObject.localPosition;
		finalPos.x = -finalPos.x * direction.x;
		finalPos.y = this.transform.localPosition.y;
		finalPos.z = -finalPos.z * direction.z;
		transform.localPosition = finalPos;

		locationBeforeScroll = transform.localPosition;
	}
}
