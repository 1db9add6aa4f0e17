/**
 * 食譜熟練度(稱讚)等級
 * 稱讚值 0~99 為 0 星, 100~299 為 1 星, 300~699 為 2 星, 700 以上為 3 星(滿級)
 * lvExp[lv] 為由 lv 星升到 lv+1 星所需的稱讚值
 */
public class BaseRecipeLV
{
	public static float[] lvExp = new float[] { 100f, 200f, 400f, 0f };

	//稱讚值換算星等 0~3
	public static int getPraiseLv(int praise)
	{
		int lv = 0;
		float total = 0;
		while (lv < 3 && praise >= total + lvExp[lv])
		{
			total += lvExp[lv];
			lv++;
		}
		return lv;
	}

	//目前星等內已累積的稱讚值
	public static float getModExp(int praise)
	{
		int lv = getPraiseLv(praise);
		float total = 0;
		for (int i = 0; i < lv; i++)
		{
			total += lvExp[i];
		}
		if (lv >= 3 || praise < 0)
		{
			return 0f;
		}
		return praise - total;
	}

	//稱讚值換算星數(含小數,最多3顆)
	public static float getPraiseStar(int praise)
	{
		int lv = getPraiseLv(praise);
		if (lv >= 3)
		{
			return 3f;
		}
		return lv + getModExp(praise) / lvExp[lv];
	}
}
