// Stand-in for NGUI (not available here): EventDelegate, a callback kept in the lists of buttons, tweens and inputs.
using System.Collections.Generic;

/// <summary>
/// Only a Callback; unlike NGUI, there is no delegate by target and method name.
/// </summary>
public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;
	public bool oneShot;

	EventDelegate(Callback call, bool oneShot)
	{
		mCallback = call;
		this.oneShot = oneShot;
	}

	// a callback whose MonoBehaviour has been destroyed is not run
	bool isValid
	{
		get
		{
			if (mCallback == null) return false;
			UnityEngine.Object owner = mCallback.Target as UnityEngine.Object;
			return ReferenceEquals(owner, null) || owner != null;
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		return Add(list, callback, false);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null || callback == null) return null;
		foreach (EventDelegate del in list)
			if (del.mCallback == callback) return del;
		EventDelegate ed = new EventDelegate(callback, oneShot);
		list.Add(ed);
		return ed;
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].mCallback == callback)
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}

	// runs the list; a callback may add to or remove from it while it runs; one-shot delegates go after their run
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray())
		{
			if (!list.Contains(del)) continue;
			if (del.oneShot) list.Remove(del);
			if (del.isValid) del.mCallback();
		}
	}
}
