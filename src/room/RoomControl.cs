/*
 * Awake stores the latest RoomControl in the static room field.
 */
using UnityEngine;

[AddComponentMenu("Enjoy Cookie/ui/room/Room Control")]
public class RoomControl: MonoBehaviour {
	public static RoomControl room;
	
	void Awake()
	{
		room=this;	
	}

};
