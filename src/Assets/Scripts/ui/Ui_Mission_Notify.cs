/*
 * Shows a notification popup for each mission that has newly succeeded and keeps a list of the
 * popups that are open.
 */
using UnityEngine;
using System.Collections;

public class UiMissionNotify : MonoBehaviour {
	public static UiMissionNotify uiMissionNotify;
	public GameObject prefabMission;
	
	private ArrayList arryNotify;
	// Use this for initialization
	void Awake()
	{
		uiMissionNotify = this;
	}
	
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void AddGui(BaseMission mission)
	{
		// The list is created on the first notification.
		if(arryNotify == null)
		{
			arryNotify = new ArrayList();
		}
		GameObject obj = NGUITools.AddChild(gameObject, prefabMission);
		MissionNotify missionNotify = obj.GetComponent<MissionNotify>();
		if(missionNotify != null)
		{
			arryNotify.Add(missionNotify);
			// The popup receives the list count after its own insertion, starting at 1, as its
			// slot.
			missionNotify.OpenGui(arryNotify.Count, mission);
		}
	}
	
	public void RemoveGui(MissionNotify notify)
	{
		// Remove ignores a popup that is not in the list, and the object is destroyed either way.
		if(arryNotify != null && arryNotify.Count > 0)
		{
			arryNotify.Remove(notify);
		}
		NGUITools.Destroy(notify.gameObject);
		notify = null;
	}

	public void CheckMissionNotify()
	{
		if(BaseMission.arryMissions != null)
		{
			for(int i = 0; i < BaseMission.arryMissions.Count; i++)
			{
				BaseMission mission = (BaseMission)BaseMission.arryMissions[i];
				// Setting isNotify before showing the popup means repeated checks notify each
				// successful mission only once.
				if(mission.status == BaseMission.MISSION_STATUS.Success && !mission.isNotify)
				{
					mission.isNotify = true;
					AddGui(mission);
				}
			}
		}
	}
}
