/*
 * Keeps every oven in a static list that is filled from server data by loadOven or grown by
 * addOven, then looked up by index, id, level or derived state. startOven gives an oven a recipe
 * and end time, charges action points for ovens above level 1, and sends a "startBake" update
 * through Save2DB, whose callback sends the bake room back to its room. reapOven clears an oven's
 * bake fields and sends a "reap" update with experience and price. State is not stored but worked
 * out by getOvenState from recipeId, endTime and the local clock; the one exception is the state
 * field, which overrides it when it holds "ActionEvent".
 */
using UnityEngine;
using System;
using System.Collections;

public class Oven
{
    /// <summary>
    /// Null until loadOven or addOven creates it; the lookups return null or 0 while it is null.
    /// </summary>
    public static ArrayList arryOvens;
    /// <summary>
    /// Lookups by index return the first matching entry, so a later entry with the same index is
    /// never returned by getOvenByIndex.
    /// </summary>
    public int ovenIndex;
    public int level;
    public string ovenId;
    public string recipeId;
    public int extraSkill;
    public int bakeExpCnt;
    public int subspecies1Rate;
    public int subspecies2Rate;
    /// <summary>
    /// Null when idle or when the server sent no time; otherwise it is a local time that
    /// getOvenState compares with DateTime.Now.
    /// </summary>
    public DateTime? endTime;
    /// <summary>
    /// Only the value "ActionEvent" is read here, by getOvenState.
    /// </summary>
    public string state;


    /// <summary>
    /// Appends one entry for each call without checking for an existing ovenIndex.
    /// </summary>
    public static void loadOven(int ovenIndex, string ovenId, int level, string recipeId, string endTime, int extraSkill, int bakeExpCnt, int subspecies1Rate, int subspecies2Rate)
    {
        if (arryOvens == null)
        {
            arryOvens = new ArrayList();
        }
        Oven temp = new Oven();
        temp.ovenIndex = ovenIndex;
        temp.level = level;
        temp.ovenId = ovenId;
        temp.recipeId = recipeId;
        temp.extraSkill = extraSkill;
        temp.bakeExpCnt = bakeExpCnt;
        temp.subspecies1Rate = subspecies1Rate;
        temp.subspecies2Rate = subspecies2Rate;
        // A null string, an empty string or the all-zero stamp means no end time; any other value
        // is parsed with the yyyyMMddHHmmss pattern.
        if (endTime != "00000000000000" && endTime != null && endTime.Length > 0)
        {
            temp.endTime = EnjoySystemInfo.Data2LocalTime(endTime, "yyyyMMddHHmmss");
        }
        else
        {
            temp.endTime = null;
        }
        arryOvens.Add(temp);
    }

    /// <summary>
    /// Prefers an entry at this index whose recipeId is not string.Empty, so a null recipeId also
    /// counts. Otherwise it falls back to the first entry at the index, or to null.
    /// </summary>
    public static Oven getBakingOven(int index)
    {
        if (arryOvens == null)
        {
            return null;
        }

        for (int i = 0; i < arryOvens.Count; i++)
        {
            Oven temp = (Oven)arryOvens[i];
            if (temp.ovenIndex == index && temp.recipeId != string.Empty)
            {
                return temp;
            }
        }

        return getOvenByIndex(index);
    }

    public static Oven getOven(int index, string ovenId)
    {
        if (arryOvens == null)
        {
            return null;
        }

        for (int i = 0; i < arryOvens.Count; i++)
        {
            Oven temp = (Oven)arryOvens[i];
            // Both the index and ovenId must match.
            if (temp.ovenIndex == index && temp.ovenId == ovenId)
            {
                return temp;
            }
        }

        return null;
    }

    public static Oven getOvenByIndex(int index)
    {
        if (arryOvens == null)
        {
            return null;
        }

        for (int i = 0; i < arryOvens.Count; i++)
        {
            Oven temp = (Oven)arryOvens[i];
            if (temp.ovenIndex == index)
            {
                return temp;
            }
        }

        return null;
    }

    public static int getOvenOwens()
    {
        if (arryOvens == null)
        {
            return 0;
        }

        return arryOvens.Count;
    }

    /// <summary>
    /// Creates an idle oven when the index is new. Otherwise it raises the level by newLevel, so
    /// level 2 becomes 3 with the default value or 4 with newLevel 2. A created oven has a null
    /// ovenId.
    /// </summary>
    public static void addOven(int ovenIndex, int newLevel = 1)
    {
        if (arryOvens == null)
        {
            arryOvens = new ArrayList();
        }

        Oven oven = getOvenByIndex(ovenIndex);
        if (oven == null)
        {
            oven = new Oven();
            oven.ovenIndex = ovenIndex;
            oven.level = newLevel;
            oven.recipeId = string.Empty;
            oven.endTime = null;
            arryOvens.Add(oven);
        }
        else
        {
            oven.level += newLevel;
        }
    }

