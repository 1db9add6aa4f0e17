/// <summary>
/// 會員編號與招募碼(好友碼)的互換.
/// 招募碼: 大寫英數 7 碼 (不用 0 O 1 I), 前 6 碼為打亂後的編號, 最後 1 碼為檢查碼.
/// </summary>
public class RecruitCode
{
	private const string DIGITS = "23456789ABCDEFGHJKLMNPQRSTUVWXYZ";
	private const int MIX = 0x2A5F3C9;
	private const int LENGTH = 6;

	public static string Encode(int uid)
	{
		if (uid <= 0) {
			return string.Empty;
		}
		// XOR with MIX, then keep the low 30 bits, which fill exactly six 5-bit digits. Decode
		// reverses this, so only uids below 2^30 come back unchanged.
		int value = (uid ^ MIX) & 0x3FFFFFFF;
		char[] code = new char[LENGTH + 1];
		// Digits are written from the last position backwards, so the first character holds the
		// highest 5 bits.
		for (int i = LENGTH - 1; i >= 0; i--) {
			code[i] = DIGITS[value & 31];
			value = value >> 5;
		}
		code[LENGTH] = DIGITS[checkSum(code)];
		return new string(code);
	}

	/// <summary>
	/// 招募碼轉回會員編號, 格式錯誤時傳回 0
	/// </summary>
	public static int Decode(string code)
	{
		if (code == null) {
			return 0;
		}
		code = code.Trim().ToUpper();
		if (code.Length != LENGTH + 1) {
			return 0;
		}
		int value = 0;
		char[] chars = code.ToCharArray();
		for (int i = 0; i < LENGTH; i++) {
			int digit = DIGITS.IndexOf(chars[i]);
			if (digit < 0) {
				return 0;
			}
			value = (value << 5) | digit;
		}
		if (DIGITS.IndexOf(chars[LENGTH]) != checkSum(chars)) {
			return 0;
		}
		int uid = (value ^ MIX) & 0x3FFFFFFF;
		return uid > 0 ? uid : 0;
	}

	private static int checkSum(char[] code)
	{
		int sum = 0;
		for (int i = 0; i < LENGTH; i++) {
			// Weights run from 3 to 8 by position. Digit indexes 1,0,0,0,0,0 sum to 3, so the
			// check character is DIGITS[3], '5'.
			sum += DIGITS.IndexOf(code[i]) * (i + 3);
		}
		return sum % 32;
	}
}
