/*
 * Keeps a shared static list of messages and gifts in arryMessages and offers static helpers to
 * search it, add local gifts and remove entries by id, type or the "MAT" item type. The list is
 * never created here, so it stays null until assigned elsewhere; while it is null every helper
 * does nothing or returns false, and CreateGift adds nothing.
 */
using UnityEngine;
using System;
using System.Collections;

public class MessageGift
{
    /// <summary>
    /// Shared by all static helpers and holds MessageGift entries, so each read casts back to
    /// MessageGift.
    /// </summary>
    public static ArrayList arryMessages;
    public int id;
    public string type;
    public string message;
    public string itemType;
    public string itemId;
    public int amount;
    public System.DateTime? endTime;

    public static void removeMessage(MessageGift msgInfo)
    {
        if (arryMessages != null)
        {
            for (int i = 0; i < arryMessages.Count; i++)
            {
                MessageGift arryMsg = (MessageGift)arryMessages[i];
                // Matching is by id alone, so the argument need not be the same object that the
                // list holds.
                if (msgInfo.id == arryMsg.id)
                {
                    arryMessages.RemoveAt(i);
                }
            }
        }
    }

    public static void removeAllMat()
    {
        if (arryMessages != null)
        {
            for (int i = 0; i < arryMessages.Count; )
            {
                MessageGift arryMsg = (MessageGift)arryMessages[i];
                // After a removal the scan restarts at 0, so the entry that shifts into the freed
                // slot is still checked and the loop ends only after a full pass finds no "MAT".
                if (arryMsg.itemType == "MAT")
                {
                    arryMessages.RemoveAt(i);
                    i = 0;
                }
                else
                {
                    i++;
                }
            }
        }
    }

    /// <summary>
    /// Returns true at the first "MAT" entry, and false for a null or empty list.
    /// </summary>
    public static bool haveMat()
    {
        if (arryMessages != null)
        {
            for (int i = 0; i < arryMessages.Count; i++)
            {
                MessageGift arryMsg = (MessageGift)arryMessages[i];
                if (arryMsg.itemType == "MAT")
                {
                    return true;
                }
            }
        }

        return false;
    }

    public static bool HasTheSameItem(string itemType, string itemId)
    {
        if (arryMessages != null)
        {
            for (int i = 0; i < arryMessages.Count; i++)
            {
                MessageGift msgInfo = (MessageGift)arryMessages[i];
                // Both itemType and itemId must match, compared as ordinal strings by ==.
                if (msgInfo.itemType == itemType && msgInfo.itemId == itemId)
                {
                    return true;
                }
            }
        }

        return false;
    }

    public static void CreateGift(string itemType, string itemId, int amount, string msg)
    {
        MessageGift temp = new MessageGift();
        // Local gifts get id -1 and type "user", which lets RemoveMessageByType("user") clear them
        // together; endTime is left null.
        temp.id = -1;
        temp.type = "user";
        temp.message = msg;
        temp.itemType = itemType;
        temp.itemId = itemId;
        temp.amount = amount;
        if (arryMessages != null)
        {
            arryMessages.Add(temp);
        }
    }

    public static void RemoveMessageByType(string type)
    {
        if (arryMessages != null)
        {
            // Walking backward keeps the indexes of entries not yet visited valid as entries are
            // removed.
            for (int i = arryMessages.Count - 1; i >= 0; i--)
            {
                MessageGift msgInfo = (MessageGift)arryMessages[i];
                if (msgInfo.type == type)
                {
                    // ArrayList.Remove drops the first element equal to msgInfo, which here is the
                    // same reference, since MessageGift does not override Equals.
                    arryMessages.Remove(msgInfo);
                }
            }
        }
    }
}
