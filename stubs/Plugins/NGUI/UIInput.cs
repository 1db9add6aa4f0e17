// Stand-in for NGUI (not available here): UIInput, a text field: holds its value and runs onSubmit when submitted.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public string value = "";
	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	// what the Enter key does: the host calls it after setting value
	public void Submit()
	{
		EventDelegate.Execute(onSubmit);
	}
}
