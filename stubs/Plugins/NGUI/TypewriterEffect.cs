// Stand-in for NGUI (not available here): TypewriterEffect, shows its label's text a character at a time (charsPerSecond), then runs callback.
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 40;
	public EventDelegate.Callback callback;

	UILabel mLabel;
	string mText;
	int mOffset;
	float mWait;
	bool mDone;

	void Update()
	{
		if (mDone) return;
		if (mText == null) Take();
		while (mWait <= 0f && mOffset < mText.Length)
		{
			// a colour code is shown with the character after it
			int code;
			while (mOffset < mText.Length && (code = UILabel.CodeLength(mText, mOffset)) > 0) mOffset += code;
			if (mOffset < mText.Length) mOffset++;
			mWait += 1f / Mathf.Max(charsPerSecond, 1);
		}
		mWait -= Time.unscaledDeltaTime;
		if (mLabel != null) mLabel.text = mText.Substring(0, mOffset);
		if (mOffset >= mText.Length) Finish();
	}

	// shows the whole text at once
	public void EndTyping()
	{
		if (mDone) return;
		if (mText == null) Take();
		mOffset = mText.Length;
		if (mLabel != null) mLabel.text = mText;
		Finish();
	}

	void Take()
	{
		mLabel = GetComponent<UILabel>();
		mText = mLabel != null ? mLabel.text : "";
		mOffset = 0;
		mWait = 0f;
	}

	void Finish()
	{
		mDone = true;
		if (callback != null) callback();
	}
}
