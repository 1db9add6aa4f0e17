// Stand-in for the Live2D SDK sample's LAppModelProxy (the component that loads a Live2D model
// from its path and draws it). Here it holds the model object and draws nothing.
using UnityEngine;

public class LAppModelProxy : MonoBehaviour {
	public string path;
	private LAppModel model;

	public LAppModel GetModel() {
		if (model == null && !string.IsNullOrEmpty(path)) {
			model = new LAppModel(path);
		}
		return model;
	}

	public void ReloadModel() {
		model = string.IsNullOrEmpty(path) ? null : new LAppModel(path);
	}
}
