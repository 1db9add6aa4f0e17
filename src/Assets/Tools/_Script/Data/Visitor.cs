/*
 * Records which friends were visited today in the static arryVisitors list, which is created on
 * the first add. An entry counts only while its visitDate equals DateTime.Today.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// 今天拜訪過(吃過甜點)的好友
/// </summary>
public class Visitor
{
	public static ArrayList arryVisitors;

	public int uid;					// 拜訪的好友ID
	public DateTime visitDate;		// 拜訪的日期

	public Visitor()
	{
	}

	/// <summary>
	/// 讀取登入時伺服器傳回的今日拜訪紀錄
	/// </summary>
	public static void loadVisitor(JSONObject itemMapping)
	{
		addVisitor(EnjoyJson.GetFieldInt(itemMapping, "friendUid"));
	}

	public static void addVisitor(int friendUid)
	{
		if (arryVisitors == null) {
			arryVisitors = new ArrayList();
		}
		// Duplicates for the same day are skipped. An entry from an earlier day does not match, so
		// a new one is added beside it.
		if (isVisited(friendUid)) {
			return;
		}
		Visitor visitor = new Visitor();
		visitor.uid = friendUid;
		visitor.visitDate = DateTime.Today;
		arryVisitors.Add(visitor);
	}

	public static bool isVisited(int friendUid)
	{
		if (arryVisitors != null) {
			for (int i = 0; i < arryVisitors.Count; i++) {
				Visitor visitor = (Visitor)arryVisitors[i];
				if (visitor.uid == friendUid && visitor.visitDate == DateTime.Today) {
					return true;
				}
			}
		}
		return false;
	}
}
