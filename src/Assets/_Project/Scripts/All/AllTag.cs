/*
 * Holds a large set of display strings as public static fields and fills them at runtime from an
 * XML document whose root element is AllTag. LoadXml gets the text asset either through
 * Resources.Load or through EnjoyAsset, parses it, and walks the root's child elements. Each
 * element's text, with typed backslash-n pairs turned into line breaks, goes into the field whose
 * name equals the element's name. A field stays null until LoadXml has run and for any name the
 * document lacks, so readers must wait until loading is done. GetGroupName and GetGroupNameById
 * turn a group text key or a numeric group id into one of the loaded MissionSweetyType strings.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

    /// <summary>
    /// Not declared static, yet every member is static, so the whole process shares one set of
    /// strings and a second LoadXml call changes them for every reader at once.
    /// </summary>
    public class AllTag
    {
        /// <summary>
        /// Like every string field below, this starts as null and is set only by LoadXml when an
        /// element named exactly GameName sits directly under the root. The trailing comment shows
        /// sample text; the live value is whatever the XML holds.
        /// </summary>
        public static string GameName;                          //"Cookie";
        /// <summary>
        /// The XML element must be spelled ParmaterNameAP, exactly as the field is, because the
        /// loader compares names literally and skips any name it does not know, which would leave
        /// this null.
        /// </summary>
        public static string ParmaterNameAP;                    //"AP"
        public static string ParmaterNameGem;                   //"魔法幣"
        public static string ParmaterNameCoin;                  //"金幣"
        /// <summary>
        /// Same rule as the other ParmaterName fields: the element name must keep this spelling,
        /// and an element that is present but empty gives an empty string instead of null.
        /// </summary>
        public static string ParmaterNameComfortable;           //"舒適度"
        public static string ParmaterNameVitality;              //"心智值"
        /// <summary>
        /// ButtonCancel and ButtonOK load from separate elements, so a dialog that needs both stays
        /// half-labelled if only one element is in the file.
        /// </summary>
        public static string ButtonCancel;                      //"取消"
        public static string ButtonOK;                          //"確定"
        public static string ButtonLogin;                       //"登入"
        public static string ButtonAdToPk;                      //"取得畫廊的廣告入場卷"
        public static string ButtonFinishBattle;                //"完成遊戲"
        /// <summary>
        /// ButtonYes and ButtonNo load from their own elements, apart from ButtonOK and
        /// ButtonCancel, so the two pairs can hold different wording.
        /// </summary>
        public static string ButtonYes;                         //"Yes"
        public static string ButtonNo;                          //"No"
        public static string ButtonItemReturn;                  //"退貨"
        public static string ButtonDecoration;                  //"裝潢"
        /// <summary>
        /// The element name must be spelled ButtonDelFuniture, as the field is; a differently
        /// spelled element is ignored without any warning.
        /// </summary>
        public static string ButtonDelFuniture;                 //"拆裝"
        public static string ButtonInviteFriend;                //"發送邀請"
        public static string ButtonBeFriend;                    //"交個朋友"
        public static string ButtonVisit;                       //"拜訪"
        public static string ButtonCancelInvite;                //"取消邀請"
        public static string ButtonRejectFriend;                //"拒絕好友"
        public static string ButtonSearch;                      //"搜尋好友"
        public static string ButtonReply;                       //"回覆訊息"
        /// <summary>
        /// The space before the semicolon has no effect; the switch case ButtonReward still assigns
        /// this field.
        /// </summary>
        public static string ButtonReward ;                     //"領取獎勵"
        public static string ButtonRewarded;                    //"已領取"
        public static string ButtonFinished;                    //"已完成"
        public static string ButtonNotFinished;                 //"尚未完成"
        public static string ButtonClear;                       //"清除文字"
        public static string ButtonContinueBattle;              //"繼續遊戲"
        public static string ButtonBattleBackRoom;              //"回到小屋"
        public static string ButtonLink;                        //"前往"
        public static string ButtonReconnect;                   //"重新連線"
        /// <summary>
        /// ButtonGiftReLogin and MsgReLoginCheck show the same sample text but load from two
        /// different elements, so changing one in the XML leaves the other as it was.
        /// </summary>
        public static string ButtonGiftReLogin;                 //"回到登入前的畫面";
        public static string ButtonGoUiGift;                    //"返回禮物頁"
        public static string ButtonGoGacha;       	            //"獲得更多扭蛋"
        public static string ButtonExtendStrg;                  //"隨身碟擴充"
        /// <summary>
        /// Assigned by the ButtonGiftSent case, which carries its own note in the loader; nothing
        /// else writes it.
        /// </summary>
        public static string ButtonGiftSent;                    //"一同贈送"
        public static string MsgLoginReward;                    //"登入獎勵"
        public static string MsgLoginDayReward;                 //"連續登入獎勵";
        public static string MsgReLoginCheck;                   //"回到登入前的畫面"
        public static string MsgOvenLvUp;                       //"烤爐升級";
        public static string MsgAP;                             //"AP";
        public static string MsgOvenLV;                         //"烤爐LV";
        /// <summary>
        /// The sample holds a long sentence with numbers in it; the loader copies those digits as
        /// plain text, and nothing here computes or checks them.
        /// </summary>
        public static string MsgReapTimeExpired;                //"配方在顯示結束時間後 24 小時內尚未上架，該品烘培機會以配方的 35% 作為配方興趣度，並納為烘培機會機制特別穿搭活動的參考依據之一。";
        public static string MsgRecipeReward;                   //"第一次完成配方的訂單獎勵可重複領取";
        /// <summary>
        /// A short label loaded like the rest; because it is a string, any number shown next to it
        /// has to come from elsewhere.
        /// </summary>
        public static string MsgMAX;                            //"Max"
        public static string MsgCookieEmpty;                    //"沒有餅乾可以吃"
        public static string MsgCookieChange;                   //"換餅乾"
        public static string MsgCookieEat;                      //"吃餅乾"
        /// <summary>
        /// The %d placeholder comes through loading unchanged, because LoadXml rewrites only
        /// backslash-n. The code that shows this text must put the day count in itself;
        /// string.Format would not fill %d because it only knows {0}-style slots.
        /// </summary>
        public static string MsgLoginTimeDay;                   //"離上次登入過了%d天"
        /// <summary>
        /// Same handling as MsgLoginTimeDay: the hour count replaces %d only if the reader
        /// substitutes it, and the loader does no formatting.
        /// </summary>
        public static string MsgLoginTimeHour;                  //"離上次登入過了%d小時"
        /// <summary>
        /// The minute variant of the login-time messages; like the day and hour versions, its %d
        /// reaches the reader untouched.
        /// </summary>
        public static string MsgLoginTimeMinute;                //"離上次登入過了%d分鐘"
        public static string MsgLoginTimeOnline;                //"剛才還在線上!?"
        /// <summary>
        /// The sample contains a backslash-n; typed that way in the XML it becomes a real line
        /// break when loaded. The numbered %1 and %2 markers wrapped in !!d!! pass through
        /// unchanged for the reader to fill.
        /// </summary>
        public static string MsgHungryTip;                      //"表示隨身碟開始不足或者已經沒有多少可用空間了\n■你的隨身碟還能再接受%2!!d!!次烘培訂單或%1!!d!!個餅乾\n請至倉庫裡尋找紫色愛心餅乾，並存入隨身碟中"
        /// <summary>
        /// The sample starts in the middle of a marker; the loader does not check placeholders, so
        /// any marker text in the element reaches the reader exactly as typed.
        /// </summary>
        public static string MsgHungryHour;                     //!!d!!小時後%0!!d!!分";
        /// <summary>
        /// Loaded as plain text; any !!d!! marker in it is left for the reader to replace.
        /// </summary>
        public static string MsgHungryMinute;                   //!!d!!分；
        /// <summary>
        /// Loaded as plain text like the hour and minute parts; the three are separate elements and
        /// can be edited on their own.
        /// </summary>
        public static string MsgHungrySecond;                   //!!d!!秒；
        public static string MsgNewhandTitle;                   //"新手教學";
        public static string MsgMasterGiftSent;                 //"贈品已送出，並恭喜您成功出嫁！";
        /// <summary>
        /// The sample shows spaces around a backslash-n; they stay in the loaded string, so the
        /// line break comes with a space on each side unless the XML leaves them out.
        /// </summary>
        public static string MsgExitGame;                       //"要收拾遊戲了 \n 確認是否要離開現在的訂單？";
        /// <summary>
        /// Sample text is split across lines with backslash-n, which becomes real line breaks on
        /// load.
        /// </summary>
        public static string MsgExitMasterGift;                 //"要收拾遊戲了\n確認是否要領取禮物等級與烤爐等級？"
        public static string MsgExitStorageSubmit;              //"要收拾遊戲了 \n 確認是否要上傳積分？";
        public static string MsgChatroomClose;                  //"要收拾遊戲了 \n點『確認』後將離開此聊天室。";
        public static string MsgLoginEmpty;                     //"登入已逾時，請重新連線後再進入遊戲";
        /// <summary>
        /// LoadingAssetbundle and LoadingActivities are filled only by LoadXml, so code that reads
        /// them before loading has finished gets null.
        /// </summary>
        public static string LoadingAssetbundle;                //"讀取資料中...";
        public static string LoadingActivities;                 //"遊戲準備中...";
        /// <summary>
        /// A multi-line sample; each typed backslash-n becomes a line break, so the number of lines
        /// shown follows the XML text.
        /// </summary>
        public static string StorageSubmitContent;              //"恭喜您獲得了服務六成熟之評價\n現在可選擇上傳積分或留待下一次\n準備挑戰。";
        /// <summary>
        /// The sample ends with a colon and no value; the number shown after it is not part of this
        /// string.
        /// </summary>
        public static string StorageSubmitNowscore;             //"隨身碟熟成積分：";
        public static string StorageSubmitBasescore;            //"贈品積分：";
        public static string StorageSubmitBonus;                //"獎勵積分：";
        /// <summary>
        /// StorageSubmitBtnNext and StorageSubmitBtnSubmit come from separate elements and can be
        /// filled apart.
        /// </summary>
        public static string StorageSubmitBtnNext;              //"下一次上傳";
        public static string StorageSubmitBtnSubmit;            //"上傳積分";
        public static string StorageSubmitMsgSubmit;            //"達到服務六成熟之評價，現在可選擇上傳積分或留待下一次準備挑戰。";
        public static string StorageSubmitSubject;              //"上傳積分";

        /// <summary>
        /// MainCreateRole fields start a block filled from elements of the same names; their
        /// position in the XML file does not matter.
        /// </summary>
        public static string MainCreateRoleSubject;             //"請為角色命名";
        public static string MainCreateRoleTip;                 //"小提醒：";
        /// <summary>
        /// MainCreateRoleFamily and MainCreateRoleName show the same sample but load from two
        /// different elements, so the two hints can differ.
        /// </summary>
        public static string MainCreateRoleFamily;              //"最多兩個字";
        public static string MainCreateRoleName;                //"最多兩個字";
        public static string MainCreateRoleRandom;              //"亂數命名";
        public static string MainCreateRoleResume;              //"重新設定";
        /// <summary>
        /// The sample states a rule for the name input; this field only holds the message text, and
        /// nothing in this class checks the input.
        /// </summary>
        public static string MainCreateRoleMsgSpace;            //"一定要輸入姓名";

        public static string MainButtonRecruit;                 //"邀請碼"
        public static string MainRecruitSubjectIn;              //"輸入邀請碼"
        public static string MainRecruitSubjectOut;             //"邀請碼管理"
        /// <summary>
        /// A long tip loaded as one string; line breaks appear only where the XML has typed
        /// backslash-n pairs.
        /// </summary>
        public static string MainRecruitInTip;                  //"請先輸入好友給於您的邀請碼，點選「兌換禮物」以領取邀請碼之贈品。"
        /// <summary>
        /// Contains a backslash-n in the sample, which the loader turns into a line break.
        /// </summary>
        public static string MainRecruitOutTip;                 //"目前此區城鎮邀請碼剩餘可兌次數\n將告知至六份成熟呦，請妥善保管唷！"
        public static string MainRecruitCode;                   //"代號"
        public static string MainRecruitPassword;               //"密碼"
        public static string MainRecruitInputError;             //"請輸入代碼及密碼"
        /// <summary>
        /// The length rule in the sample is text only; the loader does not check any code's length.
        /// </summary>
        public static string MainRecruitLength;                 //"6 個英文或數字"
        public static string MainRecruitContent;                //"快到有炸彈物品才能挑戰三段炸彈，取得勳章才可挑選新摸樣呢!"
        public static string MainRecruitSaveSubject;            //"成功兌換"
        /// <summary>
        /// The element must be named MainRecruitSaveConetnt, with this spelling; an element spelled
        /// with Content would be skipped and leave this null.
        /// </summary>
        public static string MainRecruitSaveConetnt;            //"已兌換邀請碼的禮物，禮物請到禮物列表查看領取。"
        public static string MainRecruitFailSubject;            //"兌換失敗"
        /// <summary>
        /// Pairs with MainRecruitFailSubject; both are separate elements, so a missing one leaves
        /// only that half null.
        /// </summary>
        public static string MainRecruitFailContent;            //"沒有該邀請碼或是邀請碼次數已經用完。"

        public static string PlayerNormalMsgResetSubject;       //"次數恢復"
        public static string PlayerNormalMsgResetContent;       //"下次可挑戰秘密登峰的時間："
        /// <summary>
        /// The sample contains a question mark in place of a symbol; the loader copies whatever
        /// characters the XML holds, decoded from entities, and adds no symbol of its own.
        /// </summary>
        public static string PlayerNormalMsgResetGem;           //"使用390?購買一次登峰的機會，單曲日挑戰次數上限"
        public static string PlayerNormalMsgResetTicket;        //"前往途中的畫廊取得入場卷，單曲日挑戰次數上限"

        /// <summary>
        /// PlayerHome fields form a group filled from like-named elements; the Choise spelling in
        /// the later names must match the XML exactly.
        /// </summary>
        public static string PlayerHomeRoleSubject;             //"點選良士，更換服裝";
        /// <summary>
        /// The sample comment has no closing quote; that has no effect, since only the XML element
        /// provides the value.
        /// </summary>
        public static string PlayerHomeRoleContent;             //"良士身上或背包中的所有物品都轉為色彩;
        public static string PlayerHomeChoiseSubject;           //"點選衣物，更換穿搭";
        public static string PlayerHomeChoiseContent;           //"衣物欄和背包內的物品轉為涼悅的配色;
        public static string PlayerHomeFunctionSubject;         //"選擇活動主場景";
        public static string PlayerHomeFunctionHouse;           //"良士";
        public static string PlayerHomeFunctionTown;            //"城鎮";
        public static string PlayerHomeFunctionFriend;          //"好友";
        /// <summary>
        /// The level numbers in the sample are plain text; no threshold in code is taken from this
        /// string.
        /// </summary>
        public static string PlayerHomeCantChoise;              //"從6份熟成提升到9份熟成開放";
        public static string AlbumSubject;                      //"活動相簿";
        /// <summary>
        /// AlbumPage1 to AlbumPage3 are three independent elements; the loader does not number them
        /// or create more pages.
        /// </summary>
        public static string AlbumPage1;                        //"7月";
        public static string AlbumPage2;                        //"8月";
        public static string AlbumPage3;                        //"9月";

        public static string GiftSubject;                       //"禮物清單";
        public static string GiftListSubject;                   //"禮物一覽";
        /// <summary>
        /// Loaded as one string; the length of the text does not affect loading.
        /// </summary>
        public static string GiftSubCount;                      //"按下箭頭按鈕，即可查看您的禮物詳情";
        public static string GiftBtnAcceptAll;                  //"全部領取";
        /// <summary>
        /// GiftBtnAcceptAll and GiftBtnAcceptAllMat are separate keys, so both elements are needed
        /// for both buttons to have text.
        /// </summary>
        public static string GiftBtnAcceptAllMat;               //"領取素材";
        public static string GiftBtnAccept;                     //"領取";
        public static string GiftMsgSubject;                    //"謝謝光臨";
        /// <summary>
        /// The sample has a space before its backslash-n; that space stays in the loaded string.
        /// </summary>
        public static string GiftMsgContent;                    //"暫時沒有禮物呦。 \n點『烘焙』去賺取更多禮物吧。";
        /// <summary>
        /// The sample ends with a trailing space, which the loader keeps because it copies
        /// InnerText without trimming.
        /// </summary>
        public static string GiftMsgExpire;                     //"已過期無法領取 ";
        public static string GiftMsgEmpty;                      //"目前沒有任何禮物";
        /// <summary>
        /// Loaded as plain text; the rule it states is not checked anywhere in this class.
        /// </summary>
        public static string GiftLoginChainMsg;                 //"登入連鎖必須大於基本獎勵";

        /// <summary>
        /// DecorationSuitable and DecoSuitableTipMsg have different name stems; each needs its own
        /// element with exactly that name.
        /// </summary>
        public static string DecorationSuitable;                //"裝飾品適合掛在工作間的哪裡";
        public static string DecoSuitableTipMsg;                //"僅限擺放裝飾品和家俱";
        public static string DecorationStorage;                 //"收納系統";
        /// <summary>
        /// The DecoSaveSubject case in the loader carries its own note; this field is set only
        /// there.
        /// </summary>
        public static string DecoSaveSubject;                   //"存檔";
        public static string DecoSaveContent;                   //"請問你是不是真的滿意此次布置?";

        /// <summary>
        /// MasterMsgNoApSubject and ItemMsgNoGemSubject show the same sample but are separate keys,
        /// each loaded on its own.
        /// </summary>
        public static string MasterMsgNoApSubject;              //"魔法幣不足";
        public static string MasterMsgNoApContent;              //"魔法幣不足，無法重啟訂單。";

        public static string BattleSubject;                     //"烘焙歷程畫廊";
        public static string BattleAutoPKMsg;                   //"系統自動為您取消烘焙";
        public static string BattleButtonChallenge;             //"開啟烘焙歷程畫廊";
        public static string BattleRewardListTitle;             //"結算獎勵";
        public static string BattleBtnIllustrate;               //"遊戲說明";
        /// <summary>
        /// No quotes in the sample comment; the field is still filled from the BattleBtn element
        /// like any other.
        /// </summary>
        public static string BattleBtn;                         //再玩一次;
        public static string BattleAuto;                        //"滿積分時重新開啟";
        /// <summary>
        /// A sample built from placeholder letters; the real text is whatever the BattleRewardMsg
        /// element holds.
        /// </summary>
        public static string BattleRewardMsg;                   //"ＯＯＸＸＯＯＸＸＯ";
        public static string BattleBigWinCombo;                 //"大贏特贏";
        /// <summary>
        /// The backslash-n in the sample turns into a line break, and the surrounding spaces stay.
        /// </summary>
        public static string BattleQuitGame;                    //"要收拾遊戲了 \n確認是否要結束接下來的連線 ？";
        /// <summary>
        /// The time range in the sample is text only; this class does not measure or enforce any
        /// wait.
        /// </summary>
        public static string BattleQuitGameTip;                 //"結束遊戲約需 0-14 秒時間讓玩家回到快取畫面。";
        public static string BattleContinuTip;                  //"現在離開會導致網路連線錯誤";
        public static string TimeupSubject;                     //"倒數結束";
        public static string BattleGotoStore;                   //"逛逛商店吧！";
        public static string BattleSubPlayerList;               //"玩家排行榜";

        /// <summary>
        /// The XML element must be spelled RecipeListSubjct, as the field is, or the field stays
        /// null.
        /// </summary>
        public static string RecipeListSubjct;                  // 配方清單;
        public static string RecipeMsgAddToBake;                // 將此配方加入烤爐開始烘焙;
        /// <summary>
        /// The bracketed color tags in the sample are stored as they are; LoadXml does no markup
        /// processing, so whatever draws the text has to understand them.
        /// </summary>
        public static string RecipeMsgBake;                     // "[993c33]你有配方可製作[-]，快至烤爐烘焙吧!";
        /// <summary>
        /// Spelled RecipeInfoSubjct, like RecipeListSubjct; the element name has to match this
        /// spelling.
        /// </summary>
        public static string RecipeInfoSubjct;                  //李蕾設定表等級詳情
        public static string RecipeInfoList;                    //"商品等級提升"

        /// <summary>
        /// RecipeListTitle and RecipeLearnTotal are filled by their own cases, placed in the loader
        /// among the other recipe keys.
        /// </summary>
        public static string RecipeListTitle;                  // 累積配方數        
        public static string RecipeLearnTotal;                 // 找到配方總數
        public static string BaketMsgStartBake;                // "嘿！要幫我烘烤嗎?";
        /// <summary>
        /// The sample is empty. An element with no text loads as an empty string, which differs
        /// from the null left when the element is missing altogether.
        /// </summary>
        public static string BaketMsgSkill;                    // "";
        /// <summary>
        /// The BaketMsg names keep this spelling in the XML; numbers in the sample are text only
        /// and set no limit in code.
        /// </summary>
        public static string BaketMsgBubbleFull;               // "單口味最多六朵泡泡喔，先失敗才會開始成功烘培喔！";
        public static string BaketMsgTypeFull;                 // "側邊口味最多三種，先失敗才會開始成功烘培喔！";
        public static string BaketMsgAddTip;                   // "加入試一個別的口味吧";

        public static string BaketSpecialMsgTip;               //"替換掉原來的配方";
        /// <summary>
        /// BaketSpecialMsgTip1 and Tip2 hold two pieces of one sentence; the loader keeps them
        /// apart, and any joining is left to the reader.
        /// </summary>
        public static string BaketSpecialMsgTip1;              //"烘焙中的配方暫時會因此變得",未知
        /// <summary>
        /// The sample contains empty corner brackets; the loader does not fill them, so whatever
        /// goes between them must be inserted by the reader.
        /// </summary>
        public static string BaketSpecialMsgTip2;              //"口味，協助「」";
        public static string BaketSpecialLockTip;              //"請先到烘焙機會排行榜更新再嘗試";

        /// <summary>
        /// Spelled PlayerInfoSubjct; the element must match exactly.
        /// </summary>
        public static string PlayerInfoSubjct;                  //"隨身碟性格詳情";
        public static string RecipeUpMessage;                   //"配方升級提示";
        public static string RecipeSubRecipeMessage;            //"配方分支提示";
        public static string RecipeThirdStarMessage;            //"配方三星提示";

        // 挑戰者契約
        public static string MissionSubject;                    //"訂單";
        /// <summary>
        /// The Mission fields form the largest block; each is filled by a case of the same name,
        /// and the blank line above has no effect on loading.
        /// </summary>
        public static string MissionSubmitSelected;             //"交貨選項";
        public static string MissionButtonSubmit;               //"交貨";
        public static string MissionButtonGiveup;               //"放棄挑戰";
        public static string MissionButtonPass;                 //"挑戰無盡";
        public static string MissionButtonFail;                 //"繼續烘烤";
        public static string MissionButtonPay;                  //"訂金";
        /// <summary>
        /// MissionMsgGetRecipe, GetMission and GetMaterial each carry one %d; the loader leaves it
        /// for the reader to replace with a count.
        /// </summary>
        public static string MissionMsgGetRecipe;               //"獲得配方卡 %d";
        public static string MissionMsgGetMission;              //"獲得懸賞卡 %d";
        public static string MissionMsgGetMaterial;             //"獲得素材卡 %d";
        /// <summary>
        /// Holds %s followed by %d in the sample, so a reader substituting by hand must fill the
        /// text first and the number second; the loader does neither.
        /// </summary>
        public static string MissionMsgGetOthers;               //"與%s愉快交易 %d";
        public static string MissionMsgGiveUp;                  //"尚未成功交貨幣數不退回";
        /// <summary>
        /// Another %d message; only the backslash-n rule is applied on load.
        /// </summary>
        public static string MissionMsgFinish;                  //"獲得魔法幣 %d";
        public static string MissionMsgNoLove;                  //"愛心被你扣光了 獎勵剩這樣 請加油吧!";
        public static string MissionMsgNotReady;                //"換新的挑戰玩法獲得獎勵吧";
        public static string MissionMsgNoCookieSubject;         //"愛心用盡了!!";
        public static string MissionMsgNoCookieContent;         //"不夠用時 記得可以向夥伴們分享份量增加體力呦~";
        public static string MissionMsgLeveUpSubject;           //"升級系統";
        /// <summary>
        /// The amount in the sample is text; the real level-up condition is not read from this
        /// string. The backslash-n becomes a line break.
        /// </summary>
        public static string MissionMsgLeveUpContent;           //"累積金幣到10000後就可以升級了呦！升等後\n挑戰樂趣會讓你停不下來呦！";
        public static string MissionButtonLevelUp;              //"升級";
        public static string MissionStatusFail;                 //"未完成";
        /// <summary>
        /// MissionRequireIdReplace1 to 3 are three separate elements; the loader does not relate
        /// them to any id.
        /// </summary>
        public static string MissionRequireIdReplace1;          //"前往回到小屋";
        public static string MissionRequireIdReplace2;          //"前用烤爐";
        public static string MissionRequireIdReplace3;          //"治療缺乏反轉的缺憾";
        /// <summary>
        /// MissionSweetyType1 to 6 are what GetGroupName and GetGroupNameById return. If LoadXml
        /// has not set one, those methods return null for the matching group, not string.Empty.
        /// </summary>
        public static string MissionSweetyType1;                //"香料類";
        public static string MissionSweetyType2;                //"堅果類";
        public static string MissionSweetyType3;                //"水果類";
        public static string MissionSweetyType4;                //"其他";
        public static string MissionSweetyType5;                //"海洋";
        /// <summary>
        /// MissionSweetyType6 is the only type that both GetGroupName and GetGroupNameById return
        /// for their sixth, special group, so leaving its element out affects both.
        /// </summary>
        public static string MissionSweetyType6;                //"奇幻";
        public static string MissionFinalSubject;               //"已完成所有挑戰";
        public static string MissionFinalContent;               //"繼續挑戰以取得勳章";
        /// <summary>
        /// The MissionGoTo fields are short labels loaded one by one; several share sample text,
        /// such as MissionGoToVisit and ButtonBattleBackRoom, but each comes from its own element.
        /// </summary>
        public static string MissionGoToBake;                   //"夥伴";
        public static string MissionGoToBattle;                 //"挑戰";
        public static string MissionGoToMassage;                //"畫廊";
        public static string MissionGoToStorage;                //"倉庫";
        public static string MissionGoToItem;                   //"商店";
        public static string MissionGoToMission;                //"前一個挑戰";
        public static string MissionGoToAcceptTest;             //"烘培";
        public static string MissionGoToAcceptGuest;            //"訪問";
        public static string MissionGoToOvenUnlock;             //"開啟";
        public static string MissionGoToOvenLevelUp;            //"升級";
        public static string MissionGoToMyRoom;                 //"小屋";
        public static string MissionGoToBakeRoom;               //"訂單";
        /// <summary>
        /// MissionGoToChangeCookie and MissionGoToEdit show the same sample and still load from two
        /// elements.
        /// </summary>
        public static string MissionGoToChangeCookie;           //"修改";
        public static string MissionGoToVisit;                  //"回到小屋";
        public static string MissionGoToDress;                  //"穿搭";
        public static string MissionGoToDeco;                   //"裝飾";
        public static string MissionGoToFriend;                 //"朋友";
        public static string MissionGoToEatCookie;              //"獲得";
        /// <summary>
        /// MissionGoToOvenUnlock and MissionGoToChoiseMaster share a sample text but stay separate
        /// keys.
        /// </summary>
        public static string MissionGoToChoiseMaster;           //"開啟";
        public static string MissionGoToEdit;                   //"修改";
        public static string MissionGoToTown;                   //"商店街";
        /// <summary>
        /// The MissionType labels are loaded as strings only; nothing in this class maps a mission
        /// type value to them.
        /// </summary>
        public static string MissionTypeMain;                   //"主線";
        public static string MissionTypeGuest;                  //"擺市集";
        public static string MissionTypeMaster;                 //"出嫁";
        public static string MissionTypeRecipe;                 //"配方";
        public static string MissionTypeSelect;                 //"角色";
        public static string MissionTypeDaily;                  //"日常";
        /// <summary>
        /// MissionTypeEvent's sample repeats MissionSubject's; both come from their own elements.
        /// </summary>
        public static string MissionTypeEvent;                  //"訂單";
        public static string MissionRewardSubject;              //"領取獎勵";
        public static string MissionDailyHour;                  //"小時";
        public static string MissionNoRecipeSubject;            //"配方清單空無一物";
        /// <summary>
        /// The sample contains subscript digit characters; they are copied as given, with no
        /// substitution.
        /// </summary>
        public static string MissionNoRecipeContent;            //"配方主要來自₁挑戰₂和烘焙₃挑戰無限是收集配方的好方法喔，試試看吧。";
        public static string MissionNoMasterQuestSubject;       //"城鎮的主要任務已經完成囉";
        public static string MissionNoMasterQuestContent;       //"可以在村子裡逛逛，或是城鎮完成其他訂單呦!";
        /// <summary>
        /// A plain message; the limit it mentions is not computed here.
        /// </summary>
        public static string MissionFull2Zero;                  //"重複任務完成超過上限，延續到隔日完成。";
        public static string MissionApFullSubject;              //"魔法幣已達上限";
        /// <summary>
        /// Pairs with MissionApFullSubject; the two load from separate elements.
        /// </summary>
        public static string MissionApFullContent;              //"升級魔法屋可提升魔法幣上限";

        //倉庫
        public static string StorageSubject;
        /// <summary>
        /// The Storage fields below have only short notes; their text, like the others, comes
        /// entirely from elements with the same names.
        /// </summary>
        public static string StorageSelectCount;                // 選擇材料個數
        public static string StorageSelectAll;                  // 營養
        public static string StorageSelectSummary;              // 累積量
        /// <summary>
        /// StoragePageAll and StoragePageSubspecies are tab labels taken from two elements.
        /// </summary>
        public static string StoragePageAll;                    // 第一頁                  
        public static string StoragePageSubspecies;             // 第二頁
        public static string StorageButtonSell;                 // 販賣按鈕
        public static string StorageMsgSellSubject;             // 銷售禮物標題
        public static string StorageMsgFull;                    // 禮物清單被禮物懸賞卡占滿時提示
        public static string StorageMsgGotoStorage;             // 請至隨身碟查看
        public static string StorageCookieCnt;                  // 餅乾數
        public static string StorageMaterialMax;                // 素材數
        public static string StorageMsgLast;                    // 這樣用愛心會被吃光光喲，收起來好嗎
        /// <summary>
        /// SubspeciesRate is filled by the case of the same name at the end of the storage group in
        /// the loader.
        /// </summary>
        public static string SubspeciesRate;                    //每個口味的好吃的程度提升

        //好友
        public static string FriendSubject;                     //"愛的小屋";
        /// <summary>
        /// The Friend fields are filled in the friend group of the loader; element order in the
        /// file does not matter.
        /// </summary>
        public static string FriendCount;                       //"好友數";
        public static string FriendExtend;                      //"繼續購買";
        public static string FriendSearchID;                    //"搜尋房號";
        /// <summary>
        /// The %d in the sample is left for the reader to replace with the id; the loader does not
        /// touch it.
        /// </summary>
        public static string FriendMyID;                        //"My ID：%d";
        public static string FriendIDCopy;                      //"複製成功";
        public static string FriendMsgInvite;                   //"送出好友邀請";
        public static string FriendMsgAccept;                   //"接受好友邀請";
        public static string FriendMsgCancelInvite;             //"取消好友邀請";   // 押下取消鍵時邀請未獲回應
        public static string FriendMsgInviteOrCancel;           //"是否要取消邀請？"; // 押下取消鍵時邀請已被回應
        public static string FriendMsgCancel;                   //"真的確認取消嗎？";
        public static string FriendMsgEatCookie;                //"禮物清單中有東西啦 領取吧！";
        /// <summary>
        /// FriendMsgEatAndInvite and ButtonBeFriend share a sample text but are separate keys.
        /// </summary>
        public static string FriendMsgEatAndInvite;             //"來交個朋友";
        public static string FriendMsgEatNotFriend;             //"來交個朋友一起完成烘焙之旅吧";
        public static string FriendVisitMsg;                    //"不要太久唷";
        public static string FriendMsgEmpty;                    //"不小心房號輸入錯誤";
        public static string FriendMsgDeleteInvite;             //"真的忍心讓他沮喪嗎？";
        public static string FriendMsgDeletePending;            //"取消對方的邀請";
        /// <summary>
        /// FriendInfoPending and FriendTagPending show the same sample and still come from two
        /// elements.
        /// </summary>
        public static string FriendInfoPending;                 //"邀請中";
        public static string FriendInfoInvite;                  //"接受邀請";
        public static string FriendTagFriend;                   //"好友";
        public static string FriendTagRecommend;                //"推薦";
        public static string FriendTagInvite;                   //"邀請";
        public static string FriendTagPending;                  //"邀請中";
        /// <summary>
        /// FriendSearchError and FriendMsgNotFind both mention entering a correct id; they are
        /// loaded apart and may differ.
        /// </summary>
        public static string FriendSearchError;                 // "要輸入正確的房號";
        public static string FriendMsgFriended;                 // "已經是好友了";
        public static string FriendMsgVisitCheck;               // "確認對方狀態";
        public static string FriendMsgIsVisit;                  // "「回到小屋」再利用「我的朋友」訪問";
        public static string FriendMsgNotFind;                  // "查無此人喔! 要輸入正確的房號";
        /// <summary>
        /// The friend count in the sample is text; no limit in code comes from this string.
        /// </summary>
        public static string FriendMsgInviteFull;               //"達13位好友上限，休息一下繼續找";
        //道具
        public static string ItemSubject;                       //";
        /// <summary>
        /// The Item fields are filled in the item group of the loader; ItemPage names label pages
        /// only as text.
        /// </summary>
        public static string ItemPageItem;                      //"道具";
        public static string ItemPageCoin;                      //"幣值區";
        public static string ItemPagePack;                      //"購物車";
        public static string ItemPageStorage;                   //"隨身碟擴充";
        public static string ItemPageChange;                    //"魔法公平交換區"
        public static string ItemButtonUse;                     //"使用";
        public static string ItemButtonBuy;                     //"向商店購買";
        public static string ItemMsgUseSubject;                 //"使用道具";
        public static string ItemMsgUseContent;                 //"請問您是否要立刻使用道具？";
        public static string ItemMsgNoPkTicketSubject;          //"沒有竸拍卷了";
        /// <summary>
        /// The sample comment has a mismatched closing mark; that has no effect, since the value
        /// comes only from the XML.
        /// </summary>
        public static string ItemMsgNoPkTicketContent;          //"請問您是否要至商店購物？；
        public static string ItemMsgNoApContent;                //"請問您是否要先消耗道具？";
        public static string ItemMsgSaveSuccess;                //"儲存成功";
        public static string ItemMsgUse;                        //"是否要使用道具";
        /// <summary>
        /// The number in the sample is text only; ItemMsgFriendFull and ItemExtendFriendFull are
        /// separate elements.
        /// </summary>
        public static string ItemMsgFriendFull;                 //"增加13位好友數量上限";
        public static string ItemExtendFriendFull;              //"好友數量已經最多10位了";
        public static string ItemMsgBuySubject;                 //"購買道具";
        /// <summary>
        /// The !\$! marker in the sample is copied as typed; the loader does nothing with dollar
        /// signs or exclamation marks.
        /// </summary>
        public static string ItemMsgBuyContent;                 //"請問您是否要購買 !\$!";
        /// <summary>
        /// Holds several !d!-style markers in the sample; all pass through loading unchanged for
        /// the reader to fill.
        /// </summary>
        public static string ItemMsgChangeContent;              //"請問您確認要用!!d!!擇一 兌換!d!!嗎?";
        public static string ItemMsgBuyPackContent;             //"請問您是否要購買此購物包?";
        public static string ItemMsgBuyPackRemark;              //"兩種禮物餅乾各一片";
        public static string ItemMsgNoCoinSubject;              //"金幣不足";
        public static string ItemMsgNoCoinContent;              //"您尚未擁有足夠的金幣\n您現在要購買金幣嗎?";
        public static string ItemMsgNoGemSubject;               //"魔法幣不足";
        public static string ItemMsgCannotChange;                //"兌換的魔法幣與金幣已超過上限";
        /// <summary>
        /// The comment shows two sample texts; only the ItemMsgNoGemContent element decides the
        /// loaded value.
        /// </summary>
        public static string ItemMsgNoGemContent;               //"魔法幣是遊戲中的付費幣值!";//"您尚未擁有足夠的魔法幣\n您現在要購買魔法幣嗎?";
        /// <summary>
        /// The backslash-n in the sample becomes a line break on load.
        /// </summary>
        public static string ItemMsgNoCoinWithDemo;             //"您尚未擁有足夠的金幣\n測試版本中無法購買金幣!";
        public static string ItemMsgCannotBuy;                  //"已擁有";
        /// <summary>
        /// The date in the loader's note on this case is a label only; the string itself is loaded
        /// the usual way.
        /// </summary>
        public static string ItemMsgHavePack;                   //"您目前已持有其中一個購物包，直到烤出點數後，方可再購買。";
        //烤箱
        public static string OvenMsgHighestSubject;             //"升級系統";
        /// <summary>
        /// The Oven fields are filled in the oven group; OvenMsgHighestSubject and
        /// OvenMsgLeveUpSubject share a sample but are separate keys.
        /// </summary>
        public static string OvenMsgHighestContent;             //"您的烤爐等級已經升滿了";
        public static string OvenMsgLeveUpSubject;              //"升級系統";
        public static string OvenMsgLeveUpTitle;                //"等級提升";
        /// <summary>
        /// Carries %d for a count that the reader must fill; the loader leaves it unchanged.
        /// </summary>
        public static string OvenMsgLeveUpCakeNum;              //"泡泡上限：%d個";
        /// <summary>
        /// Two typed backslash-n pairs in a row become two line breaks, leaving an empty line
        /// before the %d part.
        /// </summary>
        public static string OvenMsgLeveUpSize;                 //"戰鬥時的烤爐\n\n轉速：%d";
        public static string OvenMsgLeveUpContent;              //"你的等級已經提升了";
        public static string OvenMsgBakingSubject;              //"現在是關鍵時刻，請專心烘焙";
        /// <summary>
        /// OvenMsgBakingContent shows the same sample as OvenMsgLeveUpContent; both come from their
        /// own elements.
        /// </summary>
        public static string OvenMsgBakingContent;              //"你的等級已經提升了";
        public static string OvenMsgNoTurboSubject;             //"沒有狂人了";
        public static string OvenMsgNoTurboContent;             //"無法再開啟高轉速模式";
        //戳戳樂
        public static string TouchResultSubject;                //"因點擊次數過多，應遊戲公平考量已經過載";
        /// <summary>
        /// Three backslash-n pairs in the sample give four lines when loaded.
        /// </summary>
        public static string TouchResultContent;                //"為了也讓其他玩家增加\n抓娃娃的遊戲次數，\n目前抓娃娃\n會至一小時後重置！";
        public static string TouchBackSubject;		            //"抓到小可愛了";
        /// <summary>
        /// A tab comes before the comment in the source; it has no effect on the field.
        /// </summary>
        public static string TouchBackContent;		            //"讚啦～";
        //烘焙機會排行榜
        public static string RankMassageSubject;                //"烘焙機會排行榜";
        /// <summary>
        /// The RankMassage fields are filled in the ranking group; the Massage spelling must match
        /// the XML element names.
        /// </summary>
        public static string RankMassageMyScore;                //"我的積分";
        public static string RankMassageBestScore;              //"最佳積分";
        /// <summary>
        /// The sample starts with a backslash-n, so the loaded text would begin with a line break
        /// if the XML is typed the same way.
        /// </summary>
        public static string RankMassageMyTop;                  //\n我的名次";
        public static string RankMassagePlayerName;             //"玩家姓名";
        public static string RankMassageNextTime;               //"距下次媒體評價";
        public static string RankPageTotal;                     //"繼續擴大累積積分";
        public static string RankPageOnce;                      //"單次積分";
        public static string RankButtonRewardTop;               //"領取上個月獎勵";
        public static string RankRewardTopSubject;              //"恭喜";
        public static string RankRewardTopContent;              //"您在上個月榮登前10名寶座，請領取您本月之獎勵!";
        /// <summary>
        /// The sample shows \\$ inside exclamation marks; the loader copies backslashes and dollar
        /// signs as they are, apart from backslash-n pairs.
        /// </summary>
        public static string RankRewardNotTopContent;           //"恭喜我們的優秀騎士 !\\$! 榮登第一！";
        public static string RankTopRewardGift;                 //"區域榜首獎勵";
        public static string RankTargetCookie;                  //"請挑選一種口味送給";
        public static string RankTargetMassage;                 //"贈送巫女 : ";
        public static string MassageRewardSubject;              //"取得贈送封印石";
        public static string MassageRewardConfirmSubject;       //"捐贈確認";
        /// <summary>
        /// Carries %d, %s and %d in that order in the sample; a reader filling them by hand must
        /// keep that order, since the loader does no substitution.
        /// </summary>
        public static string MassageRewardConfirmContent;       //"捐贈%d送給%s，共%d巫女素材卡，確認是否要送出？";
        public static string MassageUseStorage;                 //"使用一張巫女素材卡，確認是否要送出？";
        public static string MassageNoMasterSubject;            //"提示";
        public static string MassageNoMasterContent;            //"目前沒有巫女可以贈送";
        //我的附近
        public static string RankPageTop;                       //"玩家一覽";
        /// <summary>
        /// The Rank fields from here on are filled in their own group in the loader, after the
        /// ranking group.
        /// </summary>
        public static string RankRewardTop;                     //"昨日的頭等獎：";
        public static string RankNowRange;                      //"現在的範圍：";
        public static string RankUpdateTime;                    //"更新時間";
        /// <summary>
        /// The \$ marker in the sample stays as typed; whatever fills in a name does so after
        /// loading.
        /// </summary>
        public static string RankAsk2PlaySubject;               //"要和\$來玩烘焙嗎？";
        /// <summary>
        /// The backslash-n splits the sample into two lines on load.
        /// </summary>
        public static string RankAsk2PlayContent;               //"請問您要和他合作烘焙嗎？\n若接受邀請後將直接進入該名玩家的工作室遊戲。";
        //每日Top3
        public static string TownTop3Subject;                   //"商店街的新鮮事";
        /// <summary>
        /// The TownTop3 fields are filled in their own group; the backslash-n in this sample
        /// becomes a line break.
        /// </summary>
        public static string TownTop3Content;                   //"今日商店街幾位很棒的玩家，\n與大家的烘焙訂單在等待您的協助";
        public static string TownTop3ButtonBless;               //"挑戰！";
        public static string TownTop3ButtonJealousy;            //"開始歸類商品";
        /// <summary>
        /// The %d is left for the reader to replace with a count.
        /// </summary>
        public static string TownTop3SaidContent;               //"你已經站在協助過 %d 次，請喝杯飲料休息再繼續；";
        public static string TownTop3BlessedSubject;            //"這個人好棒！";
        public static string TownTop3JealousSubject;            //"一起來烘焙吧！";
        //網路連線相關
        public static string SystemError;                       // 系統錯誤
        /// <summary>
        /// The System fields are filled in the network group near the end of the switch; a missing
        /// element leaves its field null.
        /// </summary>
        public static string SystemLoginFail;                   // 登入失敗
        public static string SystemParameterError;              // 輸入錯誤
        public static string SystemNetworkFail;                 // 網路異常
        public static string SystemConnectFailSubject;          // 連線失敗
        /// <summary>
        /// Spelled SystemConnectFailConetnt; the XML element must use this spelling or the field
        /// stays null.
        /// </summary>
        public static string SystemConnectFailConetnt;          // 點選連線將自動檢查網路
        public static string SystemDoubleLogin;                 // 重複登入警告
        public static string SystemMaintainSubject;             // 維護通知
        public static string SystemMaintainContent;             // 遊戲伺服器將於 上午 10點開始維護。\n維護時間預計1小時，造成不便造成不便，敬請見諒。
        public static string SystemBlockSubject;		        // 異常警訊
        /// <summary>
        /// Loaded like the rest; this class does not check the clock, it only stores the message.
        /// </summary>
        public static string SystemTimeError;                   //"請確認您的時間設定是否正確!!";
        public static string SystemRetryContent;                // 請重新連上網路或是詢問客服人員。
        public static string SystemAfterMaintainContent;        // 預計今日開始維護…15:40~17:00 維護完畢後請重新進入遊戲，以免造成不便，敬請見諒";
        /// <summary>
        /// Spelled SystemToLongContent; the element name must match exactly.
        /// </summary>
        public static string SystemToLongContent;               // 網路連線超過五分鐘，遊戲將自動決定是否該到時間結算。請重新連上網路或詢問客服人員。
        public static string SystemMassageTimeError;            // "警告！！您的系统时间错误有可能在连线时可能造成玩家登入随身碟失踪，请确认您的时间设定是否正确再重新开启游戏!!";
        /// <summary>
        /// If the XML value is typed with a doubled backslash before n, as in this sample, the
        /// replace matches only the last backslash and n, so one backslash stays in front of the
        /// line break.
        /// </summary>
        public static string SystemMassageEnding;               // "目前各週無限回合已全數排名結束 \\n進入 下週在來挑戰為止";

        //新手導引
        public static string NewHandMessageEndContent;          // "哇哇～就暫時到這邊了我的新夥伴";
        //小遊戲
        public static string MiniGameButtonMassage;             // "烘焙機會排行榜";
        /// <summary>
        /// MiniGameNameBattle and MiniGameNameMassage are filled in the mini game group.
        /// </summary>
        public static string MiniGameNameBattle;                // "主畫面（挑戰小遊戲）";
        public static string MiniGameNameMassage;               // "隨時更新";
        //真探（詢問）
        public static string PopMessageSubject;                 // "親愛的玩家";
        /// <summary>
        /// The sample comment has no closing quote; only the PopMessageContent element decides the
        /// value.
        /// </summary>
        public static string PopMessageContent;                 // "感謝您使用此款遊戲進行試玩。
        //問卷
        public static string SurveyMessageSubject;              // "填寫問卷";
        /// <summary>
        /// SurveyMessageSubject, SurveyMessageContent and SurveyButtonGo load from three separate
        /// elements.
        /// </summary>
        public static string SurveyMessageContent;              // "有好禮相送！";
        public static string SurveyButtonGo;                    // "前往問卷";
        //設定頁
        public static string SettingSubject;                     //"設定";
        /// <summary>
        /// The Setting fields are filled in the settings group; SettingChangeNameMsg1 to 4 are four
        /// pieces that the loader never joins.
        /// </summary>
        public static string SettingButtonChangeName;            //"改名";
        public static string SettingChangeNameMsgSubject;        //"改名區";
        public static string SettingChangeNameMsg1;              //"改名時需使用銅板，";
        public static string SettingChangeNameMsg2;              //"銅板數量：";
        public static string SettingChangeNameMsg3;              //"當改名數量：";
        public static string SettingChangeNameMsg4;              //"次";
        /// <summary>
        /// Holds only a label; the code value itself is not stored in this class.
        /// </summary>
        public static string SettingUserCode;                    //"預留必要查詢之唯一碼";
        public static string SettingVersion;                     //"版本";
        public static string SettingItemName;                    //"良士姓名：";
        public static string SettingItemTitle;                   //"持有勳章：";
        public static string SettingItemHello;                   //"解謎數量：";
        public static string SettingItemTown;                    //"所屬區域：";
        /// <summary>
        /// SettingItemTown and SettingItemTown2 are two separate elements with similar sample text.
        /// </summary>
        public static string SettingItemTown2;                   //"所屬城城鎮：";
        public static string SettingItemFriendCode;              //"邀請代碼";
        public static string SettingDefaultFriendCode;           //"預設目前尚無代碼";
        public static string SettingTitleSubject;                //"啊";
        public static string SettingNoTitleContent;              //"選的擁有稱號";
        public static string SettingInviteCodeError;             //"邀請碼錯誤";
        /// <summary>
        /// The \$ marker in the sample is copied unchanged; filling it is left to the reader.
        /// </summary>
        public static string SettingInviteCodeSuccess;           //"您與\$的長輩圖已完成，請至禮物一覽查看獎勵";
        public static string SettingInviteCodeInputed;           //"您目前已輸入過邀請碼";
        /// <summary>
        /// The length in the sample is text only; the loader checks no input length.
        /// </summary>
        public static string SettingInviteCodeMy;                //"請非虐待方式輸入英數 8碼";
        public static string SettingGotoInvite;                  //"請先至邀請碼作業再個人資訊";
        /// <summary>
        /// Loaded as one string; the wording is not checked here.
        /// </summary>
        public static string SettingMemberRecruit;               //"選擇此項目去到邀請碼頁面，如有输入也會出现";

        //訊息
        public static string MessagePurchaseIngift;             //"確定購買優惠";
        /// <summary>
        /// The Message fields are filled in the message group; their order there differs from the
        /// order here, which makes no difference.
        /// </summary>
        public static string MessageIAPLock;                    //"您已持有密寶盒或禮包，更新後請重新選擇開啟遊戲";
        public static string MessageComingSoonSubject;          //"敬請期待";
        public static string MessageComingSoonContent;          //"更多禮物登場中，準備上架…";
        public static string MessagePurchaseSuccessSubject;     //"儲值成功";
        public static string MessagePurchaseSuccessContent;     //"您已成功儲值";
        public static string MessagePurchaseFail;               //"購買失敗";
        /// <summary>
        /// The backslash-n splits the sample into two lines with spaces around the break.
        /// </summary>
        public static string MessageConnectStoreFail;           //"系統抵達終點站了，直接回主頁面進入你的 Cooking eCooking 隨身碟吧！ \n 遊戲結算中心";
        public static string MessageSubject;                    //"系統訊息";
        /// <summary>
        /// MessageRechargeSuccess and MessagePurchaseSuccessSubject share sample text but come from
        /// separate elements.
        /// </summary>
        public static string MessageRechargeSuccess;            //"儲值成功";
        public static string MessageReturnNull;                 //"無回復請重啟";
        public static string MessageStoreReturn;                //"結帳檯逛逛的東西有一半可刷退";
        /// <summary>
        /// The %s is left for the reader to fill with a name; the loader does not touch it.
        /// </summary>
        public static string MessageMoodAdd;                    //"%s 達到自然成熟程度，隨機開放新的選項。";
        /// <summary>
        /// Holds %d for a number of seconds, left unfilled by the loader.
        /// </summary>
        public static string MessageExp;                        //"關鍵時刻，請專心烘焙!關卡剩餘 %d s。";
        public static string MessageMatFull;                    //"本月決戰卽將開打務必留意聯絡人的消息，提醒你將獎勵問題儘快下單給他!";
        public static string MessageMatFullTip;                 //"素材卡已滿，尚未領取的素材卡會繼續保存。";
        /// <summary>
        /// MessageDecoFull and MessageDressFull are separate keys with similar samples.
        /// </summary>
        public static string MessageDecoFull;                   //"此組佈置已配置完成!請嘗試其他佈置!";
        public static string MessageDressFull;                  //"此穿搭已配置完成!";
        /// <summary>
        /// A colon, a parenthesis and a backslash-n in the sample; only the backslash-n is changed
        /// by the loader.
        /// </summary>
        public static string MessageMyRecipeNull;               //"配方清單空無一物:(\n先試試其他任務吧!";
        public static string MessageNotYetContent;              //"敬請期待更新";
        public static string MessageDelItem;                    //"刪除道具?";
        public static string MessageDelItemInfo;                //"不回復,謝謝您!";
        public static string MessageIncreaseValue;              //"增額";
        public static string MessageUpdateValue;                //"更新";
        /// <summary>
        /// The backslash-n splits the sample into two lines.
        /// </summary>
        public static string MessageMaxValue;                   //"已達上限\n再接再厲唷";
        /// <summary>
        /// MessageRemainDay, Hour, Minute and OneMinute are four separate elements; the loader does
        /// not pick one by time, it only stores all four.
        /// </summary>
        public static string MessageRemainDay;                  //"剩下 ?? ?";
        public static string MessageRemainHour;                 //"剩下 ?? ?";
        public static string MessageRemainMinute;               //"剩下 ?? ?";
        public static string MessageRemainOneMinute;            //"剩下 ?? ?";
        public static string MessageSentGift;                   //"送出禮物";
        public static string MessageGiftDescrip;                //"不是朋友是不能送禮物呦~~";
        /// <summary>
        /// The Msg fields from here to MsgEatShareCookie are filled in the message group of the
        /// loader, not near the earlier Msg fields.
        /// </summary>
        public static string MsgStrgFull;                       //"隨身碟空間不足，請需要至道具區擴充?";
        public static string MsgPayLVUp;                        //"升級至下一階段即可迎娶";
        public static string MsgExpLack;                        //"只要有人成功完成你的單就會有獎勵。";
        /// <summary>
        /// The %s is left unfilled by the loader.
        /// </summary>
        public static string MsgGotCookie;                      //"%s 集到了七成熟。";
        public static string MsgEatShareCookie;                 //"還有七成成熟呦";
        //留言板
        public static string ChatroomSubject;                   //"留言板";
        /// <summary>
        /// The Chat fields are filled in the chat group, where some cases carry their own short
        /// notes.
        /// </summary>
        public static string ChatMsgSubject;                    //"玩家留言";
        public static string ChatMsgContent;                    //"請問確認封鎖?";
        public static string ChatBtnBlock;                      //"封鎖";
        /// <summary>
        /// ChatBlockSubject, ChatBlockTips and ChatBlockMsg are three separate elements.
        /// </summary>
        public static string ChatBlockSubject;                  //"默契用語：";
        public static string ChatBlockTips;                     //"請選取您現在的狀態或者是欣賞的部分:";
        public static string ChatBlockMsg;                      //"解除封鎖之後才能再次收到該玩家的留言!";
        public static string ChatMsgIdle;                       //"一個方式提示，等你太久，就讓系統遙控你連線。";
        public static string ChatMsgLoginTime;                  //"達到自然成熟度連線時間";
        public static string ChatMsgNetError;                   //"網路閃了一下，不過你還是在這裡，沒有人比你更香。";
        /// <summary>
        /// ChatMsgBlock and ChatBlockMsg have similar samples but load from different elements.
        /// </summary>
        public static string ChatMsgBlock;                      //"所有通知解除封鎖之後才能再次收到該玩家的留言!";
        public static string ChatMsgReconnect;                  //"烘焙機會重新整理";
        //扭蛋
        public static string GachaSubject;                      //"祕寶盒";
        /// <summary>
        /// The Gacha fields are filled in the gacha group; the notes in that group differ from the
        /// samples here, and only the XML decides the value.
        /// </summary>
        public static string GachaRewardSubject;                //"抽到了";
        public static string GachaRewardPuzzle;                 //"解謎卡片";
        public static string GachaRateButton;                   //"機率";
        public static string GachaRateSubject;                  //"稀有度一覽表";
        /// <summary>
        /// The $ in the sample is copied as typed; the loader does no substitution.
        /// </summary>
        public static string GachaRateContent;                  //"圖$比例:";
        public static string GachaPuzzleEvent;                  //"活動限定";
        /// <summary>
        /// GachaTimesNormal and GachaAgain show the same sample but are separate keys.
        /// </summary>
        public static string GachaTimesNormal;                  //"再抽一次";
        public static string GachaTimesChain;                   //"再抽連鎖次數加成";         //次數是再抽連鎖時，再做抽取的累加值。
        public static string GachaPageNormal;                   //"一般";
        public static string GachaPageSpecial;                  //"隱藏";
        /// <summary>
        /// GachaConfirmSubject and GachaSubject share sample text and still come from two elements.
        /// </summary>
        public static string GachaConfirmSubject;               //"祕寶盒";
        public static string GachaConfirmContent;               //"是否前往金幣商店兌換祕寶盒";
        public static string GachaTicketNum;                    //"持有件數";
        /// <summary>
        /// GachaStatusDouble and GachaStatusGift are filled by adjacent cases; the spacing before
        /// the semicolon on GachaStatusGift has no effect.
        /// </summary>
        public static string GachaStatusDouble;                 //"碎片加倍";
        public static string GachaStatusGift   ;                //"禮物加倍";
        public static string GachaNoneSubject;                  //"禮物機率區";
        public static string GachaNoneContent;                  //"未獲得您想要抽的瑪利亞地圖碎片，請再試一次。";
        public static string GachaAgain;                        //"再抽一次";
        public static string GachaRightNow;                     //"立即下單";
        public static string GachaPuzzleSubject;                //"獲得瑪利亞地圖碎片";
        public static string GachaMsgGot;                       //"你抽到了";
        /// <summary>
        /// GachaMsgGotStory and GachaAnimMsgGotStory both end in a backslash-n, so each loaded
        /// string ends with a line break.
        /// </summary>
        public static string GachaMsgGotStory;                  //"開啟解謎地圖，\n";
        public static string GachaAnimMsgGotStory;              //"前往解謎地圖，\n";
        public static string GachaMsgReadStory;                 //"閱讀碎片故事";
        public static string GachaMsgReadLater;                 //"等等再讀";
        public static string GachaMsgDoubleReward;              //"川普與紅豆的禮物加倍";
        public static string GachaMsgStorageFull;               //"光回溫次數已滿";
        /// <summary>
        /// The counts in the sample are text only; the backslash-n splits it into two lines.
        /// </summary>
        public static string GachaMsgFullTips;                  //"完成1個配方，可在裂縫中獲得1個光回溫次數。\n完成10個配方，可獲得裂縫炸彈並輕鬆消除裂痕。";
        //一起克服裂縫
        public static string GachaTreePrecede;                  //"達成以下條件後：";
        /// <summary>
        /// The fields from GachaTreePrecede on are filled in the same gacha group as the ones
        /// above.
        /// </summary>
        public static string GachaProgressNotify;               //"一起克服裂縫，在巨大連鎖中挑戰自我極限吧！";
        public static string GachaOwnNotify;                    //"確認";
        public static string GachaPromiseNum;                   //"集滿光回溫次數";
        public static string GachaPromiseNow;                   //"現在像誰取得光回溫次數呢？";
        public static string GachaFullRewarded;                 //"滿光回溫次數獎勵已領";
        /// <summary>
        /// GachaFullRewarded and GachaFullToReward are separate elements for two states of one
        /// reward.
        /// </summary>
        public static string GachaFullToReward;                 //"集滿光回溫次數獎勵";
        public static string GachaPromiseGet;                   //"再努力一下下，才可以迎來光回溫時間哦！";

        //好感度 & 穿搭
        public static string DressModeDressing;                 //"拿起來使用";
        /// <summary>
        /// The Dress fields are filled in the dress group; DressModeDressing and DressModeThrowing
        /// are two separate labels.
        /// </summary>
        public static string DressModeThrowing;                 //"放回去收納";
        /// <summary>
        /// DressPage1 to DressPage5 are five separate elements, filled one by one.
        /// </summary>
        public static string DressPage1;                        //"帽子";
        public static string DressPage2;                        //"上衣";
        public static string DressPage3;                        //"裙子";
        public static string DressPage4;                        //"配件";
        public static string DressPage5;                        //"妝髮";
        /// <summary>
        /// DressComfortable and ParmaterNameComfortable are different keys even though the names
        /// are close.
        /// </summary>
        public static string DressComfortable;                  //"穿搭舒適度";
        public static string DressStorage;                      //"衣物收納";
        public static string DressComfortableSubject;           //"舒適度提升";
        public static string DressComfortableContent;           //"促使魔法師愛上你的特效裝...";
        public static string DressSaveSubject;                  //"換裝完成";
        /// <summary>
        /// DressSaveSubject and DressSaveContent load apart; a missing element leaves only its own
        /// field null.
        /// </summary>
        public static string DressSaveContent;                  //"你換了工作間魔法師換了造型。";
        public static string DressButtonSave;                   //"預覽造型";
        public static string DressButtonExit;                   //"放回原設定";
        /// <summary>
        /// Loaded as a message; the rule it states is not enforced in this class.
        /// </summary>
        public static string DressEnergyTipMsg;                 //"要挑戰無限回合者必須裝備關卡特定裝備";

        public static string AchievementSubject;		        //"成就系統";
        /// <summary>
        /// The Achievement fields are filled in the achievement group near the end of the switch.
        /// </summary>
        public static string AchievementList;	                //"解謎類別";
        public static string AchievementMsgReward;		        //"你獲得的獎勵：";
        public static string AchievementRewardSubject;		    //"恭喜你！";
        public static string AchievementRewardTitle;	        //"你獲得了一枚成就章：";
        //登入歷程
        public static string LoginRewardSubject;                //"登入歷程";
        /// <summary>
        /// A trailing space after the statement has no effect; the label's own text comes from the
        /// LoginRewardDate element.
        /// </summary>
        public static string LoginRewardDate;                   //"登入日："; 
        public static string LoginRewardMsg;                    //"獲得 ";
        //測試用
        public static string MessageTestAvatarSubject;          //"測試道具服裝";
        /// <summary>
        /// MessageTestAvatarSubject and Content are loaded the same way as every other field.
        /// </summary>
        public static string MessageTestAvatarContent;          //"要獲得服裝嗎？";

        /// <summary>
        /// Filled by the TownHouseNotMaster case, which carries its own note in the loader.
        /// </summary>
        public static string TownHouseNotMaster;                //"方格中為空，與其他人一同交流放置吧";
        public static string RecipeAcitveSubject;               // 配方啟用提示 */
        public static string AnnounceSubject;                   // 公告  */

        // 按鈕提醒 */
        public static string MenuIconEvent;                     // 訂單 */
        /// <summary>
        /// The MenuIcon fields are filled in the button reminder group; each comment gives only a
        /// sample.
        /// </summary>
        public static string MenuIconStore;                     // 商店街*/
        public static string MenuIconFriends;                   // 朋友*/
        public static string MenuIconSetup;                     // 設定*/
        public static string MenuIconMiniGame;                  // 小遊戲*/
        public static string MenuIconStorage;                   // 倉庫*/
        public static string MenuIconDecoration;                // 裝潢*/
        public static string MenuIconAvatar;                    // 裝扮*/
        public static string MenuIconMove;                      // 搬動 */
        public static string MenuIconHome;                      // 回首頁 */
        public static string MenuIconMyRoom;                    // 小屋 */
        public static string MenuIconBakeRoom;                  // 工作間 */
        public static string MenuIconTown;                      // 市集 */

        // 裝飾系統
        public static string DecoTagWallpaper;
        /// <summary>
        /// The DecoTag fields have no sample text; each comes from the element of the same name in
        /// the decoration group.
        /// </summary>
        public static string DecoTagFloor;
        public static string DecoTagDesk;
        public static string DecoTagDoor;
        public static string DecoTagWindow;
        public static string DecoTagMural;
        public static string DecoTagDeco;

        //20160321_每日登入
        public static string DailyLoginSubject;
        /// <summary>
        /// DailyLoginSubject and DailyLoginContent are filled by two adjacent cases.
        /// </summary>
        public static string DailyLoginContent;

        //20160324_我的配方
        public static string MyRecipeSubject;

        //20160826_序號兌換
        public static string SerialNumSubject;
        /// <summary>
        /// The SerialNum fields come in pairs of subject and content, each pair filled by its own
        /// two cases.
        /// </summary>
        public static string SerialNumInput;
        public static string SerialNumTip;
        public static string SerialNumRewardedSubject;
        public static string SerialNumRewardedContent;
        public static string SerialNumErrorSubject;
        public static string SerialNumErrorContent;
        public static string SerialNumSuccessSubject;
        /// <summary>
        /// SerialNumSuccessContent is the last of the serial number group; all nine keys are
        /// independent.
        /// </summary>
        public static string SerialNumSuccessContent;

        //招人相關訊息
        public static string MeetingMasterSubject;
        /// <summary>
        /// The Meeting fields are filled by cases that follow the serial number group; the loader
        /// gives them no group note.
        /// </summary>
        public static string MeetingMasterContent;
        public static string MeetingButtonInvite;
        public static string MeetingInviteFullSubject;
        public static string MeetingInviteFullContent;
        public static string MeetingMsgNoMoodSubject;
        public static string MeetingMsgNoMoodContent;
        /// <summary>
        /// MeetingMsgAddMood stands between the NoMood and FullMood pairs and has its own element.
        /// </summary>
        public static string MeetingMsgAddMood;
        public static string MeetingMsgFullMoodSubject;
        /// <summary>
        /// MeetingMsgFullMoodContent closes the Meeting block; the next field is filled by the case
        /// after it.
        /// </summary>
        public static string MeetingMsgFullMoodContent;

        //邀請卡
        public static string TownDailyInviteTimes;

        //20170308_營養補充
        public static string TownFillSubject;
        /// <summary>
        /// TownFillSubject, TownFillContent and TownFillTimesContent load from three elements.
        /// </summary>
        public static string TownFillContent;
        public static string TownFillTimesContent;

        //20170308_營養補充
        public static string TownNoFillSubject;
        /// <summary>
        /// TownNoFillContent is the last field the loader's switch assigns.
        /// </summary>
        public static string TownNoFillContent;

        static Dictionary<string, int> _dicTagCount = null;
        static Dictionary<string, int> _dicInviteTimes = null;
		
		/// <summary>
		/// Fills the static string fields from an XML text asset. When isBoundle is false, filepath
		/// goes to Resources.Load. When it is true, filepath is ignored and three fixed names are
		/// passed to EnjoyAsset.GetTextAsset. If no asset comes back, the method returns without an
		/// error and without touching any field, so earlier values stay. Calling it again reloads;
		/// only fields whose elements appear are overwritten.
		/// </summary>
		public static void LoadXml(string filepath, bool isBoundle)
		{
            // Starting at null lets both branches end in one null check below.
            TextAsset text = null;

            // Resources.Load returns an Object; the as-cast turns a missing asset, or an asset of
            // another type, into null instead of throwing.
            if (!isBoundle)
                text = Resources.Load(filepath) as TextAsset;
            else
                text = EnjoyAsset.GetTextAsset("Data", "DataGlobal", "AllTag");
            // A missing asset is skipped with no log and no exception, so on a first call every
            // field stays null.
            if (text != null)
            {
                // A fresh document for each call; nothing from an earlier load is kept in it.
                XmlDocument xmlDoc = new XmlDocument();
                // Malformed XML makes LoadXml throw XmlException, which reaches the caller.
                // Parsing comes before the loop, so in that case no field has been set by this
                // call.
                xmlDoc.LoadXml(text.text);
                // The root must be named AllTag. If it is not, SelectSingleNode returns null and
                // the ChildNodes access throws NullReferenceException. Only direct children of the
                // root are read; deeper elements add their text to their parent's InnerText.
                XmlNodeList xmlChildNodeList = xmlDoc.SelectSingleNode("AllTag").ChildNodes;

			    // The document already holds the parsed content, so the asset can be released
			    // before the loop; nothing below reads text again.
			    Resources.UnloadAsset(text);
			    // The foreach casts each child to XmlElement, so the root may hold only elements.
			    // A comment or text node directly under it throws InvalidCastException partway
			    // through: fields before it are already loaded and those after it are not.
			    // Whitespace between elements is dropped by XmlDocument's default settings and
			    // does not trigger the cast.
			    foreach (XmlElement xmlElement in xmlChildNodeList)
			    {
				    // InnerText joins all text below the element, with entities decoded. Replace
				    // turns each two-character backslash-n sequence into one newline: Line1\nLine2
				    // typed in the XML becomes two lines. Other escapes such as backslash-t stay
				    // literal, and no trimming is done.
				    string temp1 = xmlElement.InnerText.Replace("\\n", "\n");
				    // The switch compares names ordinally and case-sensitively, so gamename would
				    // not match GameName. Names with no case are skipped silently. A name repeated
				    // in the file is assigned each time, so its last occurrence wins. The order of
				    // elements in the file and of cases here does not matter.
				    switch (xmlElement.Name)
				    {
					    // Every case below follows this pattern: one exact element name, one
					    // field, the converted text temp1, and a break so no other field is
					    // touched.
					    case "GameName":
						    GameName = temp1;
						    break;
					    case "ParmaterNameAP":
						    ParmaterNameAP = temp1;
						    break;
					    case "ParmaterNameGem":
						    ParmaterNameGem = temp1;
						    break;
					    case "ParmaterNameCoin":
						    ParmaterNameCoin = temp1;
						    break;
					    case "ParmaterNameComfortable":
						    ParmaterNameComfortable = temp1;
						    break;
					    case "ParmaterNameVitality":
						    ParmaterNameVitality = temp1;
						    break;
					    case "ButtonCancel":
						    ButtonCancel = temp1;
						    break;
					    case "ButtonOK":
						    ButtonOK = temp1;
						    break;
					    case "ButtonLogin":
						    ButtonLogin = temp1;
						    break;
					    case "ButtonAdToPk":
						    ButtonAdToPk = temp1;
						    break;
                        // Indentation in this part of the switch varies; it has no effect on which
                        // case matches.
                        case "ButtonFinishBattle":
						    ButtonFinishBattle = temp1;
						    break;
                        case "ButtonYes":
						    ButtonYes = temp1;
						    break;
                        case "ButtonNo":
						    ButtonNo = temp1;
						    break;
                        case "ButtonItemReturn":
						    ButtonItemReturn = temp1;
						    break;
                        case "ButtonDecoration":
						    ButtonDecoration = temp1;
						    break;
                        case "ButtonDelFuniture":
						    ButtonDelFuniture = temp1;
						    break;                        
                        case "ButtonInviteFriend":
						    ButtonInviteFriend = temp1;
						    break;                   
                        case "ButtonBeFriend":
						    ButtonBeFriend = temp1;
						    break;
                        case "ButtonVisit":
						    ButtonVisit = temp1;
						    break;
                        case "ButtonCancelInvite":
						    ButtonCancelInvite = temp1;
						    break;
                        case "ButtonRejectFriend":
						    ButtonRejectFriend = temp1;
						    break;
                        case "ButtonSearch":
						    ButtonSearch = temp1;
						    break;
                        case "ButtonReply":
						    ButtonReply = temp1;
						    break;
                        // Assigns ButtonReward even though its declaration has a space before the
                        // semicolon.
                        case "ButtonReward":
						    ButtonReward = temp1;
						    break;
                        case "ButtonRewarded":
						    ButtonRewarded = temp1;
						    break;
                        case "ButtonFinished":
						    ButtonFinished = temp1;
						    break;
                       case "ButtonNotFinished":
						    ButtonNotFinished = temp1;
						    break;
                       case "ButtonClear":
						    ButtonClear= temp1;
						    break;
                        // ButtonBattleBackRoom comes before ButtonContinueBattle here although the
                        // declarations are in the other order; case order has no effect.
                        case "ButtonBattleBackRoom":
						    ButtonBattleBackRoom = temp1;
						    break;
                        case "ButtonContinueBattle":
						    ButtonContinueBattle = temp1;
						    break;
                        case "ButtonLink":
						    ButtonLink = temp1;
						    break;
                        case "ButtonReconnect":
						    ButtonReconnect = temp1;
						    break;
                        case "ButtonGiftReLogin":
                            ButtonGiftReLogin = temp1;
                            break;
                        case "ButtonGoUiGift":
                            ButtonGoUiGift = temp1;
                            break;
                        case "ButtonGoGacha":
                            ButtonGoGacha = temp1;
                            break;
                        case "ButtonExtendStrg":
                            ButtonExtendStrg = temp1;
                            break;
                        case "ButtonGiftSent":                              //一同贈送
                            ButtonGiftSent = temp1;
                            break;
                        // The Msg cases start here; the later Msg fields such as MsgPayLVUp are
                        // handled in the message group further down.
                        case "MsgLoginReward":
						    MsgLoginReward = temp1;	
						    break;
					    case "MsgLoginDayReward":
						    MsgLoginDayReward = temp1;	
						    break;
                        case "MsgReLoginCheck":
						    MsgReLoginCheck = temp1;	
						    break;
					    case "MsgOvenLvUp":
						    MsgOvenLvUp = temp1;
						    break;
                        case "MsgAP":
						    MsgAP = temp1;
						    break;
                        case "MsgOvenLV":
						    MsgOvenLV = temp1;
						    break;
                        case "MsgReapTimeExpired":
						    MsgReapTimeExpired = temp1;
						    break;
                        case "MsgRecipeReward":
						    MsgRecipeReward = temp1;
						    break;
                        case "MsgMAX":
						    MsgMAX = temp1;
						    break;
                        case "MsgCookieEmpty":
						    MsgCookieEmpty = temp1;
						    break;                       
                        case "MsgCookieChange":
						    MsgCookieChange = temp1;
						    break;
                        case "MsgCookieEat":
						    MsgCookieEat = temp1;
						    break;
                        case "MsgLoginTimeDay":
						    MsgLoginTimeDay = temp1;
						    break;
                        case "MsgLoginTimeHour":
						    MsgLoginTimeHour = temp1;	
						    break;
                        case "MsgLoginTimeMinute":
						    MsgLoginTimeMinute = temp1;	
						    break;
                        case "MsgLoginTimeOnline":
						    MsgLoginTimeOnline = temp1;
						    break;
                        case "MsgHungryTip":
						    MsgHungryTip = temp1;	
						    break;                        
                        case "MsgHungryHour":
						    MsgHungryHour = temp1;	
						    break;
                        case "MsgHungryMinute":
						    MsgHungryMinute = temp1;
						    break;
                        case "MsgHungrySecond":
						    MsgHungrySecond = temp1;	
						    break;
                        case "MsgNewhandTitle":
						    MsgNewhandTitle = temp1;	
						    break;
                        case "MsgMasterGiftSent":
						    MsgMasterGiftSent = temp1;
						    break;
                        case "MsgExitGame":
						    MsgExitGame = temp1;
						    break;
                        case "MsgExitMasterGift":
						    MsgExitMasterGift = temp1;
						    break;
                        case "MsgExitStorageSubmit":
						    MsgExitStorageSubmit = temp1;
						    break;
                        case "MsgChatroomClose":
						    MsgChatroomClose = temp1;
						    break;
                        // MsgLoginEmpty closes the first Msg group; the Loading cases follow.
                        case "MsgLoginEmpty":
						    MsgLoginEmpty = temp1;
						    break;
					    // LoadingAssetbundle and LoadingActivities are set only here, so a reader
					    // before this loop has run sees null.
					    case "LoadingAssetbundle":
						    LoadingAssetbundle = temp1;
						    break;
					    case "LoadingActivities":
						    LoadingActivities = temp1;
						    break;
                        case "StorageSubmitContent":
						    StorageSubmitContent = temp1;
						    break;
                        case "StorageSubmitNowscore":
						    StorageSubmitNowscore = temp1;
						    break;
                        case "StorageSubmitBasescore":
						    StorageSubmitBasescore = temp1;
						    break;
                        case "StorageSubmitBonus":
						    StorageSubmitBonus = temp1;
						    break;
                        case "StorageSubmitBtnNext":
						    StorageSubmitBtnNext = temp1;
						    break;
                        case "StorageSubmitBtnSubmit":
						    StorageSubmitBtnSubmit = temp1;
						    break;
                        case "StorageSubmitMsgSubmit":
						    StorageSubmitMsgSubmit = temp1;
						    break;
                        case "StorageSubmitSubject":
						    StorageSubmitSubject = temp1;
						    break;
                        // The MainCreateRole cases; their element names must keep the Role and
                        // Choise spellings used by the fields.
                        case "MainCreateRoleSubject":
						    MainCreateRoleSubject = temp1;
						    break;
                        case "MainCreateRoleTip":
						    MainCreateRoleTip = temp1;
						    break;
					    case "MainCreateRoleFamily":
						    MainCreateRoleFamily = temp1;
						    break;
					    case "MainCreateRoleName":
						    MainCreateRoleName = temp1;
						    break;
					    case "MainCreateRoleRandom":
						    MainCreateRoleRandom = temp1;
						    break;
					    case "MainCreateRoleResume":
						    MainCreateRoleResume = temp1;
						    break;
					    case "MainCreateRoleMsgSpace":
						    MainCreateRoleMsgSpace = temp1;
						    break;
                        case "MainButtonRecruit":
						    MainButtonRecruit = temp1;
						    break;
                        case "MainRecruitSubjectIn":
						    MainRecruitSubjectIn = temp1;
						    break;
                        case "MainRecruitSubjectOut":
						    MainRecruitSubjectOut = temp1;
						    break;
                        case "MainRecruitInTip":
						   // The recruit cases assign the MainRecruit fields one to one; the
						   // differing indentation has no effect.
						   MainRecruitInTip = temp1;
						    break;
                        case "MainRecruitOutTip":
						   MainRecruitOutTip = temp1;
						    break;
                        case "MainRecruitCode":
						   MainRecruitCode = temp1;
						    break;
                        case "MainRecruitPassword":
						   MainRecruitPassword = temp1;
						    break;
                        case "MainRecruitInputError":
						   MainRecruitInputError = temp1;
						    break;
                        case "MainRecruitLength":
						   MainRecruitLength = temp1;
						    break;
                        case "MainRecruitContent":
						   MainRecruitContent = temp1;
						    break;
                        case "MainRecruitSaveSubject":
						   MainRecruitSaveSubject = temp1;
						    break;
                        // The element must be named MainRecruitSaveConetnt with this spelling;
                        // MainRecruitSaveContent would not match.
                        case "MainRecruitSaveConetnt":
						   MainRecruitSaveConetnt = temp1;
						    break;
                        case "MainRecruitFailSubject":
						   MainRecruitFailSubject = temp1;
						    break;
                        case "MainRecruitFailContent":
						   MainRecruitFailContent = temp1;
						    break;
                        // PlayerNormalMsgReset cases; each of the four keys is independent.
                        case "PlayerNormalMsgResetSubject":
						    PlayerNormalMsgResetSubject = temp1;
						    break;
                        case "PlayerNormalMsgResetContent":
						    PlayerNormalMsgResetContent = temp1;
						    break;
                        case "PlayerNormalMsgResetGem":
						    PlayerNormalMsgResetGem = temp1;
						    break;
                        case "PlayerNormalMsgResetTicket":
						    PlayerNormalMsgResetTicket = temp1;
						    break;
                        case "PlayerHomeRoleSubject":
						    PlayerHomeRoleSubject = temp1;
						    break;
                        case "PlayerHomeRoleContent":
						    PlayerHomeRoleContent = temp1;
						    break;
                        // PlayerHomeChoiseSubject and PlayerHomeChoiseContent must use the Choise
                        // spelling in the XML.
                        case "PlayerHomeChoiseSubject":
						    PlayerHomeChoiseSubject = temp1;
						    break;
                        case "PlayerHomeChoiseContent":
						    PlayerHomeChoiseContent = temp1;
						    break;
                        case "PlayerHomeFunctionSubject":
						    PlayerHomeFunctionSubject = temp1;
						    break;
                        case "PlayerHomeFunctionHouse":
						    PlayerHomeFunctionHouse = temp1;
						    break;                        
                        case "PlayerHomeFunctionTown":
						    PlayerHomeFunctionTown = temp1;
						    break;                        
                        case "PlayerHomeFunctionFriend":
						    PlayerHomeFunctionFriend = temp1;
						    break;
                        case "PlayerHomeCantChoise":
						    PlayerHomeCantChoise = temp1;
						    break;
                        case "AlbumSubject":
						    AlbumSubject = temp1;
						    break;
                        case "AlbumPage1":
						    AlbumPage1 = temp1;
						    break;
                        case "AlbumPage2":
						    AlbumPage2 = temp1;
						    break;
					    // AlbumPage3 is the last album page case; no case exists for a fourth page
					    // name, so such an element would be skipped.
					    case "AlbumPage3":
						    AlbumPage3 = temp1;
						    break;
                        case "GiftSubject":
						    GiftSubject = temp1;
						    break;
                        case "GiftListSubject":
						    GiftListSubject = temp1;
						    break;
                        case "GiftSubCount":
						    GiftSubCount = temp1;
						    break;
                        case "GiftBtnAcceptAll":
						    GiftBtnAcceptAll = temp1;
						    break;
                        case "GiftBtnAcceptAllMat":
						    GiftBtnAcceptAllMat = temp1;
						    break;
                        case "GiftBtnAccept":
						    GiftBtnAccept = temp1;
						    break;
                        case "GiftMsgSubject":
						    GiftMsgSubject = temp1;
						    break;
                        case "GiftMsgContent":
						    GiftMsgContent = temp1;
						    break;
                        case "GiftMsgExpire":
						    GiftMsgExpire = temp1;	
						    break;
                        case "GiftMsgEmpty":
						    GiftMsgEmpty = temp1;
						    break;
                        // GiftLoginChainMsg closes the gift cases.
                        case "GiftLoginChainMsg":
						    GiftLoginChainMsg = temp1;
						    break;
                        case "DecorationSuitable":
						    DecorationSuitable = temp1;
						    break;
                        case "DecoSuitableTipMsg":
						    DecoSuitableTipMsg = temp1;
						    break;
                        case "DecorationStorage":
						    DecorationStorage = temp1;
						    break;
                        // The note on this case is a short label; the case itself works like all
                        // the others.
                        case "DecoSaveSubject":                         //存檔
						    DecoSaveSubject = temp1;
						    break;
                        case "DecoSaveContent":
						    DecoSaveContent = temp1;
						    break;

                        // MasterMsgNoAp cases sit on their own between the decoration and battle
                        // cases.
                        case "MasterMsgNoApSubject":
						    MasterMsgNoApSubject = temp1;
						    break;
                        case "MasterMsgNoApContent":
						    MasterMsgNoApContent = temp1;
						    break;
                        case "BattleSubject":
						    BattleSubject = temp1;
						    break;
                        case "BattleAutoPKMsg":
						    BattleAutoPKMsg = temp1;
						    break;
                        case "BattleButtonChallenge":
						    BattleButtonChallenge = temp1;
						    break;
                        case "BattleRewardListTitle":
						    BattleRewardListTitle = temp1;
						    break;
                        case "BattleBtnIllustrate":
						    BattleBtnIllustrate = temp1;
						    break;                                                
                        // BattleBtn is filled here like any other battle label.
                        case "BattleBtn":
						    BattleBtn = temp1;
						    break;
                        case "BattleRewardMsg":
						    BattleRewardMsg = temp1;
						    break;
                        case "BattleBigWinCombo":
						    BattleBigWinCombo = temp1;
						    break;
                        case "BattleQuitGame":
						    BattleQuitGame = temp1;
						    break;
                        case "BattleQuitGameTip":
						    BattleQuitGameTip = temp1;
						    break;
                        case "BattleContinuTip":
						    BattleContinuTip = temp1;
						    break;

                        case "TimeupSubject":
						    TimeupSubject = temp1;
						    break;
                        case "BattleGotoStore":
						    BattleGotoStore = temp1;
						    break;
                        case "BattleSubPlayerList":
						    BattleSubPlayerList = temp1;
						    break;
                        // BattleAuto is placed after the other battle keys, away from its
                        // declaration; position in the switch does not matter.
                        case "BattleAuto":
						    BattleAuto = temp1;
						    break;
                        // The element must be spelled RecipeListSubjct; trailing whitespace after
                        // the case label in the source has no effect.
                        case "RecipeListSubjct":				
						    RecipeListSubjct = temp1;
						    break;
                        case "RecipeMsgAddToBake":				
						    RecipeMsgAddToBake = temp1;
						    break;
                        case "RecipeMsgBake":				
						    RecipeMsgBake = temp1;
						    break;
                        // Matches RecipeInfoSubjct, with the Subjct spelling.
                        case "RecipeInfoSubjct":				
						    RecipeInfoSubjct = temp1;
						    break;
                        case "RecipeInfoList":				
						    RecipeInfoList = temp1;
						    break;
                        case "RecipeListTitle":				
						    RecipeListTitle = temp1;
						    break;
					    case "RecipeLearnTotal":				
						    RecipeLearnTotal = temp1;
						    break;
					    case "BaketMsgStartBake":
						    BaketMsgStartBake = temp1;
						    break;
					    // An empty BaketMsgSkill element gives an empty string here, not null.
					    case "BaketMsgSkill":
						    BaketMsgSkill = temp1;
						    break;
					    case "BaketMsgBubbleFull":
						    BaketMsgBubbleFull = temp1;
						    break;
					    case "BaketMsgTypeFull":
						    BaketMsgTypeFull = temp1;
						    break;
					    case "BaketMsgAddTip":
						    BaketMsgAddTip = temp1;
						    break;
					    case "BaketSpecialMsgTip":
						    BaketSpecialMsgTip = temp1;
						    break;
                        // BaketSpecialMsgTip1 and Tip2 are separate cases; a file holding only one
                        // of them leaves the other null.
                        case "BaketSpecialMsgTip1":
						    BaketSpecialMsgTip1 = temp1;
						    break;
					    case "BaketSpecialMsgTip2":
						    BaketSpecialMsgTip2 = temp1;
						    break;
					    case "BaketSpecialLockTip":
						    BaketSpecialLockTip = temp1;
						    break;
                        // Matches PlayerInfoSubjct with the Subjct spelling.
                        case "PlayerInfoSubjct":
						    PlayerInfoSubjct = temp1;
						    break;
					    case "RecipeUpMessage":
						    RecipeUpMessage = temp1;
						    break;
					    case "RecipeSubRecipeMessage":
						    RecipeSubRecipeMessage = temp1;
						    break;
					    case "RecipeThirdStarMessage":
						    RecipeThirdStarMessage = temp1;
						    break;
					    // The mission cases begin; some of them, like MissionGoToVisit, are placed
					    // in a different order than their declarations.
					    case "MissionSubject":
						    MissionSubject = temp1;
						    break;					
					    case "MissionSubmitSelected":
						    MissionSubmitSelected = temp1;
						    break;
					    case "MissionButtonSubmit":
						    MissionButtonSubmit = temp1;
						    break;
					    case "MissionButtonGiveup":
						    MissionButtonGiveup = temp1;
						    break;
					    case "MissionButtonPass":
						    MissionButtonPass = temp1;
						    break;
					    case "MissionButtonFail":
						    MissionButtonFail = temp1;
						    break;
					    case "MissionButtonPay":
						    MissionButtonPay = temp1;
						    break;
					    case "MissionMsgGetRecipe":
						    MissionMsgGetRecipe = temp1;
						    break;
					    case "MissionMsgGetMission":
						    MissionMsgGetMission = temp1;
						    break;
					    case "MissionMsgGetMaterial":
						    MissionMsgGetMaterial = temp1;
						    break;
					    case "MissionMsgGetOthers":
						    MissionMsgGetOthers = temp1;
						    break;
					    case "MissionMsgGiveUp":
						    MissionMsgGiveUp = temp1;
						    break;
					    case "MissionMsgFinish":
						    MissionMsgFinish = temp1;
						    break;
					    case "MissionMsgNoLove":
						    MissionMsgNoLove = temp1;
						    break;
					    case "MissionMsgNotReady":
						    MissionMsgNotReady = temp1;
						    break;
					    case "MissionMsgNoCookieSubject":
						    MissionMsgNoCookieSubject = temp1;
						    break;
					    case "MissionMsgNoCookieContent":
						    MissionMsgNoCookieContent = temp1;
						    break;
					    // MissionMsgLeveUpSubject and Content must keep the LeveUp spelling in the
					    // XML.
					    case "MissionMsgLeveUpSubject":
						    MissionMsgLeveUpSubject = temp1;
						    break;
					    case "MissionMsgLeveUpContent":
						    MissionMsgLeveUpContent = temp1;
						    break;
					    case "MissionButtonLevelUp":
						    MissionButtonLevelUp = temp1;
						    break;
					    case "MissionStatusFail":
						    MissionStatusFail = temp1;
						    break;
					    case "MissionRequireIdReplace1":
						    MissionRequireIdReplace1 = temp1;
						    break;
					    case "MissionRequireIdReplace2":
						    MissionRequireIdReplace2 = temp1;
						    break;
					    case "MissionRequireIdReplace3":
						    MissionRequireIdReplace3 = temp1;
						    break;
					    // The six MissionSweetyType cases fill the fields that GetGroupName and
					    // GetGroupNameById later return.
					    case "MissionSweetyType1":
						    MissionSweetyType1 = temp1;
						    break;
					    case "MissionSweetyType2":
						    MissionSweetyType2 = temp1;
						    break;
					    case "MissionSweetyType3":
						    MissionSweetyType3 = temp1;
						    break;
					    case "MissionSweetyType4":
						    MissionSweetyType4 = temp1;
						    break;
					    case "MissionSweetyType5":
						    MissionSweetyType5 = temp1;
						    break;
					    case "MissionSweetyType6":
						    MissionSweetyType6 = temp1;
						    break;
					    case "MissionFinalSubject":
						    MissionFinalSubject = temp1;
						    break;
					    case "MissionFinalContent":
						    MissionFinalContent = temp1;
						    break;

					    // MissionGoToBake opens the MissionGoTo cases; MissionGoToVisit, Dress and
					    // Deco follow before the rest of the group.
					    case "MissionGoToBake":
						    MissionGoToBake = temp1;
						    break;
					    case "MissionGoToVisit":
						    MissionGoToVisit = temp1;
						    break;
					    case "MissionGoToDress":
						    MissionGoToDress = temp1;
						    break;
					    case "MissionGoToDeco":
						    MissionGoToDeco = temp1;
						    break;
					    // The case notes here differ from the field samples; only the XML element
					    // decides the value.
					    case "MissionGoToBattle":				// 挑戰
						    MissionGoToBattle = temp1;
						    break;
					    case "MissionGoToMassage":		        // 隨時更新
						    MissionGoToMassage = temp1;
						    break;
					    case "MissionGoToStorage":
						    MissionGoToStorage = temp1;
						    break;
					    case "MissionGoToItem":
						    MissionGoToItem = temp1;
						    break;
                        case "MissionGoToMission":
						    MissionGoToMission = temp1;
						    break;
					    case "MissionGoToAcceptTest":
						    MissionGoToAcceptTest = temp1;
						    break;
                        case "MissionGoToAcceptGuest":
						    MissionGoToAcceptGuest = temp1;
						    break;
                        case "MissionGoToOvenUnlock":
						    MissionGoToOvenUnlock = temp1;
						    break;
                        case "MissionGoToOvenLevelUp":
						    MissionGoToOvenLevelUp = temp1;
						    break;
                        case "MissionGoToMyRoom":
						    MissionGoToMyRoom = temp1;
						    break;
                        case "MissionGoToBakeRoom":
						    MissionGoToBakeRoom = temp1;
						    break;
                        // MissionGoToChangeCookie and MissionGoToEdit are two cases for two
                        // fields, even with matching samples.
                        case "MissionGoToChangeCookie":
						    MissionGoToChangeCookie = temp1;
						    break;
                        case "MissionGoToFriend":
						    MissionGoToFriend = temp1;
						    break;
                        case "MissionGoToEatCookie":
						    MissionGoToEatCookie = temp1;
						    break;
                        case "MissionGoToChoiseMaster":
						    MissionGoToChoiseMaster = temp1;
						    break;
                        case "MissionGoToEdit":
						    MissionGoToEdit = temp1;
						    break;
                        case "MissionGoToTown":
						    MissionGoToTown = temp1;
						    break;
                        // The MissionType cases assign labels only; no type value is linked to
                        // them here.
                        case "MissionTypeMain":
						    MissionTypeMain = temp1;
						    break;
                        case "MissionTypeGuest":
						    MissionTypeGuest = temp1;
						    break;
                        case "MissionTypeMaster":
						    MissionTypeMaster = temp1;
						    break;
                        case "MissionTypeRecipe":
						    MissionTypeRecipe = temp1;
						    break;
					    case "MissionTypeSelect":
						    MissionTypeSelect = temp1;
						    break;
					    case "MissionTypeDaily":
						    MissionTypeDaily = temp1;
						    break;
					    case "MissionTypeEvent":
						    MissionTypeEvent = temp1;
						    break;
					    case "MissionRewardSubject":
						    MissionRewardSubject = temp1;
						    break;
					    case "MissionDailyHour":
						    MissionDailyHour = temp1;
						    break;
                        case "MissionNoRecipeSubject":
						    MissionNoRecipeSubject = temp1;
						    break;
                        case "MissionNoRecipeContent":
						    MissionNoRecipeContent = temp1;
						    break;
                        case "MissionNoMasterQuestSubject":
						    MissionNoMasterQuestSubject = temp1;
						    break;
                        case "MissionNoMasterQuestContent":
						    MissionNoMasterQuestContent = temp1;
						    break;
					    // The element must be named MissionFull2Zero, digit included.
					    case "MissionFull2Zero":
						    MissionFull2Zero = temp1;
						    break;
                        case "MissionApFullSubject":
						    MissionApFullSubject = temp1;
						    break;
                        case "MissionApFullContent":
						    MissionApFullContent = temp1;
						    break;

                        //倉庫
                        case "StorageSubject":
						    // Assigns StorageSubject, the field declared without a sample comment.
						    StorageSubject = temp1;
						    break;					
                        case "StorageSelectCount":
						    StorageSelectCount = temp1;
						    break;
                        case "StorageSelectAll":
						    StorageSelectAll = temp1;
						    break;
                        case "StorageSelectSummary":
						    StorageSelectSummary = temp1;
						    break;
                        case "StoragePageAll":
						    StoragePageAll = temp1;
						    break;
					    case "StoragePageSubspecies":
						    StoragePageSubspecies = temp1;
						    break;
					    case "StorageButtonSell":
						    StorageButtonSell = temp1;
						    break;
					    case "StorageMsgSellSubject":
						    StorageMsgSellSubject = temp1;
						    break;
					    case "StorageMsgFull":
						    StorageMsgFull = temp1;
						    break;
					    case "StorageMsgGotoStorage":
						    StorageMsgGotoStorage = temp1;
						    break;
					    case "StorageCookieCnt":
						    StorageCookieCnt = temp1;
						    break;
					    case "StorageMaterialMax":
						    StorageMaterialMax = temp1;
						    break;
					    case "StorageMsgLast":
						    StorageMsgLast = temp1;
						    break;
					    // SubspeciesRate is the last storage case and keeps its own name without
					    // the Storage prefix.
					    case "SubspeciesRate":
						    SubspeciesRate = temp1;
						    break;


                        //好友
                        case "FriendSubject":
						    // The friend cases assign the Friend fields one to one.
						    FriendSubject = temp1;
						    break;
                        case "FriendCount":
						    FriendCount = temp1;
						    break;
                        case "FriendExtend":
						    FriendExtend = temp1;
						    break;
                        case "FriendSearchID":
						    FriendSearchID = temp1;
						    break;
                        case "FriendMyID":
						    FriendMyID = temp1;
						    break;
					    case "FriendIDCopy":
						    FriendIDCopy = temp1;
						    break;
					    case "FriendMsgInvite":
						    FriendMsgInvite = temp1;
						    break;
					    case "FriendMsgAccept":
						    FriendMsgAccept = temp1;
						    break;
					    case "FriendMsgCancelInvite":
						    FriendMsgCancelInvite = temp1;
						    break;
					    case "FriendMsgInviteOrCancel":
						    FriendMsgInviteOrCancel = temp1;
						    break;
					    case "FriendMsgCancel":
						    FriendMsgCancel = temp1;
						    break;
					    case "FriendMsgEatCookie":
						    FriendMsgEatCookie = temp1;
						    break;
					    case "FriendMsgEatAndInvite":
						    FriendMsgEatAndInvite = temp1;
						    break;
					    case "FriendMsgEatNotFriend":
						    FriendMsgEatNotFriend = temp1;
						    break;
					    case "FriendVisitMsg":
						    FriendVisitMsg = temp1;
						    break;
					    case "FriendMsgEmpty":
						    FriendMsgEmpty = temp1;
						    break;
					    case "FriendMsgDeleteInvite":
						    FriendMsgDeleteInvite = temp1;
						    break;
						// The indentation of this case differs from its neighbours; it still
						// matches only FriendMsgDeletePending.
						case "FriendMsgDeletePending":
                            FriendMsgDeletePending = temp1;
                            break;
					    case "FriendInfoPending":
						    FriendInfoPending = temp1;
						    break;
					    case "FriendInfoInvite":
						    FriendInfoInvite = temp1;
						    break;
					    case "FriendTagFriend":
						    FriendTagFriend = temp1;
						    break;
					    case "FriendTagRecommend":
						    FriendTagRecommend = temp1;
						    break;
					    case "FriendTagInvite":
						    FriendTagInvite = temp1;
						    break;
					    case "FriendTagPending":
						    FriendTagPending = temp1;
						    break;
					    case "FriendSearchError":
						    FriendSearchError = temp1;
						    break;
					    case "FriendMsgFriended":
						    FriendMsgFriended = temp1;
						    break;
					    case "FriendMsgVisitCheck":
						    FriendMsgVisitCheck = temp1;
						    break;
					    case "FriendMsgIsVisit":
						    FriendMsgIsVisit = temp1;
						    break;
					    case "FriendMsgNotFind":
						    FriendMsgNotFind = temp1;
						    break;
					    // FriendMsgInviteFull ends the friend cases.
					    case "FriendMsgInviteFull":
						    FriendMsgInviteFull = temp1;
						    break;

                        //道具區
                        case "ItemSubject":
						    // The item cases; ItemMsgFriendFull and ItemExtendFriendFull are
						    // separate names.
						    ItemSubject = temp1;
						    break;
                        case "ItemPageItem":
						    ItemPageItem = temp1;
						    break;                        
                        case "ItemPageCoin":
						    ItemPageCoin = temp1;
						    break;
                        case "ItemPagePack":
						    ItemPagePack = temp1;
						    break;
                        case "ItemPageStorage":
						    ItemPageStorage = temp1;
						    break;
                        case "ItemPageChange":
						    ItemPageChange = temp1;
						    break;
                        case "ItemButtonUse":
						    ItemButtonUse = temp1;
						    break;
                        case "ItemButtonBuy":
						    ItemButtonBuy = temp1;
						    break;
                        case "ItemMsgUseSubject":
						    ItemMsgUseSubject = temp1;
						    break;
                        case "ItemMsgUseContent":
						    ItemMsgUseContent = temp1;
						    break;
                        case "ItemMsgNoPkTicketSubject":
						    ItemMsgNoPkTicketSubject = temp1;
						    break;
                        case "ItemMsgNoPkTicketContent":
						    ItemMsgNoPkTicketContent = temp1;
						    break;
                        case "ItemMsgNoApContent":
						    ItemMsgNoApContent = temp1;
						    break;
                        case "ItemMsgSaveSuccess":
						    ItemMsgSaveSuccess = temp1;
						    break;
                        case "ItemMsgUse":
						    ItemMsgUse = temp1;
						    break;
                        case "ItemMsgFriendFull":
						    ItemMsgFriendFull = temp1;
						    break;                        
                        case "ItemExtendFriendFull":
						    ItemExtendFriendFull = temp1;
						    break;   
					    case "ItemMsgBuySubject":
						    ItemMsgBuySubject = temp1;
						    break;
					    case "ItemMsgBuyContent":
						    ItemMsgBuyContent = temp1;
						    break;
					    case "ItemMsgChangeContent":
						    ItemMsgChangeContent = temp1;
						    break;
                        case "ItemMsgBuyPackContent":
						    ItemMsgBuyPackContent = temp1;
						    break;
                        case "ItemMsgBuyPackRemark":
						    ItemMsgBuyPackRemark = temp1;
						    break;
					    case "ItemMsgNoCoinSubject":
						    ItemMsgNoCoinSubject = temp1;
						    break;
					    case "ItemMsgNoCoinContent":
						    ItemMsgNoCoinContent = temp1;
						    break;
					    case "ItemMsgNoGemSubject":
						    ItemMsgNoGemSubject = temp1;
						    break;
                        // ItemMsgCannotChange is placed between ItemMsgNoGemSubject and
                        // ItemMsgNoGemContent; position has no effect.
                        case "ItemMsgCannotChange":
						    ItemMsgCannotChange = temp1;
						    break;
					    case "ItemMsgNoGemContent":
						    ItemMsgNoGemContent = temp1;
						    break;
					    case "ItemMsgNoCoinWithDemo":
						    ItemMsgNoCoinWithDemo = temp1;
						    break;
                        case "ItemMsgCannotBuy":
						    ItemMsgCannotBuy = temp1;
						    break;
                        case "ItemMsgHavePack":                         // 20150313 購物包
						    ItemMsgHavePack = temp1;
						    break;
                        //烤箱
                        case "OvenMsgHighestSubject":
						    // The oven cases must keep the OvenMsgLeveUp spelling for the three
						    // LeveUp keys.
						    OvenMsgHighestSubject = temp1;
						    break;
                        case "OvenMsgHighestContent":
						    OvenMsgHighestContent = temp1;
						    break;
                        case "OvenMsgLeveUpSubject":
						    OvenMsgLeveUpSubject = temp1;
						    break;                        
                        case "OvenMsgLeveUpTitle":
						    OvenMsgLeveUpTitle = temp1;
						    break;
                        case "OvenMsgLeveUpCakeNum":
						    OvenMsgLeveUpCakeNum = temp1;
						    break;
                        case "OvenMsgLeveUpSize":
						    OvenMsgLeveUpSize = temp1;
						    break;
                        case "OvenMsgLeveUpContent":
						    OvenMsgLeveUpContent = temp1;
						    break;
                        case "OvenMsgBakingSubject":
						    OvenMsgBakingSubject = temp1;
						    break;
                        case "OvenMsgBakingContent":
						    OvenMsgBakingContent = temp1;
						    break;
                        case "OvenMsgNoTurboSubject":
						    OvenMsgNoTurboSubject = temp1;
						    break;
                        case "OvenMsgNoTurboContent":
						    OvenMsgNoTurboContent = temp1;
						    break;
                        //戳戳樂
                        case "TouchResultSubject":
						    // The four Touch cases fill the Touch fields.
						    TouchResultSubject = temp1;
						    break;                        
                        case "TouchResultContent":
						    TouchResultContent = temp1;
						    break;                        
                        case "TouchBackSubject":
						    TouchBackSubject = temp1;
						    break;                        
                        case "TouchBackContent":
						    TouchBackContent = temp1;
						    break;
                        //烘焙機會排行榜
                        case "RankMassageSubject":
						    // The ranking cases must keep the Massage spelling used by the fields.
						    RankMassageSubject = temp1;
						    break;
                        case "RankMassageMyScore":
						    RankMassageMyScore = temp1;
						    break;                    
                        case "RankMassageBestScore":
						    RankMassageBestScore = temp1;
						    break;                        
                        case "RankMassageMyTop":
						    RankMassageMyTop = temp1;
						    break;                        
                        case "RankMassagePlayerName":
						    RankMassagePlayerName = temp1;
						    break;                        
                        case "RankMassageNextTime":
						    RankMassageNextTime = temp1;
						    break;                        
                        case "RankPageTotal":
						    RankPageTotal = temp1;
						    break;
                        case "RankPageOnce":
						    RankPageOnce = temp1;
						    break;
                        case "RankButtonRewardTop":
						    RankButtonRewardTop = temp1;
						    break;                        
                        case "RankRewardTopSubject":
						    RankRewardTopSubject = temp1;
						    break;                     
                        case "RankRewardTopContent":
						    RankRewardTopContent = temp1;
						    break;     
                        case "RankRewardNotTopContent":
						    RankRewardNotTopContent = temp1;
						    break;
						// These cases use tabs in their indentation; matching is unaffected.
						case "RankTopRewardGift":
						    RankTopRewardGift = temp1;
						    break;
						case "RankTargetCookie":
						    RankTargetCookie = temp1;
						    break;
						case "RankTargetMassage":
						    RankTargetMassage = temp1;
						    break;
						case "MassageRewardSubject":
						    MassageRewardSubject = temp1;
						    break;
						case "MassageRewardConfirmSubject":
						    MassageRewardConfirmSubject = temp1;
						    break;
						case "MassageRewardConfirmContent":
						    MassageRewardConfirmContent = temp1;
						    break;
						case "MassageUseStorage":
						    MassageUseStorage = temp1;
						    break;
						case "MassageNoMasterSubject":
						    MassageNoMasterSubject = temp1;
						    break;
						case "MassageNoMasterContent":
						    MassageNoMasterContent = temp1;
						    break;
                        
                        //我的附近                        
                        case "RankPageTop":
						    // The nearby-ranking cases fill RankPageTop through
						    // RankAsk2PlayContent.
						    RankPageTop = temp1;                            
						    break;
                        case "RankRewardTop":
						    RankRewardTop = temp1;                            
						    break;
                        case "RankNowRange":
						    RankNowRange = temp1;                            
						    break;
                        case "RankUpdateTime":
						    RankUpdateTime = temp1;                            
						    break;
                        case "RankAsk2PlaySubject":
						    RankAsk2PlaySubject = temp1;                            
						    break;
                        case "RankAsk2PlayContent":
						    RankAsk2PlayContent = temp1;                            
						    break;

                        //每日Top3                        
                        case "TownTop3Subject":
						    // The TownTop3 cases fill seven fields; trailing spaces after each
						    // assignment have no effect.
						    TownTop3Subject = temp1;                            
						    break;
                        case "TownTop3Content":
						    TownTop3Content = temp1;                            
						    break;
                        case "TownTop3ButtonBless":
						    TownTop3ButtonBless = temp1;                            
						    break;
                        case "TownTop3ButtonJealousy":
						    TownTop3ButtonJealousy = temp1;                            
						    break;
                        case "TownTop3SaidContent":
						    TownTop3SaidContent = temp1;                            
						    break;
                        case "TownTop3BlessedSubject":
						    TownTop3BlessedSubject = temp1;                            
						    break;
                        case "TownTop3JealousSubject":
						    TownTop3JealousSubject = temp1;                            
						    break;
					    //網路連線
                        case "SystemError":
						    // The network cases assign the System fields.
						    SystemError = temp1;
						    break;
					    case "SystemLoginFail":
						    SystemLoginFail = temp1;
						    break;
					    case "SystemParameterError":
						    SystemParameterError = temp1;
						    break;
					    case "SystemNetworkFail":
						    SystemNetworkFail = temp1;
						    break;
					    case "SystemConnectFailSubject":
						    SystemConnectFailSubject = temp1;
						    break;
					    // The element must be named SystemConnectFailConetnt with this spelling.
					    case "SystemConnectFailConetnt":
						    SystemConnectFailConetnt = temp1;
						    break;                        
					    case "SystemDoubleLogin":
						    SystemDoubleLogin = temp1;
						    break;                        
                        case "SystemMaintainSubject":
						    SystemMaintainSubject = temp1;
						    break;
                        case "SystemMaintainContent":
						    SystemMaintainContent = temp1;
						    break;  
					    case "SystemBlockSubject":
						    SystemBlockSubject = temp1;
						    break;
                        case "SystemTimeError":
						    SystemTimeError = temp1;
						    break;
                        case "SystemRetryContent":
						    SystemRetryContent = temp1;
						    break;
					    case "SystemAfterMaintainContent":
						    SystemAfterMaintainContent = temp1;
						    break;
					    // Matches SystemToLongContent exactly.
					    case "SystemToLongContent":
						    SystemToLongContent = temp1;
						    break;
					    case "SystemMassageTimeError":
						    SystemMassageTimeError = temp1;
						    break;
					    case "SystemMassageEnding":
						    SystemMassageEnding = temp1;
						    break;

                        //新手導引
                        case "NewHandMessageEndContent":
						    // NewHandMessageEndContent is the only case in its group.
						    NewHandMessageEndContent = temp1;
						    break;

                        //小遊戲
                        case "MiniGameButtonMassage":
						    // The mini game cases fill three fields.
						    MiniGameButtonMassage = temp1;
						    break;
                        case "MiniGameNameBattle":
						    MiniGameNameBattle = temp1;
						    break;
                        case "MiniGameNameMassage":
						    MiniGameNameMassage = temp1;
						    break;

                       //真探
                        case "PopMessageSubject":
						    // PopMessageSubject and PopMessageContent are filled by these two
						    // cases.
						    PopMessageSubject = temp1;
						    break;
                        case "PopMessageContent":
						    PopMessageContent = temp1;
						    break;
                        //問卷
                        case "SurveyMessageSubject":
						    // The survey cases fill three fields.
						    SurveyMessageSubject = temp1;
						    break;
                        case "SurveyMessageContent":
						    SurveyMessageContent = temp1;
						    break;
					    case "SurveyButtonGo":
						    SurveyButtonGo = temp1;
						    break;


                        //設定
                        case "SettingSubject":
						    // The settings cases assign each Setting field from the element of the
						    // same name.
						    SettingSubject = temp1;
						    break;
						case "SettingButtonChangeName":
						    SettingButtonChangeName = temp1;
						    break;
						case "SettingChangeNameMsgSubject":
						    SettingChangeNameMsgSubject = temp1;
						    break;
						case "SettingChangeNameMsg1":
						    SettingChangeNameMsg1 = temp1;
						    break;
						case "SettingChangeNameMsg2":
						    SettingChangeNameMsg2 = temp1;
						    break;
						case "SettingChangeNameMsg3":
						    SettingChangeNameMsg3 = temp1;
						    break;
						case "SettingChangeNameMsg4":
						    SettingChangeNameMsg4 = temp1;
						    break;
					    case "SettingUserCode":
						    SettingUserCode = temp1;
						    break;
					    case "SettingVersion":
						    SettingVersion = temp1;
						    break;
					    case "SettingItemName":
						    SettingItemName = temp1;
						    break;
					    case "SettingItemTitle":
						    SettingItemTitle = temp1;
						    break;
					    case "SettingItemHello":
						    SettingItemHello = temp1;
						    break;
                        case "SettingItemTown":
						    SettingItemTown = temp1;
						    break;
                        case "SettingItemTown2":
						    SettingItemTown2 = temp1;
						    break;
					    case "SettingItemFriendCode":
						    SettingItemFriendCode = temp1;
						    break;
					    case "SettingDefaultFriendCode":
						    SettingDefaultFriendCode = temp1;
						    break;
					    case "SettingTitleSubject":
						    SettingTitleSubject = temp1;
						    break;
					    case "SettingNoTitleContent":
						    SettingNoTitleContent = temp1;
						    break;
					    case "SettingInviteCodeError":
						    SettingInviteCodeError = temp1;
						    break;
					    case "SettingInviteCodeSuccess":
						    SettingInviteCodeSuccess = temp1;
						    break;
					    case "SettingInviteCodeInputed":
						    SettingInviteCodeInputed = temp1;
						    break;
					    case "SettingInviteCodeMy":
						    SettingInviteCodeMy = temp1;
						    break;
					    case "SettingGotoInvite":
						    SettingGotoInvite = temp1;
						    break;
					    case "SettingMemberRecruit":
						    SettingMemberRecruit = temp1;
						    break;

                        //訊息                       						
                        case "MessageMoodAdd":
						    // MessageMoodAdd opens the message group here even though it is
						    // declared further down; order does not matter.
						    MessageMoodAdd = temp1;
						    break;
					    case "MessageIAPLock":
						    MessageIAPLock = temp1;
						    break;
					    case "MessagePurchaseIngift":
						    MessagePurchaseIngift = temp1;
						    break;
                        case "MessageComingSoonSubject":
						    MessageComingSoonSubject = temp1;
						    break;
					    case "MessageComingSoonContent":
						    MessageComingSoonContent = temp1;
						    break;
                        case "MessagePurchaseSuccessSubject":
						    MessagePurchaseSuccessSubject = temp1;
						    break;
					    case "MessagePurchaseSuccessContent":
						    MessagePurchaseSuccessContent = temp1;
						    break;
					    case "MessagePurchaseFail":
						    MessagePurchaseFail = temp1;
						    break;                        
                        case "MessageConnectStoreFail":
						    MessageConnectStoreFail = temp1;
						    break;                          
                        case "MessageSubject":
						    MessageSubject = temp1;
						    break;                        
				        // The odd indentation of this case has no effect on matching.
				        case "MessageRechargeSuccess":
						    MessageRechargeSuccess = temp1;
						    break;
                        case "MessageReturnNull":
						    MessageReturnNull = temp1;
						    break;
                        case "MessageStoreReturn":
						    MessageStoreReturn = temp1;
						    break;
					    case "MessageExp":
						    MessageExp = temp1;
						    break;
					    case "MessageMatFull":
						    MessageMatFull = temp1;
						    break;
					    case "MessageMatFullTip":
						    MessageMatFullTip = temp1;
						    break;
					    case "MessageDecoFull":
						    MessageDecoFull = temp1;
						    break;
					    case "MessageDressFull":
						    MessageDressFull = temp1;
						    break;
					    case "MessageMyRecipeNull":
						    MessageMyRecipeNull = temp1;
						    break;
					    case "MessageNotYetContent":
						    MessageNotYetContent = temp1;
						    break;
					    case "MessageDelItem":
						    MessageDelItem = temp1;
						    break;
					    case "MessageDelItemInfo":
						    MessageDelItemInfo = temp1;
						    break;
					    case "MessageSentGift":
						    MessageSentGift = temp1;
						    break;
					    case "MessageGiftDescrip":
						    MessageGiftDescrip = temp1;
						    break;
					    case "MessageIncreaseValue":
						    MessageIncreaseValue = temp1;
						    break;
					    case "MessageUpdateValue":
						    MessageUpdateValue = temp1;
						    break;
					    case "MessageMaxValue":
						    MessageMaxValue = temp1;
						    break;
					    case "MessageRemainDay":
						    MessageRemainDay = temp1;
						    break;
					    case "MessageRemainHour":
						    MessageRemainHour = temp1;
						    break;
					    case "MessageRemainMinute":
						    MessageRemainMinute = temp1;
						    break;
					    case "MessageRemainOneMinute":
						    MessageRemainOneMinute = temp1;
						    break;
                        // The later Msg fields, from MsgPayLVUp to MsgEatShareCookie, are filled
                        // within the message group.
                        case "MsgPayLVUp":
						    MsgPayLVUp = temp1;
						    break;
                        case "MsgStrgFull":
						    MsgStrgFull = temp1;
						    break;
                        case "MsgExpLack":
						    MsgExpLack = temp1;
						    break;
                        case "MsgGotCookie":
						    MsgGotCookie = temp1;
						    break;
                        case "MsgEatShareCookie":
						    MsgEatShareCookie = temp1;
						    break;

                        //留言板
                        case "ChatroomSubject":
						   // The chat cases assign the Chat fields; the notes on some of them are
						   // only labels.
						   ChatroomSubject = temp1;
						    break;
                        case "ChatMsgSubject":
						   ChatMsgSubject = temp1;
						    break;
                        case "ChatMsgContent":
						   ChatMsgContent = temp1;
						    break;
                        case "ChatBtnBlock":
						   ChatBtnBlock = temp1;
						    break;                        
                       case "ChatBlockSubject":
						   ChatBlockSubject = temp1;
						    break;                        
						case "ChatBlockTips":
						   ChatBlockTips = temp1;
						    break;                        
                       case "ChatBlockMsg":
						   ChatBlockMsg = temp1;
						    break;
                       case "ChatMsgIdle":                                  // 閒置提示
						   ChatMsgIdle = temp1;
						    break;
                       case "ChatMsgLoginTime":                             // 線上時間提示
						   ChatMsgLoginTime = temp1;
						    break;
                       case "ChatMsgNetError":                              // 網路閃斷
						   ChatMsgNetError = temp1;
						    break;
                       case "ChatMsgBlock":                                 // 封鎖清單解除
						   ChatMsgBlock = temp1;
						    break;
                       case "ChatMsgReconnect":                             // 重新連線
						   ChatMsgReconnect = temp1;
						    break;

                       //扭蛋
                       case "GachaSubject":                                 // 解謎裝備商店
						   // The notes in the gacha cases differ from the field samples; the
						   // loaded value comes only from the XML.
						   GachaSubject = temp1;
						    break;
                       case "GachaRewardSubject":                           // 恭喜您抽中了謎團巧克力呦
						   GachaRewardSubject = temp1;
						    break;
                       case "GachaRewardPuzzle":                            // 迷你扭蛋
						   GachaRewardPuzzle = temp1;
						    break;
                       case "GachaRateButton":                              // $了解更多
						   GachaRateButton = temp1;
						    break;
                       case "GachaRateSubject":                             //有機會獲得#$，快來嘗試吧！
						   GachaRateSubject = temp1;
						    break;
                       case "GachaRateContent":                             // 有機會獲得
						   GachaRateContent = temp1;
						    break;
                       case "GachaPuzzleEvent":                             // 迷你扭蛋活動
						   GachaPuzzleEvent = temp1;
						    break;
                       case "GachaTimesNormal":                             // 再抽一次
						   GachaTimesNormal = temp1;
						    break;
                       case "GachaTimesChain":                              // 再抽追加連鎖次數
						   GachaTimesChain = temp1;
						    break;
                       case "GachaPageNormal":                              // 一般機率
						   GachaPageNormal = temp1;
						    break;
                       case "GachaPageSpecial":                             // 隱藏機率
						   GachaPageSpecial = temp1;
						    break;
                       case "GachaConfirmSubject":                         // 兌換扭蛋
						   GachaConfirmSubject = temp1;
						    break;                        
                       case "GachaConfirmContent":                         // 確認是否兌換迷你扭蛋
						   GachaConfirmContent = temp1;
						    break;
                       case "GachaTicketNum":                              // 持有件
						   GachaTicketNum = temp1;
						    break;
                       case "GachaStatusDouble":                           // 禮物卡加倍
						   GachaStatusDouble = temp1;
						    break;
                       case "GachaStatusGift":                             // 禮物數量加倍
						   GachaStatusGift = temp1;
						    break;
                      case "GachaNoneSubject":
						   GachaNoneSubject = temp1;
						    break;
                      case "GachaNoneContent":
						   GachaNoneContent = temp1;
						    break;
                      case "GachaAgain":
						   GachaAgain = temp1;
						    break;
                      case "GachaRightNow":
						   GachaRightNow = temp1;
						    break;
                      case "GachaPuzzleSubject":
						   GachaPuzzleSubject = temp1;
						    break;						   
                      case "GachaMsgGot":
						   GachaMsgGot = temp1;
						    break;
                      case "GachaMsgGotStory":
						    GachaMsgGotStory = temp1;
						    break;
                        case "GachaAnimMsgGotStory":
						   GachaAnimMsgGotStory = temp1;
						    break;
                       case "GachaMsgReadStory":
						   GachaMsgReadStory = temp1;
						    break;
                       case "GachaMsgReadLater":
						   GachaMsgReadLater = temp1;
						    break;
                      case "GachaMsgDoubleReward":
						   GachaMsgDoubleReward = temp1;
						    break;
                      case "GachaMsgStorageFull":
						   GachaMsgStorageFull = temp1;
						    break;
                      case "GachaMsgFullTips":
						   GachaMsgFullTips = temp1;
						    break;
                        // GachaTreePrecede through GachaPromiseGet stay in the same switch as the
                        // other gacha cases.
                        case "GachaTreePrecede":
						   GachaTreePrecede = temp1;
						    break;
                        case "GachaProgressNotify":
						   GachaProgressNotify = temp1;
						    break;                        
                        case "GachaOwnNotify":
						   GachaOwnNotify = temp1;
						    break;
                        case "GachaPromiseNum":
						   GachaPromiseNum = temp1;
						    break;                        
						case "GachaPromiseNow":
                            GachaPromiseNow = temp1;
                            break;
                        case "GachaFullRewarded":
						   GachaFullRewarded = temp1;
						    break;
                        case "GachaFullToReward":
						   GachaFullToReward = temp1;
						    break;                        
                        case "GachaPromiseGet":
						   GachaPromiseGet = temp1;
						    break;

                        //換裝
                        case "DressModeDressing":
						   // The dress cases assign the Dress fields; indentation varies without
						   // effect.
						   DressModeDressing = temp1;
						    break;                        
						 case "DressModeThrowing":
						   DressModeThrowing = temp1;
						    break;
                         case "DressPage1":
						   DressPage1 = temp1;
						    break;                        
						 case "DressPage2":                             // 角色好感度區塊 取消
						   DressPage2 = temp1;
						    break;
                         case "DressPage3":
						   DressPage3 = temp1;
						    break;
                         case "DressPage4":
						   DressPage4 = temp1;
						    break;
                       case "DressPage5":
						   DressPage5 = temp1;
						    break;
                       case "DressComfortable":
						   DressComfortable = temp1;
						    break;
                       case "DressStorage":
						   DressStorage = temp1;
						    break;
                       case "DressComfortableSubject":
						   DressComfortableSubject = temp1;
						    break;
                       case "DressComfortableContent":
						   DressComfortableContent = temp1;
						    break;
                       case "DressSaveSubject":
						   DressSaveSubject = temp1;
						    break;
                       case "DressSaveContent":
						   DressSaveContent = temp1;
						    break;                        
                       case "DressButtonSave":
						   DressButtonSave = temp1;
						    break;                        
						case "DressButtonExit":
						   DressButtonExit = temp1;
						    break;
                       case "DressEnergyTipMsg":
						   DressEnergyTipMsg = temp1;
						    break;
                       
                    //成就訊息
                        case "AchievementSubject":
						   // The achievement cases fill five fields.
						   AchievementSubject = temp1;
						    break;
                       case "AchievementList":
						   AchievementList = temp1;
						    break;
                        case "AchievementMsgReward":
						   AchievementMsgReward = temp1;
						    break;
                        case "AchievementRewardSubject":
						   AchievementRewardSubject = temp1;
						    break;
                        case "AchievementRewardTitle":
						   AchievementRewardTitle = temp1;
						    break;
                    //登入歷程
                    case "LoginRewardSubject":
                        // LoginRewardSubject, Date and Msg are filled by these three cases.
                        LoginRewardSubject = temp1;
                        break;
                    case "LoginRewardDate":
                        LoginRewardDate = temp1;
                        break;
                    case "LoginRewardMsg":
                        LoginRewardMsg = temp1;
                        break;
                    //測試用
                    case "MessageTestAvatarSubject":
                        // The test avatar cases are loaded like the others; nothing restricts when
                        // they are assigned.
                        MessageTestAvatarSubject = temp1;
                        break;
                    case "MessageTestAvatarContent":
                        MessageTestAvatarContent = temp1;
                        break;

                    case "TownHouseNotMaster":							// 城鎮尚未擁有朋友，小屋顯示文字
                        TownHouseNotMaster = temp1;
                        break;

                    case "RecipeAcitveSubject":                         // 配方啟用提示
                        RecipeAcitveSubject = temp1;
                        break;

                    case "AnnounceSubject":                             // 公告
                        AnnounceSubject = temp1;
                        break;

                    // 按鈕提醒
                    case "MenuIconEvent":                               // 訂單
                        // The MenuIcon cases each fill one field; the notes only label them.
                        MenuIconEvent = temp1;
                        break;
                    case "MenuIconStore":                               // 商店街
                        MenuIconStore = temp1;
                        break;
                    case "MenuIconFriends":                             // 朋友
                        MenuIconFriends = temp1;
                        break;
                    case "MenuIconSetup":                               // 設定
                        MenuIconSetup = temp1;
                        break;
                    case "MenuIconMiniGame":                            // 小遊戲
                        MenuIconMiniGame = temp1;
                        break;
                    case "MenuIconStorage":                         // 倉庫
                        MenuIconStorage = temp1;
                        break;
                    case "MenuIconDecoration":                      // 裝潢
                        MenuIconDecoration = temp1;
                        break;
                    case "MenuIconAvatar":                          // 裝扮
                        MenuIconAvatar = temp1;
                        break;
                    case "MenuIconMove":                            // 搬動
                        MenuIconMove = temp1;
                        break;
                    case "MenuIconHome":                            // 回首頁
                        MenuIconHome = temp1;
                        break;
                    case "MenuIconMyRoom":                          // 小屋
                        MenuIconMyRoom = temp1;
                        break;
                    case "MenuIconBakeRoom":                        // 工作間
                        MenuIconBakeRoom = temp1;
                        break;
                    case "MenuIconTown":                            // 市集
                        MenuIconTown = temp1;
                        break;
					// 裝飾系統
					case "DecoTagWallpaper":
						// The decoration tag cases fill the seven DecoTag fields, which have no
						// sample comments.
						DecoTagWallpaper = temp1;
						break;
					case "DecoTagFloor":
						DecoTagFloor = temp1;
						break;
					case "DecoTagDesk":
						DecoTagDesk = temp1;
						break;
                    case "DecoTagDoor":
                        DecoTagDoor = temp1;
                        break;
                    case "DecoTagWindow":
						DecoTagWindow = temp1;
						break;
					case "DecoTagMural":
						DecoTagMural = temp1;
						break;
					case "DecoTagDeco":
						DecoTagDeco = temp1;
						break;

                    //20160321_每日登入
                    case "DailyLoginSubject":
                        // DailyLoginSubject and DailyLoginContent are filled here.
                        DailyLoginSubject = temp1;
                        break;
                    case "DailyLoginContent":
                        DailyLoginContent = temp1;
                        break;

                    //20160324_我的配方
                    case "MyRecipeSubject":
                        MyRecipeSubject = temp1;
                        break;

                    //20160826_序號兌換
                    case "SerialNumSubject":
                        // The serial number cases fill nine fields; spacing around the equals sign
                        // has no effect.
                        SerialNumSubject = temp1;
                        break;
                    case "SerialNumInput":
                        SerialNumInput= temp1;
                        break;
                    case "SerialNumTip":
                        SerialNumTip= temp1;
                        break;
                    case "SerialNumRewardedSubject":
                        SerialNumRewardedSubject = temp1;
                        break;
                    case "SerialNumRewardedContent":
                        SerialNumRewardedContent = temp1;
                        break;
                    case "SerialNumErrorSubject":
                        SerialNumErrorSubject = temp1;
                        break;
                    case "SerialNumErrorContent":
                        SerialNumErrorContent = temp1;
                        break;
                    case "SerialNumSuccessSubject":
                        SerialNumSuccessSubject = temp1;
                        break;
                    case "SerialNumSuccessContent":
                        SerialNumSuccessContent = temp1;
                        break;

                    // The Meeting cases fill ten fields with no group note above them.
                    case "MeetingMasterSubject":
                        MeetingMasterSubject = temp1;
                        break;
                    case "MeetingMasterContent":
                        MeetingMasterContent = temp1;
                        break;
                    case "MeetingButtonInvite":
                        MeetingButtonInvite = temp1;
                        break;
                    case "MeetingInviteFullSubject":
                        MeetingInviteFullSubject = temp1;
                        break;
                    case "MeetingInviteFullContent":
                        MeetingInviteFullContent = temp1;
                        break;
                    case "MeetingMsgNoMoodSubject":
                        MeetingMsgNoMoodSubject = temp1;
                        break;
                    case "MeetingMsgNoMoodContent":
                        MeetingMsgNoMoodContent = temp1;
                        break;
                    case "MeetingMsgAddMood":
                        MeetingMsgAddMood = temp1;
                        break;
                    case "MeetingMsgFullMoodSubject":
                        MeetingMsgFullMoodSubject = temp1;
                        break;
                    case "MeetingMsgFullMoodContent":
                        MeetingMsgFullMoodContent = temp1;
                        break;
                    // TownDailyInviteTimes is a string, so a number typed in the element stays
                    // text; any parsing is up to whoever reads it.
                    case "TownDailyInviteTimes":
                        TownDailyInviteTimes = temp1;
                        break;

                    //20170308_營養補充
                    case "TownFillSubject":
                        // The three TownFill cases fill their fields.
                        TownFillSubject = temp1;
                        break;
                    case "TownFillContent":
                        TownFillContent = temp1;
                        break;
                    case "TownFillTimesContent":
                        TownFillTimesContent = temp1;
                        break;
                    
                    //20170308_營養補充
                    case "TownNoFillSubject":
                        // TownNoFillSubject and TownNoFillContent are the last cases; an element
                        // after these in the file with an unknown name is still skipped.
                        TownNoFillSubject = temp1;
                        break;
                    case "TownNoFillContent":
                        TownNoFillContent = temp1;
                        break;
					}

				}
            }
		}

        // 取得口味群組名稱
        public static string GetGroupName(string group)
        {
            // Matches the group text keys exactly, with no trimming or normalization. A null or
            // unknown key, or one with extra spaces, goes to default and returns string.Empty. A
            // matched key returns the loaded field, which is null if LoadXml has not set it.
            switch (group)
            {
                case "香料":
                    return MissionSweetyType1;
                case "堅果":
                    return MissionSweetyType2;
                case "水果":
                    return MissionSweetyType3;
                case "其他":
                    return MissionSweetyType4;
                // The fifth key returns MissionSweetyType5 and the sixth returns
                // MissionSweetyType6; each key maps to exactly one field.
                case "活動":
                    return MissionSweetyType5;
                case "特殊":
                    return MissionSweetyType6;
                // string.Empty rather than null, so an unknown key is told apart from a known key
                // whose field is not loaded only by that difference.
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Maps a numeric group id to a loaded label by comparing it with the int values of
        /// DefineGame.GroupEnum members. Nut, Fruit and Spice give MissionSweetyType2, 3 and 1,
        /// Event gives MissionSweetyType4, and Special gives MissionSweetyType6. Any other int,
        /// including values outside the enum, returns string.Empty. A matched id returns null if
        /// the field was never loaded.
        /// </summary>
        public static string GetGroupNameById(int groupId)
        {
            // The case labels are the enum values cast to int at compile time, so renumbering a
            // member of DefineGame.GroupEnum changes which ids match here with no edit to this
            // method. Two members sharing one value would stop this switch from compiling.
            switch (groupId)
            {
                case (int)DefineGame.GroupEnum.Nut:
                    return MissionSweetyType2;
                case (int)DefineGame.GroupEnum.Fruit:
                    return MissionSweetyType3;
                case (int)DefineGame.GroupEnum.Spice:
                    return MissionSweetyType1;
                case (int)DefineGame.GroupEnum.Event:
                    return MissionSweetyType4;//其他
                case (int)DefineGame.GroupEnum.Special:
                    return MissionSweetyType6;
                // The default covers every id without a case, and in that case no field is read.
                default:
                    return string.Empty;
            }
        }
    }
