/*
 * Two-stage floating effect. When the object's TweenPosition finishes its entry, CompletedAppear
 * optionally spawns an effect prefab at the same spot. It then starts a fade and an upward drift,
 * and the object destroys itself when the drift ends.
 */
using UnityEngine;

public class FloatingDisappear : MonoBehaviour
{

	// 特殊效果对象
	public GameObject prefabEffect;
	private TweenPosition tp;

	void Start ()
	{
		tp = GetComponent<TweenPosition> ();
		EventDelegate.Add (tp.onFinished, CompletedAppear);
	}
	
	void Update ()
	{
	}

	/**
	 * 出现完成
	 * */
	private void CompletedAppear ()
	{
		// The handler is unhooked before tp is replaced, so a later tween finishing on this object
		// does not run CompletedAppear again.
		EventDelegate.Remove (tp.onFinished, CompletedAppear);
		// 添加特殊效果
		if (prefabEffect != null) {
			// 特殊效果
			GameObject obj = NGUITools.AddChild (transform.parent.gameObject, prefabEffect);
			obj.transform.localPosition = transform.localPosition;
		}
		// 下面部分用于==》渐渐消失
		// 偏移X
		int offSetX = Random.Range (-20, 20);
		// 偏移Y
		int offSetY = Random.Range (160, 200);
		// 透明度渐变
		TweenAlpha ta = TweenAlpha.Begin (gameObject, 0.8f, 0.2f);
		ta.delay = 0.5f;
		// 下面部分用于==》渐渐移动出来的Key
		tp = TweenPosition.Begin (gameObject, 0.8f, transform.localPosition + new Vector3 (offSetX, offSetY, 0));
		tp.method = UITweener.Method.EaseInOut;
		// 半秒后开始
		tp.delay = 0.5f;
		// 消失之后从内存中移走
		EventDelegate.Add (tp.onFinished, CompletedDisappear);
	}

	/**
	 * 消失完成
	 * */
	private void CompletedDisappear ()
	{
		NGUITools.Destroy (gameObject);
	}
}
