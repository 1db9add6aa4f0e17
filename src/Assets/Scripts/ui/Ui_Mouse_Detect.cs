/*
 * Detects swipe gestures from a mouse or a single touch and calls the callback registered for the
 * swipe direction. openGui stores up to four callbacks and turns detection on, after which Update
 * polls input every frame. The press position is saved on button-down or touch start. On release,
 * HandDirection classifies the movement and a switch on the direction name runs the matching
 * callback.
 */
using UnityEngine;

public class UiMouseDetect : MonoBehaviour
{
	public bool isDetect;
	EnjoyParameters.OnCompleted funLeft;
	EnjoyParameters.OnCompleted funRight;
	EnjoyParameters.OnCompleted funUp;
	EnjoyParameters.OnCompleted funDown;

	/// <summary>
	/// Start point of the current swipe, written on press and by setSkipDetectPos and read on
	/// release.
	/// </summary>
	private Vector2 m_screenPos = new Vector2();

	void Update()
	{
		if (isDetect)
		{	
			detectInput();
		}
	}

	/// <summary>
	/// Any callback left null makes that direction do nothing, and detection stays on after a
	/// callback runs.
	/// </summary>
	public void openGui(EnjoyParameters.OnCompleted funLeft=null, EnjoyParameters.OnCompleted funRight=null, EnjoyParameters.OnCompleted funUp=null, EnjoyParameters.OnCompleted funDown=null)
	{
		this.funLeft = funLeft;
		this.funRight = funRight;
		this.funUp = funUp;
		this.funDown = funDown;
		isDetect = true;
	}

	/// <summary>
	/// Moves the swipe start to the current mouse position so that the next mouse release is
	/// measured from here.
	/// </summary>
	public void setSkipDetectPos()
	{
		m_screenPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
	}

	private void detectInput()
	{
		// Exactly one touch uses touch input and no touches uses the mouse; two or more touches
		// are ignored for that frame.
		if (Input.touchCount == 1) 
		{
			MobileInput();
		} 
		else if (Input.touchCount <= 0) 
		{	
			MouseInput();
		}
	}
	void MouseInput()
	{
		if(Input.GetMouseButtonDown(0))
		{
			m_screenPos = new Vector2(Input.mousePosition.x,Input.mousePosition.y);
		}
		
		if(Input.GetMouseButtonUp(0))
		{
			Vector2 m_endpos = new Vector2(Input.mousePosition.x,Input.mousePosition.y);
			gDefine.Direction dir = HandDirection(m_screenPos,m_endpos);
			// Click matches no case, so a short tap runs no callback.
			switch(dir.ToString())
			{
			case "Left":
				if(funLeft!=null)
					funLeft();
				break;
			case "Right":
				if(funRight!=null)
					funRight();
				break;
			case "Up":
				if(funUp!=null)
					funUp();
				break;
			case "Down":
				if(funDown!=null)
					funDown();
				break;
			}
		}
	}
	
	void MobileInput()
	{	
		if(Input.touches[0].phase == TouchPhase.Began)
		{
			m_screenPos = Input.touches[0].position;
		}
		
		// Canceled touches count as releases. Only Left and Right are dispatched here, so vertical
		// swipes on touch do nothing.
		if(Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled)
		{
			Vector2 m_endpos = Input.touches[0].position;
			gDefine.Direction dir = HandDirection(m_screenPos, m_endpos);

			switch(dir.ToString())
			{
			case "Left":
				if(funLeft!=null)
					funLeft();
				break;
			case "Right":
				if(funRight!=null)
					funRight();
				break;
			}
		}
	}
	
	gDefine.Direction HandDirection(Vector2 StartPos, Vector2 EndPos)
	{
		gDefine.Direction dir;
		//	                A
		//	'				|
		//	'	第 ２＼　  ｜		／第一
		//	'		３  ＼ ｜  ／  １
		//	' <---------------------------
		//  '		３  ／ ｜ ＼  ２
		//	'	第　／　　 ｜　　＼第四
		//	'				｜
		//	'	            Ｖ
		if(Mathf.Abs(StartPos.x-EndPos.x)>Mathf.Abs(StartPos.y-EndPos.y))  // X軸差距超過Y軸差距則為往左或往右
		{	
			if(Mathf.Abs(StartPos.x-EndPos.x)>30) // 移動物件超過X做標超過30pixel才算左右滑動
			{				
				if(StartPos.x>EndPos.x)   //往左
				{
					dir = gDefine.Direction.Left;
				}
				else    //往右
				{
					dir = gDefine.Direction.Right;
				}
			}
			else
			{
				dir = gDefine.Direction.Click;
			}
			
		}
		else  // X軸差距小於Y軸差距則為往上或往下
		{
			if(Mathf.Abs(StartPos.y-EndPos.y)>30) // 移動物件超過Y做標超過30pixel才算上下滑動
			{
				// Screen y grows upward, so a press above the release point is Down.
				if(m_screenPos.y>EndPos.y)   //往下
				{
					dir = gDefine.Direction.Down;
				}
				else    //往上
				{
					dir = gDefine.Direction.Up;
				}
			}
			else
			{
				dir = gDefine.Direction.Click;
			}
		}	
		return dir;
	}
	
	/// <summary>
	/// Direction values used by HandDirection and the switch statements; the switches match on
	/// their names.
	/// </summary>
	public class gDefine
	{
		public enum Direction
		{
			Up,
			Down,
			Left,
			Right,
			Click
		}
	};	
}
