/*
 * Plays the level-up banner. OpenGui pauses room event checks, plays a sound and waits for the
 * text's scale tween. When the tween finishes, shines start spawning and a background click
 * continues to the mission reward view.
 */
using System;

using UnityEngine;

[AddComponentMenu("MelneVel/ui/mission/Level Up")]
public class LevelUp : MonoBehaviour
{
	public GameObject prefebLevelUpBack;
	public GameObject[] arryShines;
	
	GameObject objBack;
	UITexture LevelUpText;
	bool isShining;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void OpenGui() {
		UiRoom.isPauseEventCheck = true;
		isShining = false;
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Level_Up", 1, null, true);
		
        LevelUpText = EnjoyGameObject.GetComponent<UITexture>(gameObject, "LevelUpText");
		TweenScale ts = LevelUpText.GetComponent<TweenScale>();
		// Handlers are added as one-shot, so each fires only once.
		EventDelegate.Add(ts.onFinished, CompletedLevelUp, true);
	}
	
	void CompletedLevelUp() {
		if(objBack != null) Destroy(objBack);
		objBack = null;
		isShining = true;
        UIButton buttonBack = EnjoyGameObject.GetComponent<UIButton>(gameObject, "Background");
		EventDelegate.Add(buttonBack.onClick, ClickContinue, true);	
	}
	
	void ClickContinue() {
		if(objBack != null) Destroy(objBack);
		objBack = null;
		NGUITools.Destroy(gameObject);
		UiMission.uiMission.UpdateShowReward(0);
	}
	
	void FixedUpdate()
	{
		// Each fixed step draws 0..99. A draw of 0–8 adds a shine on the left area, 9–15 adds one
		// on the right, and above 15 adds nothing. rnd%3 picks the prefab, so arryShines needs at
		// least three entries; rnd 14, for example, gives a right-side shine of index 2.
		if(isShining) {
			int rnd = UnityEngine.Random.Range(0, 100);
			if(rnd <= 8) {
				int x = UnityEngine.Random.Range(-250, 25);
				int y = UnityEngine.Random.Range(-40, 60);
				GameObject item = NGUITools.AddChild(LevelUpText.gameObject, arryShines[rnd%3]);
				item.transform.localPosition = new Vector3(x, y, 0);
			}
			else if(rnd <= 15) {
				int x = UnityEngine.Random.Range(80, 250);
				int y = UnityEngine.Random.Range(-60, 50);
				GameObject item = NGUITools.AddChild(LevelUpText.gameObject, arryShines[rnd%3]);
				item.transform.localPosition = new Vector3(x, y, 0);
			}
		}
	}
}
