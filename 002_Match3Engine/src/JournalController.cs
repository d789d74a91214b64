/*
 * Holds the journal's content in three lists that ReadXml rebuilds from the settings XML and that
 * the getters hand out as they are. Unlocking sets a flag on the matching entry in place, so
 * callers that kept the enumerables see it. A later ReadXml builds fresh entries, and flags set
 * before it are gone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// The journal's story photos, friends and historical photos, read from the journal settings;
/// cutscenes unlock photos and friends by id.
/// </summary>
public class JournalController
{
    /// <summary>
    /// Each list keeps the order of the elements in the XML.
    /// </summary>
    private readonly List<StoryPhoto> _storyPhotos = new List<StoryPhoto>();
    private readonly List<JournalFriend> _journalFriends = new List<JournalFriend>();
    private readonly List<HistoricalPhoto> _historicalPhotos = new List<HistoricalPhoto>();

    /// <summary>
    /// Reads &lt;journal&gt; with &lt;storyphoto id text/&gt;, &lt;friend id unlocked locked/&gt; and
    /// &lt;historicalphoto id&gt; holding &lt;fragment id width height x y rotated sprite/&gt;.
    /// False when the asset is missing.
    /// </summary>
    public bool ReadXml()
    {
        // Cleared first, so a second read replaces the content instead of appending to it. This
        // also leaves the lists empty when the asset then turns out to be missing.
        _storyPhotos.Clear();
        _journalFriends.Clear();
        _historicalPhotos.Clear();

        TextAsset xml = MonoSingleton<AssetBundlesLoader>.Instance.GetSettingsXMLAsset(null, "journal");
        if (!xml)
        {
            Debug.Log("Problem loading journal XML");
            return false;
        }

        // The reader walks elements flat, not by nesting. Every fragment joins the last
        // historicalphoto seen before it, and fragments before the first one are dropped.
        HistoricalPhoto currentPhoto = null;
        XmlReader reader = XmlReader.Create(new MemoryStream(xml.bytes));

        while (reader.Read())
        {
            // End tags, text and other nodes are skipped; only element start tags carry the
            // attributes read below.
            if (reader.NodeType != XmlNodeType.Element)
            {
                continue;
            }

            switch (reader.Name)
            {
                case "storyphoto":
                    _storyPhotos.Add(new StoryPhoto
                    {
                        Id = reader.GetAttribute("id"),
                        TextKey = reader.GetAttribute("text")
                    });
                    break;

                case "friend":
                    _journalFriends.Add(new JournalFriend
                    {
                        Id = reader.GetAttribute("id"),
                        UnlockedSprite = reader.GetAttribute("unlocked"),
                        LockedSprite = reader.GetAttribute("locked")
                    });
                    break;

                case "historicalphoto":
                    currentPhoto = new HistoricalPhoto { Id = reader.GetAttribute("id") };
                    _historicalPhotos.Add(currentPhoto);
                    break;

                case "fragment":
                    if (currentPhoto != null)
                    {
                        // A missing width, height, x or y reads as 0 through
                        // Convert.ToInt32(null). Text that is not a whole number throws
                        // FormatException and ends the read. Rotated is true only for the exact
                        // text "true", so "True" gives false.
                        currentPhoto.fragments.Add(new PhotoFragment
                        {
                            Id = reader.GetAttribute("id"),
                            Size = new FragmentSize
                            {
                                Width = Convert.ToInt32(reader.GetAttribute("width")),
                                Height = Convert.ToInt32(reader.GetAttribute("height"))
                            },
                            PointX = Convert.ToInt32(reader.GetAttribute("x")),
                            PointY = Convert.ToInt32(reader.GetAttribute("y")),
                            Rotated = reader.GetAttribute("rotated") == "true",
                            HistoricalPhotoId = currentPhoto.Id,
                            SpriteName = reader.GetAttribute("sprite")
                        });
                    }
                    break;
            }
        }

        return true;
    }

    public void UnlockStoryPhoto(string photoId)
    {
        // Only the first entry with this id is unlocked; an unknown id is logged and changes
        // nothing.
        var photo = _storyPhotos.Find(x => x.Id == photoId);
        if (photo == null)
        {
            Debug.LogErrorFormat("Unknown story photo {0}", photoId);
            return;
        }
        photo.Unlocked = true;
    }

    public void UnlockJournalFriend(string friendId)
    {
        var friend = _journalFriends.Find(x => x.Id == friendId);
        if (friend == null)
        {
            Debug.LogErrorFormat("Unknown journal friend {0}", friendId);
            return;
        }
        friend.Unlocked = true;
    }

    public IEnumerable<StoryPhoto> GetAllStoryPhotos()
    {
        // Returns the live list, not a copy, so its content follows later ReadXml calls.
        return _storyPhotos;
    }

    public IEnumerable<JournalFriend> GetAllJournalFriends()
    {
        return _journalFriends;
    }

    public IEnumerable<HistoricalPhoto> GetAllHistoricalPhotos()
    {
        return _historicalPhotos;
    }
}
