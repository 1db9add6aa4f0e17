/// <summary>
/// Keeps town houses in a shared static list, found by story id or by an index that wraps around
/// the list ends.
/// </summary>
public class BaseTownHouse{
	public static System.Collections.ArrayList arryHouses;
	public	string houseId;
	public	string housePath;
	public	string storyId;
	public	string morning;
	public	string night;
	public	TownTop3 nowTop3;

	public static int GetHouseIndex(string storyId){
		if(arryHouses!=null){
			for(int i=0;i<arryHouses.Count;i++){
				BaseTownHouse bh=arryHouses[i] as BaseTownHouse;
				if(storyId==bh.storyId)return i;
			}
		}
		return 0;
	}

	public static BaseTownHouse GetTownHouseByIndex(int i){
		// Wraps one lap only: with 5 houses, 5 becomes 0 and -1 becomes 4.
		if(i>=arryHouses.Count){
			i-=arryHouses.Count;
		}
		if(i<0){
			i+=arryHouses.Count;
		}
		return arryHouses[i] as BaseTownHouse;
	}

	public BaseTownHouse(){
	}


}
