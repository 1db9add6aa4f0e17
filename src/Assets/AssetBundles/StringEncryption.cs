/*
 * Hashes the UTF-8 bytes of key followed by value with MD5 and writes the 16 bytes as 32 lowercase
 * hex digits. A null part counts as empty.
 */
using System.Security.Cryptography;
using System.Text;

public class StringEncryption
{
	/// <summary>
	/// 取得32碼的MD5驗證碼 (小寫16進位), 內容為 key + value
	/// </summary>
	public static string GetMD5_32(string key, string value)
	{
		byte[] data = Encoding.UTF8.GetBytes((key ?? string.Empty) + (value ?? string.Empty));
		byte[] hash;
		using (MD5 md5 = MD5.Create()) {
			hash = md5.ComputeHash(data);
		}
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < hash.Length; i++) {
			sb.Append(hash[i].ToString("x2"));
		}
		return sb.ToString();
	}
}