    public static void startOven(int bakeIndex, string recipeId, BubbleStrg[] useInfo, int spentTime = 0, int extraSkill = 0, int bakeExpCnt = 0, int spendCoin = 0, int spendGem = 0, int subspecies1Rate = 0, int subspecies2Rate = 0)
    {
        // bakeIndex must name an existing oven; if it does not, oven is null and the first field
        // write throws.
        Oven oven = getOvenByIndex(bakeIndex);

        System.DateTime curTime = System.DateTime.Now;
        // With spentTime 0 the end time equals now, and getOvenState reports Reap at once.
        oven.endTime = curTime.AddSeconds(spentTime);
        oven.recipeId = recipeId;
        oven.extraSkill = extraSkill;
        oven.bakeExpCnt = bakeExpCnt;
        oven.subspecies1Rate = subspecies1Rate;
        oven.subspecies2Rate = subspecies2Rate;
        JSONObject jsonBakeOven = new JSONObject(JSONObject.Type.OBJECT);
        jsonBakeOven.AddField("ovenIndex", oven.ovenIndex);
        jsonBakeOven.AddField("ovenLevel", oven.level);
        jsonBakeOven.AddField("recipeId", oven.recipeId);
        jsonBakeOven.AddField("spentTime", spentTime);
        jsonBakeOven.AddField("extraSkill", extraSkill);
        jsonBakeOven.AddField("bakeExpCnt", bakeExpCnt);
        BaseRecipe baseRecipe = BaseRecipe.getRecipeByID(oven.recipeId);
        // Ovens at level 1 cost no action points. For example, spendEnergy 10 with discountAP 20
        // gives a discount of round(10*20*0.01)=2, so 8 points are taken.
        if (oven.level > 1)
        {
            int tempApDiscountCnt = Mathf.RoundToInt(baseRecipe.spendEnergy * BaseDress.discountAP() * 0.01f);
            int tempApCost = baseRecipe.spendEnergy - tempApDiscountCnt;
            Player.myPlayer.AddActionPoint(-tempApCost, true);
        }
        // Written after the deduction, so the saved value includes this bake's cost.
        jsonBakeOven.AddField("actionPoint", Player.myPlayer.actionPoint);
        if (Player.myPlayer.updateActionTime != null)
        {
            jsonBakeOven.AddField("updateActionTime", EnjoySystemInfo.Local2ServerTime((System.DateTime)Player.myPlayer.updateActionTime));
        }
        else
        {
            jsonBakeOven.AddField("updateActionTime", string.Empty);
        }
        jsonBakeOven.AddField("praiseStart", baseRecipe.praise);
        jsonBakeOven.AddField("spendCoin", spendCoin);
        jsonBakeOven.AddField("spendGem", spendGem);
        jsonBakeOven.AddField("subspecies1Rate", subspecies1Rate);
        jsonBakeOven.AddField("subspecies2Rate", subspecies2Rate);
        // Hashtable.Add throws on a repeated key, so useInfo must not list the same matId twice;
        // null slots are skipped.
        Hashtable usingStrg = new Hashtable();
        if (useInfo != null)
        {
            for (int i = 0; i < useInfo.Length; i++)
            {
                BubbleStrg strg = useInfo[i];
                if (strg != null)
                {
                    usingStrg.Add(strg.matId, strg.count);
                }
            }
        }
        JSONObject jsonStrgAry = new JSONObject(JSONObject.Type.ARRAY);
        // Hashtable enumeration order is unspecified, so the array order need not follow useInfo.
        foreach (System.Collections.DictionaryEntry de in usingStrg)
        {
            JSONObject jsonStrg = new JSONObject(JSONObject.Type.OBJECT);
            jsonStrg.AddField("strgId", (string)de.Key);
            jsonStrg.AddField("strgValue", (int)de.Value);
            jsonStrgAry.Add(jsonStrg);
        }
        // The in-memory oven is already updated before this save is sent.
        Save2DB.updateOven("startBake", jsonBakeOven, null, jsonStrgAry, null, completedSaveOven);
    }

    /// <summary>
    /// Ignores resultCode and descript and only refreshes the bake room UI when one exists.
    /// </summary>
    private static void completedSaveOven(int resultCode, string descript)
    {
        if (UiBakeRoom.uiBakeRoom != null)
        {
            UiBakeRoom.uiBakeRoom.GotoRoom();
        }
    }

