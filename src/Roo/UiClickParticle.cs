/*
 * Spawns particle prefabs under this object at the pointer. One spawns on press, and while the
 * button is held another spawns each time the pointer moves more than 25 pixels from the last
 * spawn point. Drag spawns stop while this object has ten or more children. Only the first
 * instance is kept as the static singleton, and later ones destroy their GameObject.
 */
using UnityEngine;

[AddComponentMenu("Enjoy Cookie/ui/Ui Click Particle")]
public class UiClickParticle : MonoBehaviour
{
    public static UiClickParticle uiClickParticle;

    public GameObject prefabClickPS;
    public GameObject prefabMovePS;

    private Vector3 prePos;

    void Awake()
    {
        if (uiClickParticle == null)
        {
            uiClickParticle = this;
        }
        else
        {
            // A second copy removes its whole GameObject, so only one spawner runs.
            Destroy(this.gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        //check click
        if (Input.GetMouseButtonDown(0)) // click
        {
            if (prefabClickPS != null)
            {
                // Stored in screen pixels and compared with later screen positions in the drag
                // branch.
                prePos = Input.mousePosition;

                if (Camera.main != null)
                {
                    Vector3 _loadPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    // The world point is scaled by 100 into local coordinates under this object,
                    // e.g. world x 0.5 becomes local x 50.
                    PlayClickParticle(prefabClickPS, ((_loadPos.x) * 100), ((_loadPos.y) * 100));
                }
            }
        }
        else if (Input.GetMouseButton(0))
        {
            // The child count caps how many drag particles are under this object at once; click
            // particles ignore this cap.
            if (prefabMovePS != null && this.transform.childCount < 10)
            {
                float _lenthPos = Vector3.Distance(prePos, Input.mousePosition);
                if (_lenthPos > 25)
                {
                    prePos = Input.mousePosition;

                    if (Camera.main != null)
                    {
                        Vector3 _loadPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                        PlayClickParticle(prefabMovePS, ((_loadPos.x) * 100), ((_loadPos.y) * 100));
                    }
                }
            }
        }
    }

    public void PlayClickParticle(GameObject obj, float posX, float posY)
    {
        GameObject _prefab = (GameObject)Instantiate(obj);
        // Parented first so the following localPosition is relative to this spawner.
        _prefab.transform.parent = this.gameObject.transform;
        _prefab.transform.localPosition = new Vector3(posX, posY, 0);
    }
}
