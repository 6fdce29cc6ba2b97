/*
 * Turns raw input into gesture flags and deltas each frame for other scripts to read, using
 * touches on Android and the left mouse button elsewhere. Update keeps the last seen finger
 * positions between frames, so every delta is the change since the previous frame. A press counts
 * as a tap only while it has not moved past a small threshold. Otherwise it becomes a drag, and
 * two fingers also give a change in finger spread.
 */
using UnityEngine;

public class GestureRecognition : MonoBehaviour
{		
	/// <summary>
	/// Offset since the previous frame. With two fingers, it follows only the first finger.
	/// </summary>
	public Vector2 deltaMove;
	/// <summary>
	/// Current finger spread minus last frame's spread, so it is positive when the fingers move
	/// apart.
	/// </summary>
	public float deltaDistance;

	public bool isHit;
	public bool isMove;
	public bool isScale;
	public bool isEnter;
	public bool isUp;
	public Vector2 beganPos;
	public Vector2 endPos;
	public Vector2 hitPos;
	
	
	private Vector2 deltaMove1;
	private Vector2 deltaMove2;
	private float distance;
	
	private bool isPossibleHit; // タップ判定
	
	Touch touch0;
	Vector2 touch0Pos;
	Touch touch1;
	Vector2 touch1Pos;
	
	void Update()
	{
		if (Application.platform == RuntimePlatform.Android) {
			if (Input.touchCount > 0) {
				touch0 = Input.GetTouch(0);
				if (Input.touchCount == 1) {
					if(touch0.phase == TouchPhase.Began)
					{
						touch0Pos = touch0.position;
						isPossibleHit = true;
						beganPos = touch0Pos;
						isMove = false;
						isEnter = true;
					}
					else if(touch0.phase == TouchPhase.Moved)
					{
						deltaMove = touch0.position - touch0Pos;
						touch0Pos = touch0.position;
						
						// Example: a move from (100,100) to (102,102) gives a squared length of 8,
						// which is over 5, so the tap is dropped and the press becomes a drag.
						if(isPossibleHit && deltaMove.sqrMagnitude > 5f)
						{
							isPossibleHit = false;
							isMove = true;
						}
					}
					else if(touch0.phase == TouchPhase.Ended)
					{
						if(isPossibleHit)
						{
							isPossibleHit = false;
							endPos = touch0.position;
							// On the touch path, isHit stays set until all fingers lift or a
							// second finger lands.
							if(Vector2.Distance(beganPos, endPos) <= 5f)
							{
								isHit = true;
								hitPos = beganPos;
								isEnter = false;
							}
						}
						isMove = false;
						deltaMove = Vector2.zero;
					}
				}
				else if (Input.touchCount > 1) {
					isHit = false;
					touch1 = Input.GetTouch(1);
				
					if(touch0.phase == TouchPhase.Began){
						touch0Pos = touch0.position;
						beganPos = touch0Pos;
						isEnter = true;
					}
					if(touch1.phase == TouchPhase.Began){
						touch1Pos = touch1.position;
						isEnter = true;
					}
				
					if(touch0.phase == TouchPhase.Moved || touch1.phase == TouchPhase.Moved){
						// Example: if the fingers were 100 apart and are now 120 apart,
						// deltaDistance is 20, and isScale is set below.
						distance = Vector2.Distance(touch0Pos, touch1Pos);
						deltaDistance = Vector2.Distance(touch0.position, touch1.position) - distance;
					
						deltaMove1 = touch0.position - touch0Pos;
						deltaMove2 = touch1.position - touch1Pos;
					
						touch0Pos = touch0.position;
						touch1Pos = touch1.position;

						if(deltaMove1.sqrMagnitude >= 0.01 || deltaMove2.sqrMagnitude >= 0.01){
							deltaMove = deltaMove1;
						}
						
						if(Mathf.Abs(deltaDistance) >= 0.1){
							isScale = true;
						}
					}			
					else {
						// Reached when neither finger moved this frame, so drag and pinch state
						// ends while the fingers rest.
						if (isMove || isScale|| isEnter) {
							isMove = false;
							isScale = false;
							isEnter = false;
							deltaMove = Vector2.zero;
						}
					}
				}
			} else {
				// With no fingers down, every gesture state, including a pending tap, is cleared.
				if (isHit || isPossibleHit || isMove || isScale || isEnter) {
					isHit = false;
					isPossibleHit = false;
					isMove = false;
					isScale = false;
					isEnter = false;
					deltaMove = Vector2.zero;
				}
			}
		} else {
			
			//簡便化の為の操作（クリックのみのチップ対策）
			if (isHit) {
				// On the mouse path, this makes a tap last exactly one frame.
				isHit = false;
			}

			if(Input.GetMouseButtonDown(0))
			{
				touch0Pos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
				isPossibleHit = true;
				beganPos = touch0Pos;
				isEnter = true;
				
			}
			else if(Input.GetMouseButton(0))
			{
				deltaMove = new Vector2(Input.mousePosition.x - touch0Pos.x, Input.mousePosition.y - touch0Pos.y);
				touch0Pos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
				if(isPossibleHit && deltaMove.sqrMagnitude >= 0.01f){
					isPossibleHit = false;
					isMove = true;
				}
			}
			else if(Input.GetMouseButtonUp(0))
			{
				if(isPossibleHit){
					isPossibleHit = false;
					// beganPos is widened to a Vector3 with z of 0, so the press and release must
					// be almost at the same spot.
					if(Vector3.Distance(Input.mousePosition, beganPos) <= 0.1f){
						isHit = true;
						hitPos = beganPos;
					}
				}
				isEnter = false;
				isMove = false;
				isScale = false;
				deltaMove = Vector2.zero;
			}
		}
	}
}
