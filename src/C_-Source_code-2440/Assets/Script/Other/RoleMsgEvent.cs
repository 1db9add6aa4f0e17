/*
 * Plays named Animation clips on sibling objects. setAnim maps a type string to one of the
 * parent's children (TextureMsg, TextureBg1, TextureBg2 or TextureBg3) and plays the clip with the
 * same name on that child. removeObj destroys the parent, which takes the whole group with it. An
 * unknown type string does nothing, and a missing child is skipped without error.
 */
using UnityEngine;

public class RoleMsgEvent : MonoBehaviour
{
	/// <summary>
	/// Overwritten by each successful lookup in setAnim, so it holds the last Animation found
	/// rather than a reference set in the inspector.
	/// </summary>
	public Animation Anim;		//动画体

	// Use this for initialization
	void Start ()
	{

	}

	/// <summary>
	/// 执行动画
	/// </summary>
	public void setAnim (string type)
	{
		// Every case searches through transform.parent, so this object needs a parent when setAnim
		// is called.
		Transform obj = null;
		// The child is chosen by the middle of the label: Msg goes to TextureMsg, and Bg1, Bg2 and
		// Bg3 go to TextureBg1, TextureBg2 and TextureBg3. The clip played carries the label's own
		// name, except in GreatBg2_R0003.
		switch (type) {
		case "GoodMsg_Role02":
			obj = transform.parent.Find ("TextureMsg");
			if (obj != null) {
				// The found child must carry an Animation component, since Play is called on the
				// result without a null check.
				Anim = obj.GetComponent<Animation> ();
				Anim.Play ("GoodMsg_Role02");
			}
			break;
		// This label has no digit after Bg but still targets TextureBg1.
		case "GoodBg_Role02":
			obj = transform.parent.Find ("TextureBg1");
			if (obj != null) {
				Anim = obj.GetComponent<Animation> ();
				Anim.Play ("GoodBg_Role02");
			}
			break;
		case "GoodMsg_Role01":
			obj = transform.parent.Find ("TextureMsg");
			if (obj != null) {
				Anim = obj.GetComponent<Animation> ();
				Anim.Play ("GoodMsg_Role01");
			}
			break;
		case "GoodMsg_Role03":
			obj = transform.parent.Find ("TextureMsg");
			if (obj != null) {
				Anim = obj.GetComponent<Animation> ();
				Anim.Play ("GoodMsg_Role03");
			}
			break;
		case "HappyMsg_R0001":
			obj = transform.parent.Find ("TextureMsg");
			if (obj != null) {
				Anim = obj.GetComponent<Animation> ();
				Anim.Play ("HappyMsg_R0001");
			}
			break;
		case "HappyMsg_R0002":
			obj = transform.parent.Find ("TextureMsg");
			if (obj != null) {
				Anim = obj.GetComponent<Animation> ();
				Anim.Play ("HappyMsg_R0002");
			}
			break;
		case "HappyBg1_R0002":
			obj = transform.parent.Find ("TextureBg1");
			if (obj != null) {
				Anim = obj.GetComponent<Animation> ();
				Anim.Play ("HappyBg1_R0002");
			}
			break;
		case "HappyMsg_R0003":
			obj = transform.parent.Find ("TextureMsg");
			if (obj != null) {
				Anim = obj.GetComponent<Animation> ();
				Anim.Play ("HappyMsg_R0003");
			}
			break;
		case "HappyMsg_R0004":
			obj = transform.parent.Find ("TextureMsg");
			if (obj != null) {
				Anim = obj.GetComponent<Animation> ();
				Anim.Play ("HappyMsg_R0004");
			}
			break;
		case "HappyBg1_R0003":
			obj = transform.parent.Find ("TextureBg1");
			if (obj != null) {
				Anim = obj.GetComponent<Animation> ();
				Anim.Play ("HappyBg1_R0003");
			}
			break;
		case "HappyBg2_R0003":
			obj = transform.parent.Find ("TextureBg2");
			if (obj != null) {
				Anim = obj.GetComponent<Animation> ();
				Anim.Play ("HappyBg2_R0003");
			}
			break;
		case "GreatMsg_R0002":
			obj = transform.parent.Find ("TextureMsg");
			if (obj != null) {
				Anim = obj.GetComponent<Animation> ();
				Anim.Play ("GreatMsg_R0002");
			}
			break;
		case "GreatBg1_R0002":
			obj = transform.parent.Find ("TextureBg1");
			if (obj != null) {
				Anim = obj.GetComponent<Animation> ();
				Anim.Play ("GreatBg1_R0002");
			}
			break;
		case "GreatBg2_R0002":
			obj = transform.parent.Find ("TextureBg2");
			if (obj != null) {
				Anim = obj.GetComponent<Animation> ();
				Anim.Play ("GreatBg2_R0002");
			}
			break;
		case "GreatBg3_R0002":
			obj = transform.parent.Find ("TextureBg3");
			if (obj != null) {
				Anim = obj.GetComponent<Animation> ();
				Anim.Play ("GreatBg3_R0002");
			}
			break;
		case "GreatMsg_R0004":
			obj = transform.parent.Find ("TextureMsg");
			if (obj != null) {
				Anim = obj.GetComponent<Animation> ();
				Anim.Play ("GreatMsg_R0004");
			}
			break;
		case "GreatBg1_R0004":
			obj = transform.parent.Find ("TextureBg1");
			if (obj != null) {
				Anim = obj.GetComponent<Animation> ();
				Anim.Play ("GreatBg1_R0004");
			}
			break;
		case "GreatBg2_R0004":
			obj = transform.parent.Find ("TextureBg2");
			if (obj != null) {
				Anim = obj.GetComponent<Animation> ();
				Anim.Play ("GreatBg2_R0004");
			}
			break;
		case "GreatBg3_R0004":
			obj = transform.parent.Find ("TextureBg3");
			if (obj != null) {
				Anim = obj.GetComponent<Animation> ();
				Anim.Play ("GreatBg3_R0004");
			}
			break;
		case "GreatBg1_R0001":
			obj = transform.parent.Find ("TextureBg1");
			if (obj != null) {
				Anim = obj.GetComponent<Animation> ();
				Anim.Play ("GreatBg1_R0001");
			}
			break;
		// This case drives two children. It plays GreatMsg_R0003 on TextureMsg, then
		// GreatBg2_R0003 on TextureBg2. Either half is skipped if its child is missing. When both
		// exist, Anim ends up holding the TextureBg2 Animation.
		case "GreatBg2_R0003":
			obj = transform.parent.Find ("TextureMsg");
			if (obj != null) {
				Anim = obj.GetComponent<Animation> ();
				Anim.Play ("GreatMsg_R0003");
			}
			obj = transform.parent.Find ("TextureBg2");
			if (obj != null) {
				Anim = obj.GetComponent<Animation> ();
				Anim.Play ("GreatBg2_R0003");
			}
			break;
		case "AngryMsg_R0001":
			obj = transform.parent.Find ("TextureMsg");
			if (obj != null) {
				Anim = obj.GetComponent<Animation> ();
				Anim.Play ("AngryMsg_R0001");
			}
			break;
		case "AngryBg1_R0001":
			obj = transform.parent.Find ("TextureBg1");
			if (obj != null) {
				Anim = obj.GetComponent<Animation> ();
				Anim.Play ("AngryBg1_R0001");
			}
			break;
		case "AngryBg2_R0001":
			// Destroy is deferred to the end of the frame, so the parent lookup and Play below
			// still run. After this frame the component is gone and can receive no further setAnim
			// calls.
			Destroy (gameObject);
			obj = transform.parent.Find ("TextureBg2");
			if (obj != null) {
				Anim = obj.GetComponent<Animation> ();
				Anim.Play ("AngryBg2_R0001");
			}
			break;
		case "AngryMsg_R0002":
			obj = transform.parent.Find ("TextureMsg");
			if (obj != null) {
				Anim = obj.GetComponent<Animation> ();
				Anim.Play ("AngryMsg_R0002");
			}
			break;
		case "AngryBg1_R0002":
			obj = transform.parent.Find ("TextureBg1");
			if (obj != null) {
				Anim = obj.GetComponent<Animation> ();
				Anim.Play ("AngryBg1_R0002");
			}
			break;
		case "AngryMsg_R0003":
			obj = transform.parent.Find ("TextureMsg");
			if (obj != null) {
				Anim = obj.GetComponent<Animation> ();
				Anim.Play ("AngryMsg_R0003");
			}
			break;
		case "AngryBg1_R0003":
			obj = transform.parent.Find ("TextureBg1");
			if (obj != null) {
				Anim = obj.GetComponent<Animation> ();
				Anim.Play ("AngryBg1_R0003");
			}
			break;
		case "AngryMsg_R0004":
			obj = transform.parent.Find ("TextureMsg");
			if (obj != null) {
				Anim = obj.GetComponent<Animation> ();
				Anim.Play ("AngryMsg_R0004");
			}
			break;
		case "AngryBg1_R0004":
			obj = transform.parent.Find ("TextureBg1");
			if (obj != null) {
				Anim = obj.GetComponent<Animation> ();
				Anim.Play ("AngryBg1_R0004");
			}
			break;
		case "AngryBg2_R0004":
			obj = transform.parent.Find ("TextureBg2");
			if (obj != null) {
				Anim = obj.GetComponent<Animation> ();
				Anim.Play ("AngryBg2_R0004");
			}
			break;
		// Helpless has only two entries: the message clip for R0004 and the first background clip
		// for R0002.
		case "HelplessMsg_R0004":
			obj = transform.parent.Find ("TextureMsg");
			if (obj != null) {
				Anim = obj.GetComponent<Animation> ();
				Anim.Play ("HelplessMsg_R0004");
			}
			break;
		case "HelplessBg1_R0002":
			obj = transform.parent.Find ("TextureBg1");
			if (obj != null) {
				Anim = obj.GetComponent<Animation> ();
				Anim.Play ("HelplessBg1_R0002");
			}
			break;
		}
	}

	/// <summary>
	/// 移除对象
	/// </summary>
	void removeObj ()
	{
		//把父物体删除
		Destroy (transform.parent.gameObject);
	}
}
