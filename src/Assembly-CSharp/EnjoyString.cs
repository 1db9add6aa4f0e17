/*
 * Text checks that each return false on null. isAnyChinese looks for any CJK ideograph.
 * isEnglishAndDigi requires only ASCII letters and digits, and an empty string fails.
 * isSepcialDigi flags any character that char.IsLetterOrDigit rejects, spaces included.
 */
using System.Text.RegularExpressions;

public class EnjoyString
{
	// 是否含有任何中文字
	public static bool isAnyChinese(string str)
	{
		if (str == null) {
			return false;
		}
		return Regex.IsMatch(str, "[\u3400-\u4dbf\u4e00-\u9fff]");
	}

	// 是否只有英文與數字
	public static bool isEnglishAndDigi(string str)
	{
		if (str == null) {
			return false;
		}
		return Regex.IsMatch(str, "^[A-Za-z0-9]+$");
	}

	// 是否含有特殊符號 (文字與數字以外的字元, 含空白)
	public static bool isSepcialDigi(string str)
	{
		if (str == null) {
			return false;
		}
		for (int i = 0; i < str.Length; i++) {
			if (!char.IsLetterOrDigit(str[i])) {
				return true;
			}
		}
		return false;
	}
}
