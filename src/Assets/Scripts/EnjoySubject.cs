/*
 * Copies one subject string into every active UILabel on this object and its children, so stacked
 * title labels always match.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 標題字: 同一段文字寫到自己與疊在上面的字(LabelSubjectFront)
/// </summary>
public class EnjoySubject : MonoBehaviour {

	public void OpenGui(string subject)
	{
		UILabel[] arryLabels = GetComponentsInChildren<UILabel>();
		for (int i = 0; i < arryLabels.Length; i++)
		{
			arryLabels[i].text = subject;
		}
	}
}
