/*
 * Keeps a name label over a RoleSD by scaling the role's local position by 100 and raising it on
 * y. In the "Town" scene, Update raises it by 600; in other scenes, by 100. OpenGui always uses
 * 100, so in Town the label jumps on the next Update. IsRole compares by reference.
 */
using UnityEngine;
using System;

public class PlayerName : MonoBehaviour
{
    private RoleSD role = null;
	// Use this for initialization
	void Start ()
    {
	    
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (role != null)
        {
            switch (Application.loadedLevelName)
            {
                case "Town":
                    this.transform.localPosition = new Vector3(role.transform.localPosition.x * 100,
                        role.transform.localPosition.y * 100 + 600, 0.0f);
                    break;
                default:
                    this.transform.localPosition = new Vector3(role.transform.localPosition.x * 100,
                        role.transform.localPosition.y * 100 + 100, 0.0f);
                    break;
            }
        }
	}

    public void OpenGui(RoleSD roleSd, String roleName)
    {
        role = roleSd;
        UILabel labelName = this.GetComponent<UILabel>();
        labelName.text = roleName;

        if (role != null)
        {
            this.transform.localPosition = new Vector3(role.transform.localPosition.x * 100,
                role.transform.localPosition.y * 100 + 100, 0.0f);
        }
    }

    public bool IsRole(RoleSD roleSd)
    {
        return roleSd == role;
    }
}
