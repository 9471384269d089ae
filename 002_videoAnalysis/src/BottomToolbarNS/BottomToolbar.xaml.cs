using System;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using videoAnalysis;
using System.Windows.Media.Effects;
using BottomControlsNS;
using BottomPenToolsNS;
using BottomBookmarksNS;

namespace BottomToolbarNS {
    /// <summary>
    /// Interaction logic for BottomToolbar.xaml
    /// </summary>
    public partial class BottomToolbar : System.Windows.Controls.UserControl {
        private static BottomToolbar singletonInstance = null;
        private DropShadowEffect bottomToolboxGlow = new DropShadowEffect();

        //constructor:
        public BottomToolbar() {
            this.InitializeComponent();
            // The last toolbar built replaces any earlier one, and getInstance returns null until
            // the first is built.
            singletonInstance = this;

            bottomToolboxGlow.ShadowDepth = 0;
            bottomToolboxGlow.Color = System.Windows.Media.Color.FromRgb(156, 188, 3);
            bottomToolboxGlow.BlurRadius = 10;
        }

        /// <summary>
        /// returns BottomToolbar instance
        /// </summary>
        /// <returns></returns>
        public static BottomToolbar getInstance() {
            return singletonInstance;
        }

        /// <summary>
        /// will adjust the bottom toolbar and its components' width based on the main window size
        /// </summary>
        public void updateBottomToolbarWidth() {
            bottomToolbarGrid.Width = MainWindow.mainWindowWidth;

            // Space left after the fixed parts: the bookmarks start at 238 in the XAML, and 300
            // and 110 are taken off as well. At a width of 1200 this leaves 552.
            double remainingWidth = MainWindow.mainWindowWidth - 300 - 238 - 110;

            //leave some margin for other components
            double margin = (remainingWidth - 312) / 4; //the three little tools with margins, width = 312
            
            //the margin is at least 0
            margin = Math.Max(0, margin);
            remainingWidth = remainingWidth - 2 * margin;

            // This relies on BottomControls already existing, because getInstance is used without
            // a null check.
            BottomControls.getInstance().cvBottomControls.Width = remainingWidth;

            //hide playrate buttons
            if (remainingWidth < 320) {
                BottomControls.getInstance().cbbPlayrate.Visibility = System.Windows.Visibility.Hidden;
            }
            else {
                BottomControls.getInstance().cbbPlayrate.Visibility = System.Windows.Visibility.Visible;
            }

            // The controls sit at their XAML offset of 238 plus the margin, so they move with the
            // extra space.
            Canvas.SetLeft(videoController, 238 + margin);

            Canvas.SetRight(BottomControls.getInstance().cvProgressTime, 23 + 20 + margin);
        }

        /// <summary>
        /// will call all functions when the videos are removed
        /// </summary>
        public void videoRemoved() {

            //disable the bottom toolbar components
            this.videoController.IsEnabled = false;
            this.videoController.Opacity = 0.3;

            this.bookmarks.IsEnabled = false;
            this.bookmarks.Opacity = 0.3;

            this.bottomPenToolsButtons.IsEnabled = false;
            this.bottomPenToolsButtons.Opacity = 0.3;

            //disable the seekbar
            videoAnalysis.MainWindow.getInstance().seekBar.IsEnabled = false;
            videoAnalysis.MainWindow.getInstance().seekBar.Opacity = 0.3;

            //clear all pen colors on the screen
            BottomPenTools.getInstance().ClearAllInk();

            //hide pen colors
            BottomPenTools.getInstance().cvPenColors.Visibility =   System.Windows.Visibility.Hidden;

            //reset pen color arrow visibility
            BottomPenTools.getInstance().polSelectedColorArrow.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// will call all functions when the videos are loaded
        /// </summary>
        public void videoLoaded() {

            //enable the bottom toolbar components
            this.videoController.IsEnabled = true;
            this.videoController.Opacity = 1;

            this.bookmarks.IsEnabled = true;
            this.bookmarks.Opacity =1;

            this.bottomPenToolsButtons.IsEnabled = true;
            this.bottomPenToolsButtons.Opacity = 1;

            //enable the seekbar
            videoAnalysis.MainWindow.getInstance().seekBar.IsEnabled = true;
            videoAnalysis.MainWindow.getInstance().seekBar.Opacity = 1;
        }

    }



}
