/*
 * Fills one leaderboard row from either a RankMassage or a RankPlayer record. It sets an
 * alternating background, the rank number, title, score and a name built from a template, and
 * marks the player's own row. It also shows a dress preview and a Visit button. Each OpenGui
 * overload stores its record in one field and clears the other, so ClickVisit can tell which kind
 * of record the row holds.
 */
using UnityEngine;

public class RankMassagePlayer : MonoBehaviour
{
	private RankMassage rank = null;
	private RankPlayer rank2 = null;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	/// <summary>
	/// i only decides the frame: odd uses Frame02 and even uses Frame01, so rows alternate. This
	/// overload shows serial as the rank number.
	/// </summary>
	public void OpenGui(int i, RankMassage rank,bool isVisit)
	{
		rank2 = null;
		this.rank = rank;
		
		//=====setting bg
		UISprite bg = GetComponent<UISprite>();
		if(i % 2 != 0){
			bg.spriteName = "UI_Rank_Frame02";
		}else{
			bg.spriteName = "UI_Rank_Frame01";
		}
		
		//=====設置排名的數字
		UILabel labelRankNum = EnjoyGameObject.GetComponent<UILabel>(gameObject,"LabelRankNum");
		labelRankNum.text = rank.serial.ToString();
		
		//========設置排名人的稱號
		UILabel labelPlayerTitle = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelPlayerTitle");
		labelPlayerTitle.text = BasePlayerTitle.GetPlayerTitleById(rank.playerTitle, true);
		
		//=====設置排名人的分數
		UILabel labelPlayerScore = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelPlayerScore");
		labelPlayerScore.text = rank.score.ToString();
		
		
		UILabel label = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelPlayerName");
		// The template's #last# and #first# placeholders are replaced in turn with the record's
		// names.
		string playerName = AllTag.RankMassagePlayerName.Replace("#last#", rank.lastname);
		playerName = playerName.Replace("#first#", rank.firstname);
		label.text = playerName;
		//=====設置這個玩家是不是自己
		UISprite mySelf = EnjoyGameObject.GetComponent<UISprite>(label.gameObject, "MyName");
		UISprite me = EnjoyGameObject.GetComponent<UISprite>(gameObject, "TextureMe");
		// On the player's own row, both markers appear. The name marker is twice the label width
		// and shifted left by half of it, the name is tinted, and the record's dresses are
		// overwritten with the current player's outfit so the preview shows what they wear now.
		if(rank.uid == Member.myMember.uid){
			me.gameObject.SetActive(true);
			mySelf.gameObject.SetActive(true);
			mySelf.width = label.width * 2;
			mySelf.transform.localPosition = new Vector3(- label.width*0.5f, 0, 0);
			label.color = new Color(0.99f, 0.3f, 0.5f);
			rank.arrayDresses = Player.myPlayer.arrayDresses;
		}else{
			me.gameObject.SetActive(false);
			mySelf.gameObject.SetActive(false);
		}
		
		//======設置人物的display view
		PlayerDemo playerDemo = transform.Find("objInfo/PlayerDemo").GetComponent<PlayerDemo>();
		playerDemo.OpenGui(rank.uid, rank.arrayDresses);
		
		UIButton btn = EnjoyGameObject.GetComponent<UIButton>(gameObject, "BtnVisit");
		// The button is offered only when visiting is allowed and the row is someone else's; the
		// listener is not one-shot.
		if(isVisit && rank.uid != Member.myMember.uid){
			btn.gameObject.SetActive(true);
			EventDelegate.Add(btn.onClick, ClickVisit, false);
		    UILabel btnLabel = EnjoyGameObject.GetComponent<UILabel>(btn.gameObject, "LabelVisit");
		    btnLabel.text = AllTag.ButtonVisit;
		}else{
			btn.gameObject.SetActive(false);
		}
	}
	
	
	
	
	
	/// <summary>
	/// rank is tested before rank2, and after either OpenGui only one of them is non-null. A uid
	/// found among friends goes straight to visitRoom; otherwise a "searchFriend" lookup starts. If
	/// neither record is set, only the sound plays.
	/// </summary>
	void ClickVisit()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Generic_button" ,1);
		
		if(rank != null){
			Friend fre = Friend.getFriendByID(rank.uid);
			if(fre != null){
				UiFriend.visitRoom(rank.uid);
			}else{
				Save2DB.checkFrinedInfo("searchFriend",rank.uid);
			}
		}else if(rank2 != null){
			Friend fre = Friend.getFriendByID(rank2.uid);
			if(fre != null){
				UiFriend.visitRoom(rank2.uid);
			}else{
				Save2DB.checkFrinedInfo("searchFriend",rank2.uid);
			}			
		}
		
		
	}
	
	
	/// <summary>
	/// Does the same as the other overload but shows showNum as the rank number.
	/// </summary>
	public void OpenGui(int i, RankPlayer rank,bool isVisit)
	{
		this.rank = null;
		rank2 = rank;
		
		//=====setting bg
		UISprite bg = GetComponent<UISprite>();
		if(i % 2 != 0){
			bg.spriteName = "UI_Rank_Frame02";
		}else{
			bg.spriteName = "UI_Rank_Frame01";
		}
		
		//=====設置排名的數字
		UILabel labelRankNum = EnjoyGameObject.GetComponent<UILabel>(gameObject,"LabelRankNum");
		labelRankNum.text = rank.showNum.ToString();
		
		//========設置排名人的稱號
		UILabel labelPlayerTitle = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelPlayerTitle");
		labelPlayerTitle.text = BasePlayerTitle.GetPlayerTitleById(rank.playerTitle, true);
		
		//=====設置排名人的分數
		UILabel labelPlayerScore = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelPlayerScore");
		labelPlayerScore.text = rank.score.ToString();

		UILabel label = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelPlayerName");
		string playerName = AllTag.RankMassagePlayerName.Replace("#last#", rank.lastname);
		playerName = playerName.Replace("#first#", rank.firstname);
		label.text = playerName;
		//=====設置這個玩家是不是自己
		UISprite mySelf = EnjoyGameObject.GetComponent<UISprite>(label.gameObject, "MyName");
		UISprite me = EnjoyGameObject.GetComponent<UISprite>(gameObject, "TextureMe");
		if(rank.uid == Member.myMember.uid){
			me.gameObject.SetActive(true);
			mySelf.gameObject.SetActive(true);
			mySelf.width = label.width * 2;
			mySelf.transform.localPosition = new Vector3(- label.width*0.5f, 0, 0);
			label.color = new Color(0.99f, 0.3f, 0.5f);
			rank.arrayDresses = Player.myPlayer.arrayDresses;
		}else{
			me.gameObject.SetActive(false);
			mySelf.gameObject.SetActive(false);
		}
		
		//======設置人物的display view
		PlayerDemo playerDemo = transform.Find("objInfo/PlayerDemo").GetComponent<PlayerDemo>();
		playerDemo.OpenGui(rank.uid, rank.arrayDresses);
		
		UIButton btn = EnjoyGameObject.GetComponent<UIButton>(gameObject, "BtnVisit");
		if(isVisit && rank.uid != Member.myMember.uid){
			btn.gameObject.SetActive(true);
			EventDelegate.Add(btn.onClick, ClickVisit, false);
		    UILabel btnLabel = EnjoyGameObject.GetComponent<UILabel>(btn.gameObject, "LabelVisit");
		    btnLabel.text = AllTag.ButtonVisit;
		}else{
			btn.gameObject.SetActive(false);
		}		
	}
}
