/*
 * Static queries over a shared list of Album records, each linking a story id to an event id, with
 * a selections count and a status. Every query scans arryAlbums linearly and returns false, null
 * or zero while the list is null. GetEventOpened also looks events up in arryAllEvents to compare
 * chapters. Both lists must be assigned before the queries find anything.
 */
using System.Collections;

public class Album
{
	public static bool isEventOpened(string storyId, string eventId)
	{
		if (Album.arryAlbums != null)
		{
			for (int i = 0; i < Album.arryAlbums.Count; i++)
			{
				// Every element must be an Album, or this cast throws.
				Album album = (Album)Album.arryAlbums[i];
				if (storyId == album.storyId && eventId == album.eventId)
				{
					return true;
				}
			}
		}
		return false;
	}

	public static int GetEventOpened(string storyId, string chapter)
	{
		int num = 0;
		if (Album.arryAlbums != null)
		{
			for (int i = 0; i < Album.arryAlbums.Count; i++)
			{
				Album album = (Album)Album.arryAlbums[i];
				if (storyId == album.storyId)
				{
					// An album whose event lookup gives null is skipped rather than counted.
					BaseEvent eventById = BaseEvent.GetEventById(album.eventId, Album.arryAllEvents);
					if (eventById != null && chapter == eventById.chapter)
					{
						num++;
					}
				}
			}
		}
		return num;
	}

	public static Album GetAlbumById(string storyId, string eventId)
	{
		if (Album.arryAlbums != null)
		{
			for (int i = 0; i < Album.arryAlbums.Count; i++)
			{
				Album album = (Album)Album.arryAlbums[i];
				if (storyId == album.storyId && eventId == album.eventId)
				{
					// Returns the first match in list order, so any later duplicate is never
					// reached.
					return album;
				}
			}
		}
		return null;
	}

	public static int SummaryEventsByStory(string storyId)
	{
		int num = 0;
		if (Album.arryAlbums != null)
		{
			for (int i = 0; i < Album.arryAlbums.Count; i++)
			{
				Album album = (Album)Album.arryAlbums[i];
				if (storyId == album.storyId)
				{
					num++;
				}
			}
		}
		return num;
	}

	public static Album GetAlbumByEventId(string eventId)
	{
		if (Album.arryAlbums != null)
		{
			for (int i = 0; i < Album.arryAlbums.Count; i++)
			{
				Album album = (Album)Album.arryAlbums[i];
				// Matches on event id alone, so if two stories share an event id, the earlier
				// entry wins.
				if (eventId == album.eventId)
				{
					return album;
				}
			}
		}
		return null;
	}

	public static bool HasNewAlbum()
	{
		if (Album.arryAlbums != null)
		{
			for (int i = 0; i < Album.arryAlbums.Count; i++)
			{
				Album album = (Album)Album.arryAlbums[i];
				// Status 1 equals TYPE.OWNED; READ (10) is not counted.
				if (album.status == 1)
				{
					return true;
				}
			}
		}
		return false;
	}

	public static bool HasNewAlbumByStory(string storyId)
	{
		if (Album.arryAlbums != null)
		{
			for (int i = 0; i < Album.arryAlbums.Count; i++)
			{
				Album album = (Album)Album.arryAlbums[i];
				if (album.storyId == storyId && album.status == 1)
				{
					return true;
				}
			}
		}
		return false;
	}

	public static ArrayList arryAlbums;

	public static ArrayList arryAllEvents;

	public string storyId;

	public string eventId;

	public int selections;

	public int status;

	/// <summary>
	/// Values stored in the status field.
	/// </summary>
	public enum TYPE
	{
		OWNED = 1,	// 已取得(新)
		READ = 10	// 已看過
	}
}
