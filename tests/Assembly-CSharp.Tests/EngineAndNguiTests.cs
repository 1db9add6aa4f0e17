// The game's own small components as the engine runs them frame by frame: DetectChildren,
// AutoDestoryWithChild, FloatingDisappear and AutoDestoryTween (prefab components, no code calls them);
// the server's escapes, which the JSON plug-in keeps and the game undoes.
using UnityEngine;
using Xunit;

public class EngineAndNguiTests
{
	/// <summary>
	/// Each frame advances 0.1 s.
	/// </summary>
	static void Frames(int count)
	{
		for (int i = 0; i < count; i++) Host.Step(0.1f);
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	// a floating label as the prefab holds it: a widget whose TweenPosition brings it out
	static GameObject Floating(GameObject parent, Vector3 at)
	{
		GameObject go = Child(parent, "Floating");
		go.transform.localPosition = at;
		go.AddComponent<UILabel>();
		TweenPosition tp = go.AddComponent<TweenPosition>();
		// From and to are the same point, so only the tween's 0.3 s duration matters.
		tp.from = at;
		tp.to = at;
		tp.duration = 0.3f;
		go.AddComponent<FloatingDisappear>();
		return go;
	}

	[Fact]
	public void DetectChildrenDestroysItsObjectOnceTheLastChildIsGone()
	{
		GameFixture.Reset();
		GameObject holder = new GameObject("Holder");
		holder.AddComponent<DetectChildren>();
		GameObject a = Child(holder, "A");
		GameObject b = Child(holder, "B");
		Frames(3);
		// Unity's == reports a destroyed object as null, which Assert.NotNull would not see. That
		// is why these checks compare with ==.
		Assert.True(holder != null);

		Object.Destroy(a);
		Frames(3);
		Assert.True(holder != null);
		Assert.Equal(1, holder.transform.childCount);

		Object.Destroy(b);
		Frames(3);
		Assert.True(holder == null);
	}

	[Fact]
	public void AutoDestoryWithChildCallsBackAndGoesWhenItsFloatingChildrenHaveGone()
	{
		GameFixture.Reset();
		int called = 0;
		GameObject holder = new GameObject("Holder");
		holder.AddComponent<AutoDestoryWithChild>().callback = () => called++;
		GameObject first = Floating(holder, Vector3.zero);
		GameObject second = Floating(holder, new Vector3(50f, 0f, 0f));
		// a child without FloatingDisappear does not keep it alive
		Child(holder, "Background");

		// After 0.5 s the floating children are still alive, so no callback has run.
		Frames(5);
		Assert.True(holder != null);
		Assert.Equal(0, called);

		Frames(20);
		Assert.True(first == null);
		Assert.True(second == null);
		Assert.True(holder == null);
		Assert.Equal(1, called);
	}

	[Fact]
	public void FloatingDisappearFloatsUpFadesLeavesItsEffectThenDestroysItself()
	{
		GameFixture.Reset();
		GameObject parent = new GameObject("Parent");
		GameObject effect = new GameObject("Sparkle");
		GameObject go = Floating(parent, new Vector3(10f, 20f, 0f));
		go.GetComponent<FloatingDisappear>().prefabEffect = effect;
		UILabel label = go.GetComponent<UILabel>();

		// 0.4 s has passed, which is past the 0.3 s tween.
		Frames(4); // 0.3 s out: the effect is left on the parent where the label stands
		Transform sparkle = parent.transform.Find("Sparkle(Clone)");
		Assert.NotNull(sparkle);
		Assert.Equal(new Vector3(10f, 20f, 0f), sparkle.localPosition);
		Assert.Equal(1f, label.alpha);

		// This reaches 1.3 s in all: 0.3 s out, then 0.5 s waiting, then 0.5 s of the 0.8 s float.
		Frames(9); // 0.5 s waiting then part of the 0.8 s float
		Assert.True(go != null);
		Assert.True(label.alpha < 1f && label.alpha > 0.2f);
		Assert.True(go.transform.localPosition.y > 20f);

		// This reaches 1.9 s, which is past 0.3 + 0.5 + 0.8 = 1.6 s. The alpha is left at about
		// 0.2.
		Frames(6);
		Assert.True(go == null);
		Assert.InRange(label.alpha, 0.19f, 0.21f);
		// The effect outlives the label.
		Assert.True(sparkle != null);
	}

	[Fact]
	public void AutoDestoryTweenDestroysItsObjectWhenTheChosenTweenEnds()
	{
		GameFixture.Reset();
		GameObject alpha = new GameObject("Alpha");
		alpha.AddComponent<UISprite>();
		alpha.AddComponent<TweenAlpha>().duration = 0.5f;
		alpha.AddComponent<AutoDestoryTween>().tweenType = AutoDestoryTween.TWEEN_TYPE.TweenTypeAlpha;

		GameObject scale = new GameObject("Scale");
		scale.AddComponent<TweenScale>().duration = 1.5f;
		scale.AddComponent<AutoDestoryTween>().tweenType = AutoDestoryTween.TWEEN_TYPE.TweenTypeScale;

		// the other tween on the object ends first, but only the chosen one counts
		GameObject position = new GameObject("Position");
		position.AddComponent<TweenAlpha>().duration = 0.2f;
		position.AddComponent<TweenPosition>().duration = 1f;
		position.AddComponent<AutoDestoryTween>().tweenType = AutoDestoryTween.TWEEN_TYPE.TweenTypePostion;

		// 0.7 s has passed, which is past Alpha's 0.5 s. Position's own alpha ended at 0.2 s, but
		// its 1 s position tween has not. The next steps reach 1.2 s and then 1.8 s, past 1 s and
		// then past 1.5 s.
		Frames(7);
		Assert.True(alpha == null);
		Assert.True(position != null);
		Assert.True(scale != null);
		Frames(5);
		Assert.True(position == null);
		Assert.True(scale != null);
		Frames(6);
		Assert.True(scale == null);
	}

	[Fact]
	public void AnAnnouncementShowsTheServersLineBreaksAndSlashesAsSuch()
	{
		GameFixture.Reset();
		BaseAnnounce.arryAnnounce = null;
		// In the JSON, the message holds an escaped backslash followed by n, and detailInfo holds
		// \/. The game must turn these into a newline and a slash.
		BaseAnnounce.loadData(new JSONObject(@"{""id"":""N9"",""message"":""Open\\nat nine"",""stTime"":""20160801000000"",""detailInfo"":""http:\/\/a.b\/c""}"));
		BaseAnnounce news = BaseAnnounce.getAnnounceById("N9");
		Assert.Equal("Open\nat nine", news.message);
		Assert.Equal("http://a.b/c", news.detailInfo);
	}
}
