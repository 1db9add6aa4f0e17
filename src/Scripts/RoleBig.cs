/*
 * Shows one Live2D character at a time on a single canvas, driven by script command tables. The
 * first instance becomes the static roleBig and survives scene loads. CreateRole records
 * role-name-to-model-path pairs, and ShowRole later loads one of those paths into the canvas, then
 * applies size, position, expression and motion. The canvas name "LiveRole_" plus the role name
 * records which role is loaded, and IsOnStage and SetTalking check it. ReleaseRoles resets that
 * name and drops every registration, so roles must be created again before they can be shown.
 */
using UnityEngine;
using System.Collections;

public class RoleBig : MonoBehaviour {
	/// <summary>
	/// Assigned only by the first instance to run Awake; later instances leave it alone.
	/// </summary>
	public static RoleBig roleBig;
	private LAppModelProxy Live2D_Canvas;
	/// <summary>
	/// Created lazily by CreateRole and set back to null by ReleaseRoles.
	/// </summary>
	private ArrayList arryRolePath;

	void Awake () {
		if (roleBig == null) {
			roleBig = this;
			DontDestroyOnLoad(gameObject);
			if (Live2D_Canvas == null) {
				// The canvas is found by its child name and kept hidden until a role is shown.
				Live2D_Canvas = EnjoyGameObject.GetComponent<LAppModelProxy>(gameObject, "Live2D_Canvas");
				Live2D_Canvas.gameObject.SetActive(false);
			}
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Linear search that returns the first match, so a role registered twice keeps its earlier
	/// path; returns null when unregistered or after ReleaseRoles.
	/// </summary>
	private string GetRoleModelPath(string roleName) {
		if (arryRolePath != null) {
			for (int i = 0; i < arryRolePath.Count; i++) {
				RoleModelPath rolePath = arryRolePath[i] as RoleModelPath;
				if (rolePath.roleName == roleName) {
					return rolePath.modelPath;
				}
			}
		}
		return null;
	}

	public void CreateRole(Hashtable commandTable) {
		// Repeats the lookup because Awake skips it on any instance that did not become roleBig.
		if (Live2D_Canvas == null) {
			Live2D_Canvas = EnjoyGameObject.GetComponent<LAppModelProxy>(gameObject, "Live2D_Canvas");
			Live2D_Canvas.gameObject.SetActive(false);
		}
		RoleModelPath rolePath = new RoleModelPath();
		rolePath.roleName = (string)commandTable["role"];
		// A "model" value of "hero" is stored as "live2d/hero".
		rolePath.modelPath = "live2d/" + (string)commandTable["model"];
		if (arryRolePath == null) {
			arryRolePath = new ArrayList();
		}
		arryRolePath.Add(rolePath);
	}

	public bool IsOnStage(string roleName) {
		if (Live2D_Canvas != null && Live2D_Canvas.name == "LiveRole_" + roleName) {
			return Live2D_Canvas.gameObject.activeSelf;
		}
		return false;
	}

	public void HideRoles() {
		if (Live2D_Canvas != null) {
			LAppModel model = Live2D_Canvas.GetModel();
			if (model != null) {
				model.StopModel();
			}
			Live2D_Canvas.gameObject.SetActive(false);
		}
	}

	public void setIdleRoles() {
		if (Live2D_Canvas != null) {
			LAppModel model = Live2D_Canvas.GetModel();
			if (model != null) {
				model.SetIdleMotion(false);
			}
		}
	}

	public void ReleaseRoles() {
		if (Live2D_Canvas != null) {
			// Resetting the name makes the next ShowRole reload the model even for the same role.
			Live2D_Canvas.name = "Live2D_Canvas";
			Live2D_Canvas.gameObject.SetActive(false);
		}
		if (arryRolePath != null) {
			arryRolePath.Clear();
			arryRolePath = null;
		}
	}

	/// <summary>
	/// Returns true if the canvas was already visible, and also when no model could be loaded.
	/// </summary>
	public bool ShowRole(Hashtable commandTable, bool hasRole) {
		string roleName = (string)commandTable["role"];
		bool wasOnStage = true;
		// The model is reloaded only when the requested role differs from the loaded one.
		if (Live2D_Canvas.name != "LiveRole_" + roleName) {
			Live2D_Canvas.name = "LiveRole_" + roleName;
			Live2D_Canvas.path = GetRoleModelPath(roleName);
			Live2D_Canvas.ReloadModel();
		}
		LAppModel model = Live2D_Canvas.GetModel();
		if (model != null) {
			if (!Live2D_Canvas.gameObject.activeSelf) {
				wasOnStage = false;
				Live2D_Canvas.gameObject.SetActive(true);
			}
			int scaleMode = 0;
			// A "scale" of 1 makes size and position changes tween over fadeTime; any other value
			// applies them at once.
			if (commandTable["scale"] != null) {
				scaleMode = int.Parse(commandTable["scale"] as string);
			}
			float fadeTime = 0.1f;
			if (commandTable["fade"] != null) {
				// "fade" is in milliseconds, so "500" gives 0.5 seconds; the default is 0.1.
				fadeTime = float.Parse(commandTable["fade"] as string) / 1000f;
			}
			if (commandTable["size"] != null) {
				// "size" is a percentage: "80" gives a uniform scale of 0.8, and the face texture
				// gets the same factor.
				float size = int.Parse((string)commandTable["size"]) / 100f;
				if (scaleMode == 1) {
					TweenScale.Begin(Live2D_Canvas.gameObject, fadeTime, new Vector3(size, size, size));
				} else {
					Live2D_Canvas.transform.localScale = new Vector3(size, size, size);
				}
				model.ChangeFaceTexture(size);
			}
			if (commandTable["x"] != null || commandTable["y"] != null) {
				// An axis that is not given keeps its current value; an "x" of "-50" becomes -0.5.
				float posX = Live2D_Canvas.transform.localPosition.x;
				float posY = Live2D_Canvas.transform.localPosition.y;
				float posZ = Live2D_Canvas.transform.localPosition.z;
				if (commandTable["x"] != null) {
					posX = int.Parse((string)commandTable["x"]) / 100f;
				}
				if (commandTable["y"] != null) {
					posY = int.Parse((string)commandTable["y"]) / 100f;
				}
				if (scaleMode == 1) {
					TweenPosition.Begin(Live2D_Canvas.gameObject, fadeTime, new Vector3(posX, posY, posZ));
				} else {
					Live2D_Canvas.transform.localPosition = new Vector3(posX, posY, posZ);
				}
			}
			if (commandTable["expression"] != null) {
				string expression = (string)commandTable["expression"];
				Debug.Log(roleName + "換表情..." + expression + "..." + System.DateTime.Now);
				// Passes whether the role was already visible before this command.
				model.SetExpression(expression, wasOnStage);
			}
			if (commandTable["motion"] != null) {
				string motion = (string)commandTable["motion"];
				Debug.Log(roleName + "換動作..." + motion + "..." + System.DateTime.Now);
				model.StartMotion(motion, 0, 3, hasRole);
			} else {
				// Without a "motion" entry the model returns to its idle motion.
				model.SetIdleMotion(true);
			}
		}
		return wasOnStage;
	}

	public void SetTalking(string roleName) {
		roleName = "LiveRole_" + roleName;
		// Only the loaded role can start talking; SetTalkingMouth below skips the name check.
		if (Live2D_Canvas != null && Live2D_Canvas.name == roleName) {
			LAppModel model = Live2D_Canvas.GetModel();
			if (model != null) {
				model.startTalking();
			}
		}
	}

	public void SetTalkingMouth() {
		if (Live2D_Canvas != null) {
			LAppModel model = Live2D_Canvas.GetModel();
			if (model != null) {
				model.startTalking();
			}
		}
	}

	public void StopTalking() {
		if (Live2D_Canvas != null) {
			LAppModel model = Live2D_Canvas.GetModel();
			if (model != null) {
				model.endTalking();
			}
		}
	}

	public void ChangeRoleSize(float size, float posY) {
		if (Live2D_Canvas != null) {
			// Both tweens take 0.5 seconds, and the position keeps its current x and z.
			TweenScale.Begin(Live2D_Canvas.gameObject, 0.5f, new Vector3(size, size, size));
			TweenPosition.Begin(Live2D_Canvas.gameObject, 0.5f, new Vector3(Live2D_Canvas.transform.localPosition.x, posY, Live2D_Canvas.transform.localPosition.z));
			LAppModel model = Live2D_Canvas.GetModel();
			if (model != null) {
				model.ChangeFaceTexture(size);
			}
		}
	}

	public void ChangeRoleExpression(int roleSerial, string exprName) {
		if (Live2D_Canvas != null) {
			LAppModel model = Live2D_Canvas.GetModel();
			if (model != null) {
				model.SetExpression(exprName, true);
			}
		}
	}

	public void ChangeRoleMotion(string motionName) {
		if (Live2D_Canvas != null) {
			LAppModel model = Live2D_Canvas.GetModel();
			if (model != null) {
				model.StartMotion(motionName, 0, 3, true);
			}
		}
	}

	public void SetRoleCheekParam(float cheekParam) {
		// Zero or negative values are ignored; ClearRoleCheekParam sets the value back to zero.
		if (Live2D_Canvas != null && cheekParam > 0f) {
			LAppModel model = Live2D_Canvas.GetModel();
			if (model != null) {
				model.cheekParam = cheekParam;
			}
		}
	}

	public void ClearRoleCheekParam() {
		if (Live2D_Canvas != null) {
			LAppModel model = Live2D_Canvas.GetModel();
			if (model != null) {
				model.cheekParam = 0f;
			}
		}
	}

	public bool IsAnyoneOnStage() {
		if (Live2D_Canvas != null) {
			// Reports canvas visibility whichever role is loaded.
			return Live2D_Canvas.gameObject.activeSelf;
		}
		return false;
	}

	/// <summary>
	/// One registration made by CreateRole and read by GetRoleModelPath.
	/// </summary>
	private class RoleModelPath {
		public string roleName;
		public string modelPath;
	}
}
