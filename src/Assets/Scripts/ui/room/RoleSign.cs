/*
 * Shows one status icon and one heart-style effect above a room character, each kept in its own
 * slot. AddSign first removes the current icon, then makes either a new icon or a new effect from
 * the emotion string. The love, ap and idea effects share one prefab and differ only by the
 * texture loaded onto its five heart children. An effect removes itself when the alpha tween on
 * its fifth heart ends.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Enjoy Cookie/ui/room/Role Sign")]
public class RoleSign : MonoBehaviour {
	public GameObject prefebLovePlus;
	public GameObject prefebEat;
	public GameObject prefebDot;
	public GameObject prefebSleep;
	public GameObject prefebMission;
	public GameObject prefebMassage;
	public GameObject prefebBillboard;

	GameObject Emotion_LovePlus;
	GameObject EmotionSign;

	static Dictionary<string, int> qm;

	// Use this for initialization
	void Start () {
	
	}
	
	public void Inital()
	{
		// Only the icon slot is cleared here; a running effect keeps playing until its tween ends.
		if(EmotionSign != null) NGUITools.Destroy(EmotionSign);
	}

	public void AddSign(string emotion)
	{
		// Every call drops the old icon, including calls that only start an effect or pass an
		// unknown string.
		if(EmotionSign != null)
		{
			NGUITools.Destroy(EmotionSign);
		}

		string LovePlusName=null;

		switch(emotion){
		case "dot":
			EmotionSign = NGUITools.AddChild(gameObject, prefebDot );
			EmotionSign.transform.localPosition = new Vector3(-20,0,0);
			break;
		case "sleeping":
			EmotionSign = NGUITools.AddChild(gameObject, prefebSleep );
			EmotionSign.transform.localPosition = new Vector3(-20,0,0);
			break;	
		case "exclamation":
			// "exclamation" is shown with the eat prefab.
			EmotionSign = NGUITools.AddChild(gameObject, prefebEat);
			EmotionSign.transform.localPosition = new Vector3(-20,0,0);
			break;	
		case "mission":
			EmotionSign = NGUITools.AddChild(gameObject, prefebMission);
			EmotionSign.transform.localPosition = new Vector3(-20,0,0);
			break;	
		case "massage":
			EmotionSign = NGUITools.AddChild(gameObject, prefebMassage);
			EmotionSign.transform.localPosition = new Vector3(-20,0,0);
			break;	
		case "love":
			// Only one effect exists at a time; a new one replaces the old at once.
			if(Emotion_LovePlus != null)
			{
				NGUITools.Destroy( Emotion_LovePlus );
				Emotion_LovePlus = null;
			}
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Dating_Level_Meter", 1, null , true, 0f );

			Emotion_LovePlus = NGUITools.AddChild(gameObject, prefebLovePlus);
			
			LovePlusName="UI_Love_Effect";
			break;
		case "ap":
			if(Emotion_LovePlus != null)
			{
				NGUITools.Destroy( Emotion_LovePlus );
				Emotion_LovePlus = null;
			}
			Emotion_LovePlus = NGUITools.AddChild(gameObject, prefebLovePlus);
			LovePlusName = "UI_AP_Effect";
			break;
		case "idea":
			if(Emotion_LovePlus != null)
			{
				NGUITools.Destroy( Emotion_LovePlus );
				Emotion_LovePlus = null;
			}
			Emotion_LovePlus = NGUITools.AddChild(gameObject, prefebLovePlus);
			LovePlusName = "UI_Idea_Effect";
			break;
		}

		// Set only by the effect cases, so icon cases and unknown strings skip this.
		if( LovePlusName != null)
		{
			for (int i=1; i<=5; i++)
			{
				UITexture texture = EnjoyGameObject.GetComponent<UITexture>(Emotion_LovePlus, "LoveHeart" + i);
				// Loads "Room/UI_Love_Effect", for example, onto LoveHeart1 to LoveHeart5.
				texture.mainTexture = Resources.Load<Texture2D>("Room/"+LovePlusName);
			}
		
			TweenAlpha Alpha = EnjoyGameObject.GetComponent<TweenAlpha>( Emotion_LovePlus, "LoveHeart5");
			EventDelegate.Add( Alpha.onFinished , CompletedLovePlus);

		}
	}

	public void ClearSigns()
	{
		if(EmotionSign != null)
		{
			NGUITools.Destroy(EmotionSign);
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

	void CompletedLovePlus()
	{
		if(Emotion_LovePlus != null)
		{
			NGUITools.Destroy(Emotion_LovePlus);
			Emotion_LovePlus=null;
		}
	}
}
