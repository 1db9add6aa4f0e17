/*
 * Orders BaseMission objects for display. Higher ShowStatus values come first, then pages in the
 * order set by pageSerials, then ascending id.
 */
using System.Collections;

public class MissionSort : IComparer
{
    /// <summary>
    /// Page order is the character position of pageName in this string: the first name is at 0 and
    /// the second at 3. A name that is not found gets -1 and sorts before all listed pages.
    /// </summary>
    string pageSerials = "師傅,客人,支線,活動,每日,食譜";
    public int Compare(object objX, object objY)
    {
        BaseMission baseMissionX = (BaseMission)objX;
        BaseMission baseMissionY = (BaseMission)objY;

        int statusX = baseMissionX.ShowStatus();
        int statusY = baseMissionY.ShowStatus();
        // Status is compared in reverse, so a mission with status 2 sorts ahead of one with status
        // 1.
        if (statusX > statusY)
        {
            return -1;
        }
        else if (statusX < statusY)
        {
            return 1;
        }


        int pageGroupX = pageSerials.IndexOf(baseMissionX.pageName);
        int pageGroupY = pageSerials.IndexOf(baseMissionY.pageName);
        if (pageGroupX > pageGroupY)
        {
            return 1;
        }
        else if (pageGroupX < pageGroupY)
        {
            return -1;
        }

        // Falls to id only when status and page position are equal, using the id type's own
        // CompareTo.
        if (baseMissionX.id.CompareTo(baseMissionY.id) > 0)
        {
            return 1;
        }
        else if (baseMissionX.id.CompareTo(baseMissionY.id) < 0)
        {
            return -1;
        }

        return 0;
    }

}
