using UnityEngine;

public class StorageMaterial : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OpenGui( BaseMaterial mat, int cnt)
	{
		UITexture tex = EnjoyGameObject.GetComponent<UITexture>( gameObject, "Picture");
		tex.mainTexture = EnjoyAsset.GetTexture( "Material", mat.id);
		//cn//
		UILabel materialCN = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelStorageCount");
		materialCN.text = cnt.ToString();
	}
}
