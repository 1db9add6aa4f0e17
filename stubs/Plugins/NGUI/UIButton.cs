// Stand-in for NGUI (not available here): UIButton, runs its onClick list when clicked (see UICamera.Click).
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	// the button whose onClick list is running
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();
	bool mEnabled = true;

	public bool isEnabled
	{
		get { return enabled && mEnabled; }
		set { mEnabled = value; }
	}

	void OnClick()
	{
		if (!isEnabled) return;
		UIButton before = current;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = before; }
	}
}
