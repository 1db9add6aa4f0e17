/*
 * A background thread opens the TCP connection, sends a login line and flushes the lines Send
 * queued before the connection was up. It then reads lines until the stream ends. Received lines
 * pass through queueReceived, which lockQueue guards, and Update handles them on the main thread.
 * Push messages go to PushInfo and all others go to ChatLog. isConnected, also guarded by
 * lockQueue, decides whether Send writes a line directly or queues it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// 聊天室客戶端: 以TCP連到聊天室伺服器 (BaseParameters.pathChatroom / portChatroom),
/// 每行一個JSON. 收到的聊天進 ChatLog, 推播進 PushInfo.
/// </summary>
public class ChatRoom : MonoBehaviour
{
	public static ChatRoom chatRoom;

	private TcpClient client;
	private StreamWriter writer;
	private Thread threadReceive;
	private readonly Queue<string> queueReceived = new Queue<string>();
	private readonly Queue<string> queueSend = new Queue<string>();	// 連線前要送出的
	private readonly object lockQueue = new object();
	private bool isConnected;

	void Awake()
	{
		chatRoom = this;
	}

	void Start()
	{
		if (BaseParameters.isChatroomOpen && !string.IsNullOrEmpty(BaseParameters.pathChatroom) && BaseParameters.portChatroom > 0)
		{
			string host = BaseParameters.pathChatroom;
			int port = BaseParameters.portChatroom;
			threadReceive = new Thread(() => Receive(host, port));
			threadReceive.IsBackground = true;
			threadReceive.Start();
		}
	}

	void Update()
	{
		// Only the dequeue happens under the lock and ReceivedLine runs outside it, so the receive
		// thread is not blocked while a message is handled.
		while (true)
		{
			string line;
			lock (lockQueue)
			{
				if (queueReceived.Count == 0)
				{
					break;
				}
				line = queueReceived.Dequeue();
			}
			ReceivedLine(line);
		}
	}

	void OnDestroy()
	{
		if (chatRoom == this)
		{
			chatRoom = null;
		}
		Close();
	}

	/// <summary>
	/// 檢舉/封鎖聊天室的玩家
	/// </summary>
	public void sentBlokcInfo(int blockUid, string blockName, string blockId, string reason)
	{
		JSONObject jsonObj = NewCommand("block");
		jsonObj.AddField("blockUid", blockUid);
		jsonObj.AddField("blockName", blockName);
		jsonObj.AddField("blockId", blockId);
		jsonObj.AddField("reason", reason);
		Send(jsonObj);
	}

	/// <summary>
	/// 改名後通知聊天室
	/// </summary>
	public static void updateNickname()
	{
		if (chatRoom != null && Member.myMember != null)
		{
			chatRoom.Send(chatRoom.NewCommand("nickname"));
		}
	}

	private JSONObject NewCommand(string act)
	{
		JSONObject jsonObj = new JSONObject(JSONObject.Type.OBJECT);
		jsonObj.AddField("act", act);
		jsonObj.AddField("uid", Member.myMember.uid);
		jsonObj.AddField("nickName", Member.myMember.lastname + Member.myMember.firstname);
		return jsonObj;
	}

	private void Send(JSONObject jsonObj)
	{
		string line = jsonObj.ToString();
		lock (lockQueue)
		{
			// Checking isConnected and enqueueing under one lock pairs with the drain in Receive.
			// A line is either queued before the drain finishes or written directly after it, so
			// none is left behind. After the connection ends, lines are only queued.
			if (!isConnected)
			{
				queueSend.Enqueue(line);
				return;
			}
		}
		WriteLine(line);
	}

	private void WriteLine(string line)
	{
		try
		{
			// The writer lock keeps lines from the main thread and the receive thread from
			// interleaving. A write error is logged and that line is lost.
			lock (writer)
			{
				writer.Write(line);
				writer.Write('\n');
				writer.Flush();
			}
		}
		catch (Exception e)
		{
			Debug.Log("聊天室送出失敗..." + e.Message);
		}
	}

	// 背景執行緒: 連線, 登入, 收訊息
	private void Receive(string host, int port)
	{
		try
		{
			client = new TcpClient();
			client.Connect(host, port);
			NetworkStream stream = client.GetStream();
			writer = new StreamWriter(stream, new UTF8Encoding(false));
			StreamReader reader = new StreamReader(stream, Encoding.UTF8);
			// Login is written before any queued command. NewCommand reads Member.myMember here,
			// on the background thread.
			WriteLine(NewCommand("login").ToString());
			while (true)
			{
				string line;
				lock (lockQueue)
				{
					if (queueSend.Count == 0)
					{
						isConnected = true;
						break;
					}
					line = queueSend.Dequeue();
				}
				WriteLine(line);
			}
			string received;
			while ((received = reader.ReadLine()) != null)
			{
				lock (lockQueue)
				{
					queueReceived.Enqueue(received);
				}
			}
		}
		catch (Exception e)
		{
			Debug.Log("聊天室連線中斷..." + e.Message);
		}
		// Runs after the read loop ends or after any connection error, so later Send calls queue
		// their lines instead of writing them.
		lock (lockQueue)
		{
			isConnected = false;
		}
	}

	private void ReceivedLine(string line)
	{
		JSONObject j = new JSONObject(line);
		if (j.type != JSONObject.Type.OBJECT)
		{
			return;
		}
		ChatMsg chatMsg = new ChatMsg();
		chatMsg.type = EnjoyJson.GetFieldString(j, "type");
		chatMsg.uid = EnjoyJson.GetFieldInt(j, "uid");
		chatMsg.msg = EnjoyJson.GetFieldString(j, "msg");
		chatMsg.nickName = EnjoyJson.GetFieldString(j, "nickName");
		chatMsg.frequency = EnjoyJson.GetFieldInt(j, "frequency");
		chatMsg.startTime = EnjoyJson.GetFieldString(j, "startTime");
		chatMsg.endTime = EnjoyJson.GetFieldString(j, "endTime");
		if (chatMsg.type == "push")
		{
			if (UiPushMsg.uiPushMsg != null)
			{
				// Push messages are dropped when no UiPushMsg instance exists.
				PushInfo.addData(chatMsg);
			}
		}
		else
		{
			ChatLog.addChatLog(chatMsg);
		}
	}

	private void Close()
	{
		lock (lockQueue)
		{
			isConnected = false;
		}
		if (client != null)
		{
			// Closing the client also closes its stream, which ends the blocked read in the
			// background thread.
			client.Close();
			client = null;
		}
	}
}
