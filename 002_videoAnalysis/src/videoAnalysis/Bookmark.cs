/*
 * Holds one bookmark on the video timeline: start and end times, their pixel displacements, a
 * comment, tags, and the two WPF Image flags that mark its ends. The flag bitmaps are static:
 * whichever constructor runs first loads them from application resources and freezes them, so all
 * bookmarks share them. The Set*Flag methods swap a flag's bitmap and z-order, CompareTo orders
 * bookmarks by start time, and addTag keeps the tag list free of duplicates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace videoAnalysis
{
    public class Bookmark : IComparable
    {
        /// <summary>
        /// Shared by every instance; this class never loads NO_FLAG, so while it is null SetNoFlag
        /// leaves the end flag without an image.
        /// </summary>
        public static BitmapImage WHITE_FLAG = null;
        public static BitmapImage GREEN_FLAG = null;
        public static BitmapImage RED_FLAG = null;
        public static BitmapImage NO_FLAG = null;

        public double startTime;
        public double endTime;
        public double startRelativeDisplacement = 0;
        public double endRelativeDisplacement = 0; //we have this in pixels
        public string comment;
        public Image bookmarkStartFlag;
        public Image bookmarkEndFlag;
        public List<String> tags = new List<string>();


        /// <summary>
        /// Uses the caller's Image controls without setting their Source, and leaves both
        /// displacements at 0.
        /// </summary>
        public Bookmark(double t_start, Image startFlag, double t_end, Image endFlag)
        {
            startTime = t_start;
            endTime = t_end;
            bookmarkStartFlag = startFlag;
            bookmarkEndFlag = endFlag;
            if (WHITE_FLAG == null)
            {
                WHITE_FLAG = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/white_flag.png"));
                if (WHITE_FLAG.CanFreeze) WHITE_FLAG.Freeze();
            }
            if (GREEN_FLAG == null)
            {
                GREEN_FLAG = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/green_flag.png"));
                if (GREEN_FLAG.CanFreeze) GREEN_FLAG.Freeze();
            }
            if (RED_FLAG == null)
            {
                RED_FLAG = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/red_flag.png"));
                if (RED_FLAG.CanFreeze) RED_FLAG.Freeze();
            }
        }
        /// <summary>
        /// Creates its own flag images, showing white at the start and red at the end.
        /// </summary>
        public Bookmark(double t_start, String cmt, double startRelativePos, double t_end, double endRelativePos)
        {
            startTime = t_start;
            startRelativeDisplacement = startRelativePos;
            endTime = t_end;
            endRelativeDisplacement = endRelativePos;
            comment = cmt;
            bookmarkStartFlag = new Image();
            bookmarkEndFlag = new Image();
            if (WHITE_FLAG == null)
            {
                WHITE_FLAG = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/white_flag.png"));
                if (WHITE_FLAG.CanFreeze) WHITE_FLAG.Freeze();
            }
            if (GREEN_FLAG == null)
            {
                GREEN_FLAG = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/green_flag.png"));
                if (GREEN_FLAG.CanFreeze) GREEN_FLAG.Freeze();
            }
            if (RED_FLAG == null)
            {
                RED_FLAG = new BitmapImage(new Uri("pack://application:,,,/VideoAnalysis;component/res/red_flag.png"));
                if (RED_FLAG.CanFreeze) RED_FLAG.Freeze();
            }
   
            
            bookmarkStartFlag.Source = WHITE_FLAG;
            bookmarkEndFlag.Source = RED_FLAG;
        }


        public void SetWhiteFlag()
        {
            bookmarkStartFlag.Source = WHITE_FLAG;
            Panel.SetZIndex(bookmarkStartFlag, 0);
        }

        public void SetGreenFlag()
        {
            bookmarkStartFlag.Source = GREEN_FLAG;
            // Z-index 1 draws the green start flag above siblings at 0 on the same panel, such as
            // white flags.
            Panel.SetZIndex(bookmarkStartFlag, 1);
        }



        public void SetRedFlag()
        {
            bookmarkEndFlag.Source = RED_FLAG;
            Panel.SetZIndex(bookmarkEndFlag, 0);
        }

        public void SetNoFlag()
        {
            bookmarkEndFlag.Source = NO_FLAG;
        }

        public int CompareTo(object obj)
        {
            // Times are truncated to int before subtracting, so 3.9 and 3.1 compare equal, and
            // 10.5 against 2.2 returns 8; obj must be a Bookmark or the cast throws.
            return (int)startTime - (int)(((Bookmark)obj).startTime);
        }

        /// <summary>
        /// Returns false and changes nothing when the exact string is already present; matching is
        /// case-sensitive.
        /// </summary>
        public bool addTag(String s)
        {
            if (!tags.Contains(s))
            {
                tags.Add(s);
                return true;
            }
            return false;
        }
    }
}
