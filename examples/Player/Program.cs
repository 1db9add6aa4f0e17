// Plays the engine's part for the game's start: loads the first scene ("Main": its root carries UiMain
// and UiLoading), runs frames, and reports each level the game loads (other scenes are Unity assets and
// are not built). The game answers from its offline data (Global.isLocal); its Debug.Log goes to the console.
using System;
using UnityEngine;

static class Program
{
	static int Main()
	{
		Global.isLocal = true;
		// a device on which the member logged in before
		PlayerPrefs.SetString("NewUserName", "1001_device-0001");
		PlayerPrefs.SetString("UserName", "device-0001");

		string entered = null;
		Host.levelBuilder = name =>
		{
			Console.WriteLine("Level loaded: " + name);
			if (entered == null) entered = name;
		};

		GameObject root = new GameObject("UI Root");
		root.AddComponent<UiMain>();
		// the loading curtain's prefab (a Unity asset): a blank texture named as UiLoading looks it up
		GameObject curtain = new GameObject("LoadingBackground");
		new GameObject("LoadingBlack").AddComponent<UITexture>().transform.parent = curtain.transform;
		curtain.SetActive(false);
		root.AddComponent<UiLoading>().LoadingBackground = curtain;

		for (int frame = 0; frame < 100 && entered == null; frame++)
			Host.Step(1f / 30f);
		Host.Step(1f / 30f);

		if (entered == null)
		{
			Console.WriteLine("The game did not leave the Main scene.");
			return 1;
		}
		Console.WriteLine("Entered the game: " + entered + " (player " + Member.myMember.uid + ", " + Member.myMember.lastname + Member.myMember.firstname + ")");
		return 0;
	}
}
