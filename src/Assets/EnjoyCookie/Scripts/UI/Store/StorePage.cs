/*
 * Switches a store page tab between its selected and unselected look by toggling a highlight
 * texture and restyling the name label.
 */
using UnityEngine;

[AddComponentMenu("Enjoy Cookie/ui/store/Store Page")]
public class StorePage : MonoBehaviour {

    UITexture Selected;
    UILabel LabelPageName;
    BoxCollider box;

    void Start() {
    
    }

    void Update() {

    }

    public void SetSelected(bool isSelected) {
        // Child lookups run once, on the first call; deselecting also re-enables the collider and
        // drops the label 5 units lower in smaller, darker text.
        if (Selected == null) {
            Selected = EnjoyGameObject.GetComponent<UITexture>(gameObject, "Selected");
            box = GetComponent<BoxCollider>();
            LabelPageName = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelPageName");
        }
        if (isSelected) {
            Selected.enabled = true;
            LabelPageName.fontSize = 30;
            LabelPageName.color = Color.white;
            LabelPageName.transform.localPosition = new Vector3(0, -10, 0);
        }
        else {
            Selected.enabled = false;
            box.enabled = true;
            LabelPageName.fontSize = 26;
            LabelPageName.color = new Color(0.32f, 0.27f, 0.13f);
            LabelPageName.transform.localPosition = new Vector3(0, -15, 0);
        }
    }

}
