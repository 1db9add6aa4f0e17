// Stand-in for NGUI (not available here): UILabel, a widget showing text. Its size follows the text when it overflows
// by resizing; the text is measured as a full font size per CJK character and half of it per other character.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	public Effect effectStyle = Effect.None;
	public Color effectColor = Color.black;
	public Vector2 effectDistance = Vector2.one;
	public bool isIgnoreSpace;
	string mText = "";
	int mFontSize = 16;
	Overflow mOverflow = Overflow.ShrinkContent;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; Fit(); }
	}

	public int fontSize
	{
		get { return mFontSize; }
		set { mFontSize = Mathf.Max(value, 1); Fit(); }
	}

	public Overflow overflowMethod
	{
		get { return mOverflow; }
		set { mOverflow = value; Fit(); }
	}

	public override int width
	{
		get { return mWidth; }
		set { if (mOverflow != Overflow.ResizeFreely) { base.width = value; Fit(); } }
	}

	public override int height
	{
		get { return mHeight; }
		set { if (mOverflow != Overflow.ResizeFreely && mOverflow != Overflow.ResizeHeight) base.height = value; }
	}

	void Fit()
	{
		if (mOverflow != Overflow.ResizeFreely && mOverflow != Overflow.ResizeHeight) return;
		string[] lines = mText.Split('\n');
		int widest = 0, rows = 0;
		foreach (string line in lines)
		{
			int w = Measure(line);
			widest = Mathf.Max(widest, w);
			rows += mOverflow == Overflow.ResizeHeight ? Mathf.Max(1, Mathf.CeilToInt(w / (float)mWidth)) : 1;
		}
		if (mOverflow == Overflow.ResizeFreely) mWidth = Mathf.Max(widest, 2);
		mHeight = Mathf.Max(rows * mFontSize, 2);
	}

	// width of one line, colour codes such as [FE769E] and [-] left out
	int Measure(string line)
	{
		int w = 0;
		for (int i = 0; i < line.Length; i++)
		{
			int code = CodeLength(line, i);
			if (code > 0) { i += code - 1; continue; }
			w += line[i] >= 0x2E80 ? mFontSize : mFontSize / 2;
		}
		return w;
	}

	/// <summary>
	/// Only [-] and six-digit colours count as codes. NGUI also skips [b], [i], [u] and eight-digit
	/// colours.
	/// </summary>
	internal static int CodeLength(string s, int i)
	{
		if (s[i] != '[') return 0;
		if (i + 2 < s.Length && s[i + 1] == '-' && s[i + 2] == ']') return 3;
		if (i + 7 < s.Length && s[i + 7] == ']' && System.Uri.IsHexDigit(s[i + 1]) && System.Uri.IsHexDigit(s[i + 2])
			&& System.Uri.IsHexDigit(s[i + 3]) && System.Uri.IsHexDigit(s[i + 4]) && System.Uri.IsHexDigit(s[i + 5]) && System.Uri.IsHexDigit(s[i + 6]))
			return 8;
		return 0;
	}
}
