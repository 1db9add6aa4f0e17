/// <summary>
/// Copies chat messages into a shared static log that holds at most the configured history size,
/// dropping the oldest entry once it overflows.
/// </summary>
public class ChatLog{

	public static System.Collections.ArrayList arryChats;

	public	int id;
	public	int uid;
	public	string type;
	public	string msg;
	public	string nickName;


	public static ChatLog addChatLog(ChatMsg chatMsg){
		if(arryChats==null){
			arryChats=new System.Collections.ArrayList();
		}
		
		ChatLog c=new ChatLog();
		// The id is the log count before this entry is added.
		if(arryChats!=null)c.id=arryChats.Count;
		c.type=chatMsg.type;
		c.uid=chatMsg.uid;
		c.msg=chatMsg.msg;
		c.nickName=chatMsg.nickName;
		arryChats.Add(c);
		
		if(arryChats.Count>BaseParameters.chatHistoryMax){
			arryChats.RemoveAt(0);
		}
		return c;
	}

	//作測試用
	public static void setChatLog(){
		// Adds 30 entries that carry only message text.
		for(int i=0;i<30;i++){
			ChatMsg c=new ChatMsg();
			c.msg="msg..."+i;
			addChatLog(c);
		}
	}

	public ChatLog(){
	}
}
