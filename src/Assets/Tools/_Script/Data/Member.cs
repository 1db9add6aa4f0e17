using System;
using UnityEngine;

/// <summary>
/// 登入的會員
/// </summary>
public class Member
{
	public	static Member		myMember;				// 目前登入的會員
	private	static string		m_newUserName;

	public int					uid;					// 會員ID
	public string				userName;				// 帳號(裝置ID)
	public string				firstname;				// 名
	public string				lastname;				// 姓
	public string				loginType;				// 登入方式
	public int					loginChain;				// 連續登入天數
	public int					loginSpan;				// 距上次登入的天數
	public DateTime				next5oClock;			// 下一個早上5點(換日)

	public Member(){}

	/// <summary>
	/// 登入用的帳號(uid_userName), 登入成功後記在PlayerPrefs
	/// </summary>
	public static string newUserName
	{
		get
		{
			if (m_newUserName != null)
				return m_newUserName;
			return PlayerPrefs.GetString("NewUserName", string.Empty);
		}
		set
		{
			m_newUserName = value;
		}
	}

	/// <summary>
	/// 裝置ID, 登入成功後記在PlayerPrefs
	/// </summary>
	public static string deviceId
	{
		get
		{
			string id = PlayerPrefs.GetString("UserName", string.Empty);
			if (id == null || id.Length == 0)
				id = SystemInfo.deviceUniqueIdentifier;
			return id;
		}
	}
}
