/*
 * Keyed integer parameters with optional local start and end times are read from XML elements and
 * kept in a shared static list for lookup by key.
 */
using System;

public class GameParameter{
	public static System.Collections.ArrayList arryParameters;
	//<GameParameter keyName="Top3_Start" parameter="0" startTime="20130329000000" endTime="20130401000000" />
	public	string keyName;
	public	int parameter;
	public	DateTime startTime;
	public	DateTime endTime;
	
	public void LoadData(System.Xml.XmlElement xe){
		try{
			keyName=xe.GetAttribute("keyName");
			string temp=xe.GetAttribute("parameter");
			// A missing or non-numeric value throws here and is caught and logged, so the time
			// fields are not read.
			parameter=int.Parse(temp);
			
			temp=xe.GetAttribute("startTime");
			// An absent time attribute leaves the field at its default value.
			if(temp.Length>0){
				startTime=EnjoySystemInfo.Data2LocalTime(temp,"yyyyMMddHHmmss");
			}
			temp=xe.GetAttribute("endTime");
			if(temp.Length>0){
				endTime=EnjoySystemInfo.Data2LocalTime(temp,"yyyyMMddHHmmss");
			}
		}catch(Exception e){
			UnityEngine.Debug.LogWarning("GameParameter.LoadData發生錯誤..."+e);
		}
	}
	
	public static int GetParameter(string key){
		if(arryParameters!=null){
			for(int i=0;i<arryParameters.Count;i++){
				GameParameter gp=(GameParameter)arryParameters[i];
				if(gp.keyName==key){
					return gp.parameter;
				}
			}
		}
		return 0;
	}
}