    public void reapOven(string reapId, int addPraise, int recipeReapCnt, JSONObject jsonCookie, JSONObject jsonUpMission)
    {
        // Captured before the reset below, which zeroes bakeExpCnt.
        int bakExp = this.bakeExpCnt;
        // The reset runs before the JSON is built, so the idle values (empty recipe, 0 skill, 0
        // exp) are what get sent.
        this.recipeId = string.Empty;
        this.endTime = null;
        this.extraSkill = 0;
        this.bakeExpCnt = 0;
        JSONObject jsonReapOven = new JSONObject(JSONObject.Type.OBJECT);
        jsonReapOven.AddField("ovenIndex", this.ovenIndex);
        jsonReapOven.AddField("ovenId", this.ovenId);
        jsonReapOven.AddField("ovenLevel", this.level);
        jsonReapOven.AddField("recipeId", this.recipeId);
        jsonReapOven.AddField("spentTime", 0);
        jsonReapOven.AddField("extraSkill", this.extraSkill);
        jsonReapOven.AddField("bakeExpCnt", this.bakeExpCnt);
        jsonReapOven.AddField("reapId", reapId);
        jsonReapOven.AddField("randomPraise", addPraise);
        jsonReapOven.AddField("recipeReapCnt", recipeReapCnt);
        // Looked up by reapId because this.recipeId has already been cleared.
        BaseRecipe baseRecipe = BaseRecipe.getRecipeByID(reapId);
        if (addPraise == 0)
        {
            // The exp entry is indexed by level minus one, so a level 2 oven uses exp[1], parsed
            // as an int.
            bakExp = int.Parse(baseRecipe.exp[this.level - 1]);
        }
        if (UiMainMenu.uiMenu != null)
        {
            UiMainMenu.uiMenu.FixPlayerInfo(0, 0, 0, bakExp);
        }
        jsonReapOven.AddField("reapExp", bakExp);
        jsonReapOven.AddField("reapPrice", baseRecipe.getCoin);
        if (baseRecipe.roleId == "Active")
        {
            jsonReapOven.AddField("ActiveRecipe", "Active");
        }
        // Sent without a completion callback.
        Save2DB.updateOven("reap", jsonReapOven, jsonUpMission, null, jsonCookie, null);
    }

    public string getOvenState()
    {
        string state = string.Empty;
        // "ActionEvent" overrides the clock-based states.
        if (this.state == "ActionEvent")
        {
            return "ActionEvent";
        }

        System.DateTime now = System.DateTime.Now;
        // Empty recipe gives Normal, a recipe with a future endTime gives Baking, and anything
        // else gives Reap, including a recipe with a null endTime.
        if (this.recipeId == string.Empty)
        {
            state = "Normal";
        }
        else if (this.endTime != null && now < this.endTime)
        {
            state = "Baking";
        }
        else
        {
            state = "Reap";
        }
        return state;
    }

    public static int getOvenCntByLv(int lv)
    {
        if (arryOvens == null)
        {
            return 0;
        }

        int ovenCnt = 0;
        for (int i = 0; i < arryOvens.Count; i++)
        {
            Oven temp = (Oven)arryOvens[i];
            // Counts ovens at or above lv, so one level 3 oven counts for lv 1, 2 and 3.
            if (temp.level >= lv)
            {
                ovenCnt++;
            }
        }
        return ovenCnt;
    }

    public static int getOvenStatusCount(string status)
    {
        int count = 0;
        if (arryOvens != null)
        {
            for (int i = 0; i < arryOvens.Count; i++)
            {
                Oven temp = (Oven)arryOvens[i];
                if (temp.getOvenState() == status)
                {
                    count++;
                }
            }
        }
        return count;
    }

    public static int setOvensStatus2Reap()
    {
        int count = 0;
        if (arryOvens != null)
        {
            for (int i = 0; i < arryOvens.Count; i++)
            {
                Oven temp = (Oven)arryOvens[i];
                if (temp.getOvenState() == "Baking")
                {
                    // Moving endTime to now makes the next getOvenState call report Reap.
                    temp.endTime = System.DateTime.Now;
                }
            }
        }
        return count;
    }

    public static Oven getNearLevelOven(int lv)
    {
        Oven oven = null;
        if (arryOvens != null)
        {
            for (int i = 0; i < arryOvens.Count; i++)
            {
                Oven temp = (Oven)arryOvens[i];
                // The first pass keeps the first oven at exactly lv that is not Baking; the oven
                // == null test stops later matches from replacing it.
                if (temp.level == lv && temp.getOvenState() != "Baking" && oven == null)
                {
                    oven = temp;
                }
            }
            // The fallback accepts a Baking oven at the same level. The result is null when no
            // oven has exactly level lv.
            if (oven == null)
            {
                for (int i = 0; i < arryOvens.Count; i++)
                {
                    Oven temp = (Oven)arryOvens[i];
                    if (temp.level == lv && oven == null)
                    {
                        oven = temp;
                    }
                }
            }
        }
        return oven;
    }

    public void ReapRightNow()
    {
        System.DateTime now = System.DateTime.Now;
        // Uses the same test as the Baking case of getOvenState, without the ActionEvent check;
        // the change stays local and nothing is saved.
        if (this.recipeId != string.Empty && this.endTime != null && now < this.endTime)
        {
            this.endTime = now;
        }
    }

}
