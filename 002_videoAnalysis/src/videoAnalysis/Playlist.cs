/*
 * Keeps an ordered list of playlist entries. Each entry is a video index, optionally paired with a
 * bookmark number. Removing a video or a bookmark marks the matching entries with videoID -1 and
 * shifts higher numbers down by one. It then purges the marked entries and asks the
 * SidebarPlaylist singleton to refresh its display.
 */
using System.Collections.Generic;
using System.Windows;

namespace videoAnalysis
{
    public class Playlist
    {
        /// <summary>
        /// One playlist entry: bookmarkNumber -1 means the whole video; any other value names a
        /// bookmark of video videoID.
        /// </summary>
        public class playlistItem
        {
            public int videoID;
            public int bookmarkNumber;
            public playlistItem(int video)
            {
                this.videoID = video;
                this.bookmarkNumber = -1;
            }
            public playlistItem(int bookmark, int video) {
                this.videoID = video;
                this.bookmarkNumber = bookmark;
            }
        }
        public List<playlistItem> playlistItems = new List<playlistItem>();

        public void addVideo(int id) {
            playlistItems.Add(new playlistItem(id));
        }
        public void addBookmark(int bookmark, int video)
        {
            playlistItems.Add(new playlistItem(bookmark, video));
        }
        /// <summary>
        /// Example: entries with videoIDs [0, 2, 3] and id 2 become [0, -1, 2] in the loop, and
        /// RemoveAll then leaves [0, 2]. All entries of that video go, whole-video and bookmark
        /// alike.
        /// </summary>
        public void removeVideo(int id) {
            for (int i = 0; i < playlistItems.Count; i++) { 
                if(playlistItems[i].videoID == id)
                {
                    // Entries are only marked here and deleted afterwards, so the loop's index i
                    // stays valid while it runs.
                    playlistItems[i].videoID = -1;
                }else if(playlistItems[i].videoID > id){
                    playlistItems[i].videoID--;
                }
            }
            playlistItems.RemoveAll(cleanPlaylist);
            SidebarPlaylistNS.SidebarPlaylist.getInstance().updatePlaylist();
        }
        /// <summary>
        /// Only entries of the given video are touched. Example: bookmarks 1 and 3 of video 0 with
        /// bookmark 1 removed: entry 1 is marked and 3 becomes 2. The whole-video entry (-1) is
        /// never greater than a non-negative bookmark, so it stays.
        /// </summary>
        public void removeBookmark(int bookmark, int video)
        {
            for (int i = 0; i < playlistItems.Count; i++)
            {
                if (playlistItems[i].videoID == video)
                {
                    if (playlistItems[i].bookmarkNumber == bookmark)
                    {
                        playlistItems[i].videoID = -1;
                    }
                    else if (playlistItems[i].bookmarkNumber > bookmark)
                    {
                        playlistItems[i].bookmarkNumber--;
                    }
                }
            }
            playlistItems.RemoveAll(cleanPlaylist);
            SidebarPlaylistNS.SidebarPlaylist.getInstance().updatePlaylist();
        }
        /// <summary>
        /// Predicate for RemoveAll: true only for entries marked with videoID -1.
        /// </summary>
        static bool cleanPlaylist(playlistItem p)
        {
            if (p.videoID == -1) return true;
            else return false;
            
        }
    }
}
