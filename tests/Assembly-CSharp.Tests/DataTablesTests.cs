/*
 * Checks the loaded text tables against the code that uses them. There is one role lookup, a scan
 * of the source tree that ties each AllTag field the code reads to its loaded text and
 * placeholders, and the store's buy question built from an item of the offline item list.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class DataTablesTests
{
	[Fact]
	public void BaseRoleLoadsItsTableFromResources()
	{
		BaseRole.LoadXml("dao/BaseRoles");
		BaseRole role = BaseRole.GetRoleById("Role02");
		Assert.Equal("黑川", role.familyname);
		Assert.Null(BaseRole.GetRoleById("Nobody"));
	}

	// each AllTag text that the code reads is loaded from AllTag.xml, one that it fills with
	// AllTag.X.Replace("#…#", …)(.Replace("#…#", …)…) carries those placeholders, and none shows a raw "%d"/"%s"
	// that no code replaces
	[Fact]
	public void EveryAllTagTextIsLoadedAndCarriesThePlaceholdersItsCodeReplaces()
	{
		AllTag.LoadXml("dao/AllTag", false);
		// Matches AllTag.Name followed by one or more .Replace calls whose first argument is a
		// #word#, %d or %s literal, capturing each such literal in group p. The balancing group d
		// skips nested parentheses in the second argument. For example, AllTag.X.Replace("#n#",
		// f(a)).Replace("#m#", b) captures #n# and #m#.
		Regex use = new Regex(@"AllTag\.(\w+)(\s*\.Replace\(\s*""(?<p>#\w+#|%[ds])""(?>[^()]|\((?<d>)|\)(?<-d>))*(?(d)(?!))\))+");
		List<string> missing = new List<string>(), filled = new List<string>();
		// Reads every .cs file found two directory levels above Resources.rootPath.
		foreach (string file in Directory.GetFiles(Path.Combine(Resources.rootPath, "..", ".."), "*.cs", SearchOption.AllDirectories))
		{
			string code = File.ReadAllText(file);
			foreach (Match m in Regex.Matches(code, @"AllTag\.(\w+)"))
				if (typeof(AllTag).GetField(m.Groups[1].Value) != null && typeof(AllTag).GetField(m.Groups[1].Value).GetValue(null) == null)
					missing.Add(m.Groups[1].Value + " " + Path.GetFileName(file));
			foreach (Match m in use.Matches(code))
				foreach (Capture p in m.Groups["p"].Captures)
				{
					filled.Add(m.Groups[1].Value + " " + p.Value);
					// A placeholder the code replaces must appear in the loaded text, or the
					// Replace would do nothing.
					if (!((string)typeof(AllTag).GetField(m.Groups[1].Value).GetValue(null)).Contains(p.Value))
						missing.Add(m.Groups[1].Value + " " + p.Value + " " + Path.GetFileName(file));
				}
		}
		// Any %d or %s left in a loaded text must be replaced on that same field somewhere in the
		// scanned code, or it is reported as shown raw.
		foreach (System.Reflection.FieldInfo f in typeof(AllTag).GetFields())
			foreach (Match raw in Regex.Matches(f.GetValue(null) as string ?? "", "%[ds]"))
				if (!filled.Contains(f.Name + " " + raw.Value))
					missing.Add(f.Name + " " + raw.Value + " shown raw");
		Assert.Empty(missing);
	}

	// the store's buy question, on an item as the offline login lists it, is the whole sentence naming it
	[Fact]
	public void TheStoresBuyQuestionNamesTheItem()
	{
		T3Ui.Start(coin: 100, gem: 50);
		UiPopMsg pop = T3Ui.PopMsg();
		GameObject prefab = T3Ui.Prefab("StoreItem", typeof(StoreItem), typeof(UIButton), typeof(UITexture));
		foreach (string path in new[] { "LabelName", "LabelDescript", "LabelStorage", "PriceType/LabelPrice", "BtnBuy/LabelBuy" }) GameFixture.Child<UILabel>(prefab, path);
		foreach (string path in new[] { "Picture", "PriceType", "BtnBuy" }) GameFixture.Child<UITexture>(prefab, path);
		StoreItem item = NGUITools.AddChild(new GameObject("UiStore"), prefab).GetComponent<StoreItem>();
		T3Ui.Steps(1);
		item.OpenGui(0, BaseStoreItem.getItemByTypeTypeId("ART", "ChangeMaster", 1), null, null, null);
		UICamera.Click(item.gameObject);
		Assert.Equal("[5F4725]請問您是否要購買換主線券？[-]", T3Ui.Text(T3Ui.Shown(pop), "LabelDescript"));
	}
}
