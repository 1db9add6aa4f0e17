/*
 * Reads typed values from a parsed JSONObject leniently. Every getter goes through getField, which
 * gives null unless the container is a JSON object. The value is then converted by the field's
 * actual type instead of failing on a mismatch.
 */
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// 讀取伺服器傳回的 JSON 欄位. PHP 傳回的數字常常是字串, 兩種都接受.
/// 欄位不存在時: 數字傳回 0, 字串傳回 string.Empty, 物件與陣列傳回 null.
/// </summary>
public class EnjoyJson
{
	private static JSONObject getField(JSONObject obj, string field)
	{
		if (obj == null || obj.type != JSONObject.Type.OBJECT) {
			return null;
		}
		return obj.GetField(field);
	}

	public static int GetFieldInt(JSONObject obj, string field)
	{
		JSONObject it = getField(obj, field);
		if (it == null) {
			return 0;
		}
		switch (it.type) {
		case JSONObject.Type.NUMBER:
			return (int)it.i;
		case JSONObject.Type.BOOL:
			return it.b ? 1 : 0;
		case JSONObject.Type.STRING:
			int value;
			// A numeric string is tried as an integer first, then as a float truncated toward
			// zero: "42" gives 42, "3.9" gives 3, "-3.9" gives -3, and anything else gives 0.
			// Invariant culture keeps the decimal separator a dot whatever the device locale is.
			if (int.TryParse(it.str, NumberStyles.Integer, CultureInfo.InvariantCulture, out value)) {
				return value;
			}
			float fValue;
			if (float.TryParse(it.str, NumberStyles.Float, CultureInfo.InvariantCulture, out fValue)) {
				return (int)fValue;
			}
			return 0;
		}
		return 0;
	}

	public static float GetFieldFloat(JSONObject obj, string field)
	{
		JSONObject it = getField(obj, field);
		if (it == null) {
			return 0f;
		}
		switch (it.type) {
		case JSONObject.Type.NUMBER:
			return it.n;
		case JSONObject.Type.BOOL:
			return it.b ? 1f : 0f;
		case JSONObject.Type.STRING:
			float value;
			if (float.TryParse(it.str, NumberStyles.Float, CultureInfo.InvariantCulture, out value)) {
				return value;
			}
			return 0f;
		}
		return 0f;
	}

	public static string GetFieldString(JSONObject obj, string field)
	{
		JSONObject it = getField(obj, field);
		if (it == null) {
			return string.Empty;
		}
		switch (it.type) {
		case JSONObject.Type.STRING:
			return it.str ?? string.Empty;
		case JSONObject.Type.NUMBER:
			// When the integer view cast to float equals the float view, the integer is printed,
			// so whole numbers print with their integer digits. Otherwise the float is printed,
			// for example 2.5.
			return (float)it.i == it.n ? it.i.ToString(CultureInfo.InvariantCulture) : it.n.ToString(CultureInfo.InvariantCulture);
		case JSONObject.Type.BOOL:
			return it.b ? "true" : "false";
		case JSONObject.Type.NULL:
			return string.Empty;
		}
		// Objects and arrays fall back to the JSONObject's own text form.
		return it.ToString();
	}

	public static JSONObject GetFieldObject(JSONObject obj, string field)
	{
		JSONObject it = getField(obj, field);
		if (it == null || it.type != JSONObject.Type.OBJECT) {
			return null;
		}
		return it;
	}

	public static List<JSONObject> GetFieldArray(JSONObject obj, string field)
	{
		JSONObject it = getField(obj, field);
		// A missing field and a non-array value both give null, so callers must check before
		// iterating.
		if (it == null || it.type != JSONObject.Type.ARRAY) {
			return null;
		}
		return it.list;
	}
}
