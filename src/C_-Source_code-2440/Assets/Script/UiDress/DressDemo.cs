/*
 * One item tile in the dressing screen. OpenGui fills it from a BaseDress record (name, preview
 * picture, value) and hooks the button click. A click either toggles the item in the shared
 * UiDress.arrayDresses list or, in delete mode, asks for confirmation before throwing one away.
 * UpdateSelected recomputes the grey worn mask from that list, and UpdateMode shows the red
 * overlay only in delete mode.
 */
using UnityEngine;

public class DressDemo : MonoBehaviour
{
	// 已穿的遮罩灰色
	private UITexture Selected;
	// 物品属性
	private BaseDress dressData;
	// 删除状态下显示的红色提示
	private UITexture ModeDelete;
	private UILabel LabelComfortable;

	// 图片,要执行更换操作
	private Texture2D demoImg;

	void Start ()
	{	
	}

	// Update is called once per frame
	void Update ()
	{
	}

	/**
	 * 打开界面
	 * @param dressData 装扮物品数据
	 * */
	public void OpenGui (BaseDress dressData)
	{
		this.dressData = dressData;
		gameObject.name = dressData.pageTag + "_" + dressData.id;
		// 产品，要卸载旧的图片
		EnjoyAsset.DestroyTexture (demoImg);
		demoImg = EnjoyAsset.GetDemoPictureById ("DRESS", dressData.id);
		// 图片
		UITexture textureDemo = EnjoyGameObject.GetComponent<UITexture> (gameObject, "Picture");
		textureDemo.mainTexture = demoImg;
		// 物品名称
		UILabel labelItemName = EnjoyGameObject.GetComponent<UILabel> (gameObject, "LabelItemName");
		labelItemName.text = dressData.name;
		// 遮罩灰色
		Selected = EnjoyGameObject.GetComponent<UITexture> (gameObject, "Selected");
		//物品已选中
		UpdateSelected ();
		
		// 删除状态下显示的红色提示
		ModeDelete = EnjoyGameObject.GetComponent<UITexture> (gameObject, "ModeDelete");
		LabelComfortable = EnjoyGameObject.GetComponent<UILabel> (ModeDelete.gameObject, "LabelComfortable");
		LabelComfortable.text = dressData.value.ToString ();
		ModeDelete.gameObject.SetActive (false);
		// 绑定单击
		UIButton BtnDressDemo = GetComponent<UIButton> ();
		EventDelegate.Add (BtnDressDemo.onClick, ClickDress);
	}
	
	/**
	 * 单击装扮物品
	 * */
	private void ClickDress ()
	{
		completeLoad ();
	}
	
	/**
	 * 讲自己加入穿戴
	 * */
	private void completeLoad ()
	{
		switch (UiDress.uiDress.modeNow) {
		case "BtnModeDress":
			// 普通模式出现摆设物品会失灵
			if (Selected.enabled) {
				// 是选中状态，讲自己脱掉
				EnjoySound.AddSound (EnjoySound.SoundType.SoundUi, "SP_UI_Back_button");
				// ====================属于数据部分====================
				UiDress.arrayDresses = BaseDress.RemoveDress (UiDress.arrayDresses, dressData);
			} else {
				// 不是选中状态，讲自己穿上
				EnjoySound.AddSound (EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button");
				// ====================属于数据部分====================
				UiDress.arrayDresses = BaseDress.AddDress (UiDress.arrayDresses, dressData);
			}
			// 如果有宠物在桌面上，也要变
			if (Player.myPlayer != null) {
				// 桌面上的人物
				RoleShot.roleShot.UpdateDresses (UiDress.arrayDresses);
			}
			// 对自己分页里的所有脱/穿按钮进行状体刷新
			UiDress.uiDress.UpdateListSelected ();
			// This mode only raises the flag; unlike deletion, it calls no Save2DB method.
			UiDress.isNeedSave = true;
			break;
		case "BtnModeDelete":
			EnjoySound.AddSound (EnjoySound.SoundType.SoundUi, "SP_UI_Back_button");
			// 弹出提示
			string msg = AllTag.MessageDelItemInfo.Replace ("#name#", dressData.name);
			// UiType是"DRESS,11",请看Storage道具扣除部分
			string UiType = "DRESS," + dressData.id;
			UiPopMsg.uiPopMsg.PopBuyAsk (AllTag.MessageDelItem, msg, UiType, AllTag.ButtonOK, AllTag.ButtonCancel, null, ConfirmDeleteDress);
			break;
		}
	}
	
	/**
	 * 确认扔掉装扮物品
	 * */
	private void ConfirmDeleteDress (int sel)
	{
		// Only choice 1 acts. Any other value leaves storage and the worn list unchanged.
		switch (sel) {
		case 1:
			// 改变服装是否已穿状态
			if (Selected.enabled) {
				// A worn item is taken off first, so the worn list does not keep naming an item
				// that is being thrown away.
				UiDress.arrayDresses = BaseDress.RemoveDress (UiDress.arrayDresses, dressData);
			}
			// 丢弃装扮物品，
			Storage.AddStorage ("DRESS", dressData.id, -1);
			// 发送协议给服务器
			JSONObject arrayDressingInfo = new JSONObject (JSONObject.Type.ARRAY);
			JSONObject DressingInfo = new JSONObject (JSONObject.Type.OBJECT);			// 第一个装扮物品
			DressingInfo.AddField ("itemType", "DRESS");
			DressingInfo.AddField ("itemId", dressData.id);
			DressingInfo.AddField ("addCount", -1);
			arrayDressingInfo.Add (DressingInfo);
			Save2DB.SaveDressing ("DressDelete", arrayDressingInfo, UiDress.uiDress.CompletedSaveDressing);
			break;
		}
	}
	
	/**
	 * 更新是否已经穿或脱下了装扮物品
	 * */
	public void UpdateSelected ()
	{
		Selected.enabled = BaseDress.IsDressing (UiDress.arrayDresses, dressData.pageTag, dressData.id);
	}
	
	/**
	 * 切换模式
	 * @param mode 新的模式
	 * */
	public void UpdateMode (string mode)
	{
		// 如果删除模式，则显示红色的提示
		ModeDelete.gameObject.SetActive (mode == "BtnModeDelete");
	}
	
	/**
	 * 销毁
	 * */
	void OnDestroy ()
	{
		// Releases the preview when the tile is destroyed, matching the release done in OpenGui.
		EnjoyAsset.DestroyTexture (demoImg);
	}
}
