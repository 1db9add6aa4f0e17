/*
 * Places a short-lived attack sprite near a given point and animates it away. opneGui offsets the
 * object randomly, starts a slow spin, grows it from a random smaller scale to a random larger
 * one, drifts it to a random spot and fades it out. When the one-second drift ends, removeObj
 * destroys the object.
 */
using UnityEngine;

public class BubbleStrg {
	public string matId;
	public int count;
	public int strgCnt;

};

public class BattleATK : MonoBehaviour {
	private GameObject atkObj;

	void Start () {
	
	}
	
	public void opneGui(Vector2 vector, float baseScalNum)
	{
		
		atkObj = this.gameObject;
		// The integer Random.Range excludes its upper bound, so each offset runs from -50 to 49.
		atkObj.transform.localPosition = new Vector2(vector.x + Random.Range(-50,50), vector.y+ Random.Range(-50, 50));
		atkObj.AddComponent<Spin>().rotationsPerSecond = new Vector3(0f,0f, Random.Range(1,3)/10.0f);
		
		// Random.Range(8,13) gives 8 to 12, so with baseScalNum 1 the target scale is 1.8 to 2.2.
		float scaleNum1 = baseScalNum + Random.Range(8,13)/10.0f;
		TweenScale twScal = TweenScale.Begin(atkObj, 0.9f, new Vector2(scaleNum1, scaleNum1));
		
		float scaleNum2 = baseScalNum + Random.Range(4,6)/10.0f;
		twScal.from = new Vector2(scaleNum2, scaleNum2);
		twScal.method = UITweener.Method.EaseIn;
		
		TweenPosition twPosi = TweenPosition.Begin(atkObj, 1, new Vector2(Random.Range(-200,100), Random.Range(-200, 200)));
		EventDelegate.Add(twPosi.onFinished, removeObj);
		// The fade waits 0.3s and then lasts 0.7s, so it ends at 1s, together with the drift.
		TweenAlpha twAlp = TweenAlpha.Begin(atkObj, 0.7f, 0f);
		twAlp.delay = 0.3f;
		
		
		
	}
	
	
	private void removeObj()
	{
		if (atkObj != null)
			Destroy (atkObj);
	}
}
