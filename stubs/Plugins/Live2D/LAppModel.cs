// Stand-in for the Live2D SDK sample's LAppModel (a Live2D character model that renders and
// animates). Here it draws nothing: it holds what the game sets on it.
public class LAppModel {
	public static bool isTouchMode;

	public string modelPath;
	public float cheekParam;
	public float faceSize = 1f;
	public string expression;
	public string motion;
	public bool isIdleMotion;
	public bool isTalking;
	public bool isStopped;

	public LAppModel(string path) {
		modelPath = path;
	}

	public void StopModel() {
		isStopped = true;
		isTalking = false;
		motion = null;
	}

	public void SetIdleMotion(bool isIdle) {
		isIdleMotion = isIdle;
		isStopped = false;
	}

	public void ChangeFaceTexture(float size) {
		faceSize = size;
	}

	public void SetExpression(string name, bool isFade) {
		expression = name;
		isStopped = false;
	}

	public void StartMotion(string name, int no, int priority, bool isFade) {
		motion = name;
		isIdleMotion = false;
		isStopped = false;
	}

	public void startTalking() {
		isTalking = true;
	}

	public void endTalking() {
		isTalking = false;
	}
}
