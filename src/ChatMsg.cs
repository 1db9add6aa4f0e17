/// <summary>
/// 聊天室伺服器傳來的一則訊息 (聊天或推播)
/// </summary>
public class ChatMsg{

	public	int uid;				// 發言者ID (推播時為推播ID)
	public	string type;			// 訊息種類 chat / push
	public	string msg;
	public	string nickName;
	public	int frequency;			// 推播間隔(分鐘)
	public	string startTime;		// 推播開始 yyyy-MM-dd HH:mm:ss
	public	string endTime;			// 推播結束 yyyy-MM-dd HH:mm:ss

	public ChatMsg(){
	}
}
