/*
 * After a delay, plays a star pop effect. The star bounces from 0.8 to full scale. A copy of
 * prefabBarStar is spawned as its child, grows to three times its size while fading out, and
 * removeTemp destroys it when its scale tween finishes.
 */
using UnityEngine;
using System.Collections;

public class SkillStarEffect : MonoBehaviour
{
		public GameObject prefabBarStar;
		private GameObject objTempSt;

		void Start ()
		{
		
		}

		public void openGui (float delay)
		{
				StartCoroutine (WaitAndShow (delay));
		}

		private IEnumerator WaitAndShow (float waitTime)
		{
				yield return new WaitForSeconds (waitTime);
				StopCoroutine ("WaitAndShow");
		
				TweenScale twScal = TweenScale.Begin (this.gameObject, 0.4f, new Vector2 (1.0f, 1.0f));
				twScal.from = new Vector2 (0.8f, 0.8f);
				twScal.method = UITweener.Method.BounceIn;
		
				objTempSt = NGUITools.AddChild (this.gameObject, prefabBarStar);
				// The spawned copy's own SkillStarEffect is removed, so only this instance runs
				// the effect.
				Destroy (objTempSt.GetComponent<SkillStarEffect> ());
		
				// Both tweens on the copy wait 0.1s and run for 0.4s, so the copy is fully faded
				// when removeTemp runs.
				TweenScale twTempScal = TweenScale.Begin (objTempSt, 0.4f, new Vector2 (3.0f, 3.0f));
				twTempScal.delay = 0.1f;
				EventDelegate.Add (twTempScal.onFinished, removeTemp);
		
				TweenAlpha twTempAlp = TweenAlpha.Begin (objTempSt, 0.4f, 0f);
				twTempAlp.delay = 0.1f;
		
		}

		private void removeTemp ()
		{
				if (objTempSt != null)
						Destroy (objTempSt);
		}
}
