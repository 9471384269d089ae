/*
 * Serves UI texts by numeric id from a table loaded on first use for the current language.
 * Changing the language drops the table, so the next lookup reads the new language's file. The two
 * enums give names to runs of consecutive ids.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace videoAnalysis
{
    /// <summary>
    /// The string table. Each line of Languages\&lt;language&gt;.txt beside the exe is an id, a tab
    /// and its text; a language without its own file reads English.txt.
    /// </summary>
    public class MultiLanguage
    {
        /// <summary>
        /// Members count up from 165, so BottomControls_btnSlower is 166 and BottomControls_btnPlay
        /// is 167; inserting or reordering a member shifts every id after it.
        /// </summary>
        public enum textID
        {
            BottomControls_btnRewind = 165, BottomControls_btnSlower, BottomControls_btnPlay, BottomControls_btnFaster,
            BottomControls_btnVolume, VideoStage_PLAYBACK_PAUSED, INS_PlaylistLibrary, INS_EditPlaylist, INS_AddTP,
            INS_RemovePI, INS_PlayPlaylist, bottomBookmarksGrid_btnAddBookmark, bottomBookmarksGrid_btnBookmarkEndTime,
            topToolbarGrid_btnPrevChapter, bottomBookmarksGrid_btnNextBookmark, bottomBookmarksGrid_btnRemoveBookmark,
            topToolbarGrid_btnBookmarks, searchwindows_label3
        }

        /// <summary>
        /// Created by the first getInstance call and shared by every caller after that.
        /// </summary>
        private static MultiLanguage instance;
        private string language = "English";
        /// <summary>
        /// Null means not yet loaded; getText fills it on its next call.
        /// </summary>
        private Dictionary<int, string> texts;

        public static MultiLanguage getInstance()
        {
            if (instance == null)
            {
                instance = new MultiLanguage();
            }
            return instance;
        }

        public static bool isChinese()
        {
            // True only when changeLanguage was given exactly "chi"; the default "English" never
            // matches.
            return getInstance().language == "chi";
        }

        public string getLanguage()
        {
            return language;
        }

        public void changeLanguage(string newLanguage)
        {
            language = newLanguage;
            texts = null;
        }

        public string getText(int id)
        {
            if (texts == null)
            {
                string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Languages");
                string file = Path.Combine(folder, language + ".txt");
                texts = new Dictionary<int, string>();
                // If the language has no file, English.txt is read instead; if that is missing
                // too, ReadAllLines throws.
                foreach (string line in File.ReadAllLines(File.Exists(file) ? file : Path.Combine(folder, "English.txt")))
                {
                    int tab = line.IndexOf('\t');
                    // Lines with no tab, or a tab in first place, are skipped. A repeated id keeps
                    // the text from its last line, and an id that is not an integer makes
                    // Int32.Parse throw.
                    if (tab > 0)
                    {
                        texts[Int32.Parse(line.Substring(0, tab))] = line.Substring(tab + 1);
                    }
                }
            }
            string text;
            // An id missing from the file gives an empty string, not an error.
            return texts.TryGetValue(id, out text) ? text : "";
        }
    }

    public class Constant
    {
        public enum multilanIndex
        {
            /// <summary>
            /// Members count up from 183, so exportImageErrorImageType is 184 and exportSucess is
            /// 185.
            /// </summary>
            error = 183, exportImageErrorImageType, exportSucess, exportVidSucess, optionsKeepUndoRedoHistory,
            optionsPauseOnDrawing, saveFileDialog, strAllVideos, strAspectRatio, strCancel, strExport, strExportImage,
            strExportImageWithInk, strExportPlaylist, strExportPlaylist0, strExportPlaylist1, strExportPlaylistMore1,
            strExportPlaylistMore2, strExportVideoFrame, strMontage, strResoultion
        }
    }
}
