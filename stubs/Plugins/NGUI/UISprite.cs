// Stand-in for NGUI (not available here): UISprite, a widget showing a sprite of an atlas by name.
public class UISprite : UIWidget
{
	public string spriteName;
}
