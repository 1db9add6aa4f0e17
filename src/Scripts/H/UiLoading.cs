/*
 * Scene transition overlay and asset bundle downloader on one UI object. The static Beginning,
 * PrepareEnding and Ending choose one of three effects by mode string and drive it on the instance
 * registered in Awake: "black" is a character over fading black, "bar" is shutter bars, and
 * "alpha"/"none" is a fading head. preMode remembers the last mode so later calls can omit it.
 * Each Play method records playType, and its Completed handler, on "end", destroys the overlay,
 * resets the collider trigger and clears isLoading before invoking the stored callback. Bundles
 * load one at a time, each EnjoyAssetBundle calling LoadOneBundle again until none remain, then
 * the shared progress bar fades and the caller's callback runs.
 */
using UnityEngine;


/// <summary>
/// 換場景時的動畫 一開始是全黑擴上來, 結束是縮下去.
/// 
/// 主角觀念是先縮小上去 在擴大下來.
/// </summary>
[AddComponentMenu("Enjoy Cookie/ui/Ui Loading")]
public class UiLoading : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; while it is null the static entry points play no effect.
	/// </summary>
	public static UiLoading loading;
	/// <summary>
	/// True from Beginning until an "end" pass completes.
	/// </summary>
	public static bool  isLoading;
	/// <summary>
	/// Chosen on a "begin" of the black style and reused by prepare and end, so the same character
	/// prefab is shown.
	/// </summary>
	public static string blackMode;
	/// <summary>
	/// Last mode given to Beginning, PrepareEnding or Ending; the latter two fall back to it when
	/// given null.
	/// </summary>
	public static string preMode = string.Empty;

	// 呼叫方式是 UIloading.Beginning()

	public GameObject LoadingBackground;	// 正中間黑色.
	public GameObject ShutterBar;			// 快門的黑色長條.
	public GameObject BundleProgress;		// 更新進度條.
	public GameObject RoleScale;
	public GameObject RoleRoate;
	public GameObject RoleSquat;
    public GameObject RoleHead;

	/// <summary>
	/// Shared by all three effects and set only through SetCallback. PrepareEnding does not set it,
	/// so it keeps its last value.
	/// </summary>
	EnjoyParameters.OnCompleted callback;
	/// <summary>
	/// "begin", "prepare" or "end"; the Completed handlers read it to decide whether to tear down.
	/// </summary>
	string playType;
	GameObject[] arryShutters;
	/// <summary>
	/// Overlay root made from LoadingBackground, shared by every effect and destroyed on an "end"
	/// completion.
	/// </summary>
	GameObject alphaBackground;
	BoxCollider box;
	/// <summary>
	/// Character instance parented to alphaBackground, so it is destroyed along with it.
	/// </summary>
	GameObject objRole;

	void Awake()
	{
		loading = this;
	}
	
	// Use this for initialization.
	void Start()
	{
		if (box == null)
		{
			box = gameObject.GetComponent<BoxCollider>();
		}

		//------------------------------------
		if ( Application.loadedLevelName == "Talk" )
		{
			// In the Talk level the overlay is scaled to a 960-pixel-high layout; a screenHeight
			// of 640 gives a scale of 1.5.
			float baseScale = 960f / ScreenScale.screenHeight;
			transform.localScale = new Vector3(baseScale, baseScale, 1f);
		}

	}
	
	// Update is called once per frame.
	void Update () {}

	#region 黑色動畫

	/// <summary>
	/// 黑色動畫效果.
	/// </summary>
	/// <param name='playType'>播放模式(起始,收尾).</param>
	/// <param name='blackType'>樣式(實際看動畫).</param>
	void PlayBlack(string playType, string blackType = null)
	{
		this.playType = playType;

		// isCreate tells "begin" whether the overlay was just made; an overlay that already
		// exists, for example after a prepare, skips the fade-in.
		bool isCreate = false;
		if (alphaBackground == null)
		{
			isCreate = true;
		    alphaBackground = NGUITools.AddChild (gameObject, LoadingBackground);
		}

		if (objRole == null)
		{
			// Only "begin" picks a new style; prepare and end reuse blackMode.
			if (playType == "begin")
			{
				if (blackType != null)
				{
					blackMode = blackType;
				}
				else
				{
					string[] arrayBlack = new[] { "Roate", "Scale" };
	                // Integer Random.Range excludes the top value, so this yields 99 to 998. Even
	                // values pick "Roate" and odd values pick "Scale"; for example, 100 % 2 = 0
	                // gives "Roate". "Squat" is used only when passed as blackType, and Beginning
	                // never passes it.
	                int tempInt = UnityEngine.Random.Range(99, 999);
	                blackMode = arrayBlack[tempInt % arrayBlack.Length];
				}
			}

			switch (blackMode)
			{
				case "Squat": objRole = NGUITools.AddChild(alphaBackground, RoleSquat); break;
				case "Roate": objRole = NGUITools.AddChild(alphaBackground, RoleRoate); break;
				default: objRole = NGUITools.AddChild(alphaBackground, RoleScale); break;
			}
		}

		if (box != null) box.isTrigger = true;

		UITexture loadingBlack = EnjoyGameObject.GetComponent<UITexture>(alphaBackground, "LoadingBlack");
		// Prepare shows the black at full opacity at once and starts no tween, so no completion
		// handler runs.
		if (playType == "prepare")
		{
			loadingBlack.alpha = 1f;
		}
		else if (playType == "end")
		{
			loadingBlack.alpha = 1f;
			TweenAlpha tempTween = TweenAlpha.Begin(loadingBlack.gameObject, 0.5f, 0f);
			tempTween.method = UITweener.Method.EaseOut;
			tempTween.delay = 0.3f;
			EventDelegate.Add(tempTween.onFinished,CompletedBlack,false);

			// 專做主角出去時 使用.
			UITexture[] arryTextures = objRole.GetComponentsInChildren<UITexture>();
			if (arryTextures != null)
			{
				for (int i=0 ; i<arryTextures.Length ; i++)
				{
					tempTween = TweenAlpha.Begin(arryTextures[i].gameObject, 0.5f, 0f);
					tempTween.method = UITweener.Method.EaseOut;
					tempTween.delay = 0.3f;
				}
			}

			if (objRole != null)
			{
				UILabel labelMessage = EnjoyGameObject.GetComponent<UILabel>(loadingBlack.gameObject, "LabelLoadingMessage");
				if (labelMessage != null)
				{
					labelMessage.alpha = 1f;
					TweenAlpha.Begin(labelMessage.gameObject, 0.5f, 0f);
				}
			}
		}
		else if (playType == "begin")
		{
			// 20601, 因為遊戲線上版第一次轉場景時, 會發生alphaBackground閃爍, InvokeRepeating("PlayBlack", 0.01f, 0.01f);
			if (isCreate)
			{
				// The black fades in over 1.2 s and its tween reports completion; the character
				// textures fade in over 1 s.
				loadingBlack.alpha = 0f;
				TweenAlpha tempTween = TweenAlpha.Begin(loadingBlack.gameObject, 1.2f, 1f);
				tempTween.method = UITweener.Method.EaseOut;
				tempTween.from = 0f;
				EventDelegate.Add(tempTween.onFinished,CompletedBlack,false);

				// 專做主角出去時 使用.
				UITexture[] arryTextures = objRole.GetComponentsInChildren<UITexture>();
				if (arryTextures != null)
				{					
					for (int i=0 ; i<arryTextures.Length ; i++)
					{
						arryTextures[i].alpha = 0f;
						tempTween = TweenAlpha.Begin(arryTextures[i].gameObject, 1f, 1f);
						tempTween.method = UITweener.Method.EaseOut;
						tempTween.from = 0f;
					}
				}

				if (objRole != null)
				{
					UILabel labelMessage = EnjoyGameObject.GetComponent<UILabel>(loadingBlack.gameObject, "LabelLoadingMessage");
					labelMessage.alpha = 0f;
					TweenAlpha.Begin(labelMessage.gameObject, 1.2f, 1f);
				}
			}
			else
			{
				// The overlay is already up, so "begin" completes at once.
				CompletedBlack();
			}
		}
	}

	/// <summary>
	/// On "end" it tears everything down; for any other pass it only reports completion.
	/// </summary>
	void CompletedBlack()
	{
		if (playType == "end")
		{
			if (alphaBackground != null)
			{
				NGUITools.Destroy(alphaBackground);
				alphaBackground = null;
			}
			if (box != null) box.isTrigger = false;
			isLoading = false;
		}

		if (callback != null)
        {
			callback();
        }
	}

	#endregion 黑色動畫

	#region 淡出動畫

	/// <summary>
	/// 淡出動畫效果.
	/// </summary>
	void PlayAlpha(string playType)
	{
		this.playType = playType;

		if (alphaBackground == null)
		{
		    alphaBackground = NGUITools.AddChild (gameObject, LoadingBackground);
		}		
		if (objRole == null)
		{
			objRole = NGUITools.AddChild(alphaBackground, RoleHead);
		}

		if (box != null) box.isTrigger = true;

		UITexture loadingBlack = EnjoyGameObject.GetComponent<UITexture>(alphaBackground, "LoadingBlack");
		loadingBlack.alpha = 0.3f;

        // "none" hides the character and the black and completes at once, whatever the pass type.
        if (preMode == "none")
        {
			if (objRole != null)
			{
				objRole.SetActive(false);
			}

			loadingBlack.alpha = 0f;
			CompletedAlpha();
        }
        else
        {
			// For begin, prepare and end alike, the message is hidden and AlphaCheck fades from 1
			// to 0 over 0.5 s before completion.
			UILabel labelMessage = EnjoyGameObject.GetComponent<UILabel>(loadingBlack.gameObject, "LabelLoadingMessage");
			if (labelMessage != null) labelMessage.gameObject.SetActive(false);

            UITexture alphaCheck = EnjoyGameObject.GetComponent<UITexture>(objRole, "AlphaCheck");
            if (alphaCheck != null)
            {
                alphaCheck.alpha = 1f;
                TweenAlpha tempTween = TweenAlpha.Begin(alphaCheck.gameObject, 0.5f, 0f);
                EventDelegate.Add(tempTween.onFinished, CompletedAlpha, false);
            }
            else
            {
                CompletedAlpha();
            }
        }
	}

	/// <summary>
	/// Same teardown rule as CompletedBlack.
	/// </summary>
	void CompletedAlpha()
	{
		if (playType == "end")
		{
			if (alphaBackground != null)
			{
				NGUITools.Destroy(alphaBackground);
				alphaBackground = null;
			}
			if (box != null) box.isTrigger = false;
			isLoading = false;
		}
		
		if (callback != null) callback();
	}

	#endregion 淡出動畫

	#region 快門動畫

	/// <summary>
	/// 快門動畫效果.
	/// </summary>
	/// <param name='playType'>播放模式(起始,收尾).</param>
	void PlayShutterBar(string playType)
	{
		if (alphaBackground == null)
		{
		    alphaBackground = NGUITools.AddChild (gameObject, LoadingBackground);
		}

		//------------------------------------
		UITexture loadingBlack = EnjoyGameObject.GetComponent<UITexture>(alphaBackground, "LoadingBlack");

		this.playType = playType;

		if (box != null) box.isTrigger = true;

		// One bar per 50 pixels plus two, so the row runs past both edges. With screenWidth 960
		// that gives 19 + 2 = 21 bars, from x = -480 to x = 520.
		int shutterCount = ScreenScale.screenWidth / 50;
			shutterCount = shutterCount + 2;
		
		int barX = -ScreenScale.screenWidth / 2;
		// Bars from a previous pass are destroyed first, so each call builds a fresh row.
		if (arryShutters != null)
		{
			for (int i=0 ; i<arryShutters.Length ; i++)
			{
				NGUITools.Destroy(arryShutters[i]);
			}
			arryShutters = null;
		}

		GameObject objShutter = null;
		TweenScale tempTweenScale = null;
		if (arryShutters == null)
		{
			arryShutters = new GameObject[shutterCount];
			for (int i=0 ; i<shutterCount ; i++)
			{
				objShutter = NGUITools.AddChild (gameObject, ShutterBar);
				arryShutters[i] = objShutter;
				objShutter.transform.localPosition = new Vector3(barX, 0f, 0f);
				objShutter.name = "shutter";
				barX += 50;

				// Begin opens each bar from zero width over 0.5 s. End closes the bars after a 1 s
				// delay. Any other pass, such as prepare, leaves the bars unscaled and shows the
				// black at full opacity instead.
				switch (playType)
				{
					case "begin":
					{
						tempTweenScale = TweenScale.Begin(objShutter, 0.5f, new Vector3(1f, 1f, 1f));
						tempTweenScale.from = new Vector3(0f, 1f, 1f);
						loadingBlack.alpha = 0f;
					}
					break;

					case "end":
					{
						tempTweenScale = TweenScale.Begin(objShutter, 0.5f, new Vector3(0f, 1f, 1f));
						tempTweenScale.delay = 1f;
						tempTweenScale.from = new Vector3(1f, 1f, 1f);
						loadingBlack.alpha = 0f;
					}
					break;

					default:
					{
						loadingBlack.alpha = 1f;
					}
					break;
				}
			}

		}
		// Only the last bar's tween reports completion. Prepare creates no tween, so nothing
		// completes.
		if( objShutter != null && tempTweenScale != null )
			EventDelegate.Add( tempTweenScale.onFinished, CompletedScale,false );
	}

	void SetCallback(EnjoyParameters.OnCompleted back)
	{
		callback = back;
	}

	/// <summary>
	/// On "end" it destroys the bars and the overlay.
	/// </summary>
	void CompletedScale()
	{
		if (playType == "end")
		{
			if (box != null) box.isTrigger = false;
			
			if (arryShutters != null)
			{
				for (int i=0 ; i<arryShutters.Length ; i++)
				{
					NGUITools.Destroy(arryShutters[i]);
				}
			}
			arryShutters = null;
			
			if (alphaBackground != null)
			{
				NGUITools.Destroy(alphaBackground);
				alphaBackground = null;
			}
			isLoading = false;
		}

		if (callback != null) callback();
	}

	#endregion 快門動畫

	#region Static Method

	/// <summary>
	/// 開始讀取時的黑色畫面, 自動尋找遊戲中UI Camera的ui_loading.
	/// 呼叫時會開啟loading的GameObject.
	/// </summary>
	public static void Beginning(string mode = "alpha", EnjoyParameters.OnCompleted callback = null)
	{
		// preMode is stored even when loading is null, so a later Ending still knows the style.
		preMode = mode;

		if (loading != null) 
		{
			// isLoading is set before the effect starts. A mode outside the four cases plays no
			// effect, and its callback is not called.
			isLoading = true;
			loading.SetCallback(callback);

			switch (mode)
			{
				case "black": loading.PlayBlack("begin"); break;
				case "bar": loading.PlayShutterBar("begin"); break;
				case "alpha":
				case "none": loading.PlayAlpha("begin"); break;
			}
		}
		else
		{
			// With no loading instance, the callback runs at once.
			if (callback != null) callback();
		}
	}

	/// <summary>
	/// 20190125 v20.2 關閉轉場時, 先顯示loading目前場景的轉場畫面
	/// </summary>
	/// <param name="mode"></param>
	public static void PrepareEnding(string mode = null)
	{
		// The stored callback is left as it is for the prepare pass.
		if (mode != null) preMode = mode;

		if (loading != null) 
		{
			switch (preMode)
			{
				case "black": loading.PlayBlack("prepare"); break;
				case "bar": loading.PlayShutterBar("prepare"); break;
				case "alpha":
				case "none": loading.PlayAlpha("prepare"); break;
			}
		}
		else
		{
			Debug.LogWarning("loading...." + loading);
		}
	}

	/// <summary>
	/// 解除載入時的黑色畫面,
	/// </summary>
	/// <param name="back">Callback.</param>
	public static void Ending(EnjoyParameters.OnCompleted back = null, string pType = null)
	{
		// pType overrides the stored mode for this call and for later ones.
		if (pType != null) preMode = pType;

		if (loading != null) 
		{
			switch (preMode)
			{
				case "black":
				{
					loading.SetCallback(back);
					loading.PlayBlack("end");
				}
				break;

				case "bar":
				{
					loading.SetCallback(back);
					loading.PlayShutterBar("end");
				}
				break;

				case "alpha":
				case "none":
				{
					loading.SetCallback(back);
					loading.PlayAlpha("end");
				}
				break;

				default:
				{
                    // An unknown mode plays no effect and calls back at once.
                    if (back != null)
                    {
                        back();
                    }
                }
                break;
            }
        }
        else
        {
            // With no instance, back is not called.
            Debug.LogWarning("loading...." + loading);
        }

		// Whatever the effect, a leftover progress bar is filled, faded over 0.8 s and then
		// destroyed.
		if( uiBundleProgress!=null )
		{
			uiBundleProgress.SetFullProgress();
			TweenAlpha tempTween = TweenAlpha.Begin(uiBundleProgress.gameObject, 0.8f, 0f);
			EventDelegate.Add( tempTween.onFinished, CompletedBarDestory, false );
		}
	}

	#endregion Static Method

	#region 下載 Asset Bundle

	EnjoyParameters.OnCompleted backAssetBundle;
	/// <summary>
	/// Static so the static Ending can reach it; every creation path checks it for null first, so
	/// at most one bar exists at a time.
	/// </summary>
	static UiAssetBundle uiBundleProgress;
	/// <summary>
	/// Index of the next bundle; it is passed to the progress bar before being incremented.
	/// </summary>
	int loadingIndex = 0;
	/// <summary>
	/// Passed to EnjoyAsset.LoadXml and NoneLoadAsset; the first overload resets it to false.
	/// </summary>
	bool isChecking = false;

	public static bool isLoadingBundle = false;
	EnjoyParameters.OnCompleted backAvatarBundle;

	/// <summary>
	/// 載入主程式透過BundleList的連結, 未來色圖站也要透過這種方式下載.
	/// 20151015 提供isChecking下載時, 只會依照指定地方下載, 不檢查時則同main.
	/// </summary>
	/// <param name="isShowProgress">是否顯示進度條.</param>
	/// <param name="back">下載後呼叫.</param>
	public void LoadAssetBundle(bool isShowProgress, EnjoyParameters.OnCompleted back = null)
	{
		// In local mode nothing is downloaded and back runs at once.
		if (Global.isLocal)
		{
			if (back != null) { back(); }

			return;
		}

		this.isChecking = false;
		backAssetBundle = back;
		loadingIndex = 0;

        // The bar is made only when the asset list already holds files and no bar exists yet.
        if (isShowProgress && EnjoyAsset.fileNum > 0 && uiBundleProgress == null)
        {
			GameObject tempGUI = NGUITools.AddChild(gameObject, BundleProgress);
			tempGUI.transform.localPosition = new Vector3(0f, -200f, 0f);
			uiBundleProgress = tempGUI.GetComponent<UiAssetBundle>();
			uiBundleProgress.OpenGui();
		}

        if (uiBundleProgress != null)
        {
            uiBundleProgress.UpdateSize(EnjoyAsset.fileNum);
        }

		// LoadOneBundle ignores its arguments; they only match the callback shape so it can start
		// the chain.
		LoadOneBundle(1, "SUCCESS");
	}

	/// <summary>
	/// 載入自行給予的資料列.
	/// </summary>
	/// <param name="isShowProgress"></param>
	/// <param name="pathBundleList"></param>
	/// <param name="back"></param>
	/// <param name="isChecking"></param>
	/// <param name="posY">顯示顯示條高度.</param>
	public void LoadAssetBundle(bool isShowProgress, string pathBundleList, EnjoyParameters.OnCompleted back, bool isChecking =false, int posY = -200)
	{
		// Set before the local check, so it changes even when nothing is loaded.
		this.isChecking = isChecking;

		if (Global.isLocal)
		{
			if (back != null) { back(); }

			return;
		}

		backAssetBundle = back;
		loadingIndex = 0;

		// Progress bar errors are logged and do not stop the download.
		try {
			if (isShowProgress)
			{
				if( uiBundleProgress == null )
					CreateProgressBar(posY);
					
				if (uiBundleProgress != null)
				{
					uiBundleProgress.OpenGui();
				}
			}
		}
		catch (System.Exception e) {Debug.Log("進度顯示發生錯誤..." + e);}

		// Fetches the bundle list; CompletedBundleList continues once it arrives.
		Save2DB.LoadAssetBundleList(pathBundleList, CompletedBundleList);
	}
	
	void CompletedBundleList(int resultCode, string resultScript)
	{
		Debug.Log("Asset Bundle清單載入完畢..........." + uiBundleProgress);
		
		EnjoyWWW.BackError = Save2DB.BackError;

		// Parses the list into EnjoyAsset before sizing the bar and starting the chain.
		EnjoyAsset.LoadXml(resultScript, isChecking);

		try 
		{
            if (uiBundleProgress != null)
			{ 
				uiBundleProgress.UpdateSize(EnjoyAsset.fileNum);
			}
		}
		catch (System.Exception e) {
            Debug.Log(e.ToString());
        }

		LoadOneBundle(1, "SUCCESS");
	}

	void LoadOneBundle(int resultCode, string resultScript)
	{
		// Each call takes the next asset not yet loaded; a null result, or a missing Save2DB
		// object, ends the chain.
		EnjoyAsset enjoyAsset = EnjoyAsset.NoneLoadAsset(isChecking);

		if (enjoyAsset != null && Save2DB.enjoySave2DB != null)
		{
			//20150629 v0.18.1追加, 使用EnjoyAssetBundle下載
			GameObject tempObject = new GameObject();
			tempObject.transform.parent = Save2DB.enjoySave2DB.transform;

			EnjoyAssetBundle assetBundlePro = tempObject.AddComponent<EnjoyAssetBundle>();
			if (assetBundlePro != null)
			{
				assetBundlePro.asset = enjoyAsset;

				try 
				{
					if (uiBundleProgress != null)
					{ 
						uiBundleProgress.LoadBundle(loadingIndex);
					}
				}
				catch (System.Exception e) {Debug.Log(e.ToString());}
				
				assetBundlePro.url = enjoyAsset.GetAssetUrl();

				//20180313, local ab Byte 先讓ab = false
				if(EnjoyAssetBundle.isByteAes)
				{
					if (EnjoyAsset.GetLocalVersion(enjoyAsset.type, enjoyAsset.id,enjoyAsset.arryCheck) != enjoyAsset.version)
					{
						assetBundlePro.isLocal = false;
						assetBundlePro.url = enjoyAsset.GetAssetUrl();
					}
					else
					{
						assetBundlePro.isLocal = true;
						assetBundlePro.url = "file:///" + EnjoyAsset.GetLocalPath(enjoyAsset.type, enjoyAsset.id);
					}					
				}
				else
				{					
					assetBundlePro.isLocal = false;
					assetBundlePro.url = enjoyAsset.GetAssetUrl();
				}

				loadingIndex = loadingIndex + 1;
				// The component calls LoadOneBundle when it finishes, which starts the next
				// bundle. For example, with three pending assets the bar is shown indices 0, 1 and
				// 2, and the fourth call finds none and finishes.
				assetBundlePro.callback = LoadOneBundle;
			}
		}
		else
		{
			// PlayerPrefs are written out before finishing.
			PlayerPrefs.Save();

			if (uiBundleProgress != null)
			{
                try
                {
                    // The bar fills, fades over 0.8 s and then calls CompletedLoading; if any of
                    // this throws, completion runs directly so the callback still happens.
                    uiBundleProgress.SetFullProgress();
                    TweenAlpha tempTween = TweenAlpha.Begin(uiBundleProgress.gameObject, 0.8f, 0f);
                    EventDelegate.Add(tempTween.onFinished, CompletedLoading, false);
                }
                catch (System.Exception e)
                {
                    Debug.Log(e.ToString());
                    CompletedLoading();
                }
            }
			else
			{
				CompletedLoading();
			}
		}
	}

	/// <summary>
	/// Destroys the bar, then calls the caller's callback.
	/// </summary>
	void CompletedLoading()
	{
		if( uiBundleProgress!=null )
		{
			NGUITools.Destroy(uiBundleProgress.gameObject);
			uiBundleProgress = null;
		}
		
		if (backAssetBundle != null)
		{
			backAssetBundle();
		}
	}

	/// <summary>
	/// 為了可以讓UiTalk可以先下面檔案, 的創造下載條xx--
	/// </summary>
	/// <param name="posY"></param>
	public void CreateProgressBar(int posY)
	{
		// Creates the bar at posY with size zero but does not open it; the second LoadAssetBundle
		// overload opens it afterwards.
		if( uiBundleProgress==null )
		{
			try 
			{
				GameObject tempGUI = NGUITools.AddChild(gameObject, BundleProgress);
				tempGUI.transform.localPosition = new Vector3(0f, posY, 0f);
				uiBundleProgress = tempGUI.GetComponent<UiAssetBundle>();
				uiBundleProgress.UpdateSize(0);
			}
			catch (System.Exception e) {Debug.Log(e.ToString());}
		}
	}

	/// <summary>
	/// Run when the fade started in Ending finishes.
	/// </summary>
	private static void CompletedBarDestory()
	{
		if( uiBundleProgress!=null )
		{
			NGUITools.Destroy(uiBundleProgress.gameObject);
			uiBundleProgress = null;
		}
	}

	#endregion 下載 Asset Bundle
}
