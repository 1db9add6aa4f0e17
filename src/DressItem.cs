/// <summary>
/// Pairs an item type with an id; loadDress just puts them into a new object.
/// </summary>
public class DressItem{
	public	string itemType;
	public	string itemId;
	public DressItem(){
		
		
	}


	public static DressItem loadDress(string itemType,string itemId){
		DressItem d=new DressItem();
		d.itemType=itemType;
		d.itemId=itemId;
		return d;
	}
}
