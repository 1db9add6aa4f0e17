// Stand-in for UnityEngine (Unity is not here): MonoBehaviour with its messages, Invoke and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, live, started;

		internal void Activate()
		{
			if (!awoken)
			{
				awoken = true;
				Host.Call(this, "Awake", null, false);
				if (destroyed || go == null || !go.activeInHierarchy) return;
			}
			if (enabledRaw && !live)
			{
				live = true;
				Host.Call(this, "OnEnable", null, false);
			}
		}
		internal void Deactivate()
		{
			if (go != null && !go.activeInHierarchy) Host.StopCoroutines(this);
			if (!live) return;
			live = false;
			Host.Call(this, "OnDisable", null, false);
		}
		internal void Teardown()
		{
			Deactivate();
			Host.StopCoroutines(this);
			Host.CancelInvokes(this, null);
			if (awoken) Host.Call(this, "OnDestroy", null, false);
		}

		public void Invoke(string methodName, float time) { Host.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Host.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Host.CancelInvokes(this, null); }
		public void CancelInvoke(string methodName) { Host.CancelInvokes(this, methodName); }
		public bool IsInvoking() { return Host.IsInvoking(this, null); }
		public bool IsInvoking(string methodName) { return Host.IsInvoking(this, methodName); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
		// Unity stops by name only the coroutines started by name, and the game starts none that way: nothing to stop
		public void StopCoroutine(string methodName) { }
		public void StopAllCoroutines() { Host.StopCoroutines(this); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal float resumeAt;
		internal int frame;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
