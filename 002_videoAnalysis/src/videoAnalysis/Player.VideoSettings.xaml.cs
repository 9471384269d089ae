/*
 * Holds the player's video, pen and encoding settings in static fields that the rest of the
 * program reads, and shows a window for editing some of them. loadSettings reads an XML file from
 * a folder under the user's documents into those fields. It fills any missing encoder option lists
 * and extension lists with built-in values and rewrites the file when it was absent, outdated or
 * unreadable. It then calls applySettings, which copies values into other components. The
 * constructor calls loadSettings before filling its controls, and Save parses the text boxes,
 * applies and saves. Three checkboxes write their field at once, while the other controls reach
 * the statics only on Save.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Linq;
using System.Xml;
using System.Windows.Input;
using System.IO;
using videoStageNS;
using System.Windows.Ink;
using BottomPenToolsNS;
using BottomBookmarksNS;
using SeekBarNS;
#endregion

namespace videoAnalysis
{
    public partial class VideoSettings : Window
    {
        /// <summary>
        /// Shared by the whole program; loadSettings overwrites each one whose element appears in
        /// the file, so these initial values remain only for elements the file lacks.
        /// stChapterTitleDuration is in seconds, since applySettings multiplies it by 1000 for the
        /// bookmark display.
        /// </summary>
        public static bool stShowChapterTitle = true;
        public static double stChapterTitleDuration = 2;
        public static double stLaserDuration = 1;
        public static double stLaserFadeOutDuration = 0.5;
        public static bool stPauseAtRedFlags = false;
        public static bool stAlsoAddToProject = true;
        /// <summary>
        /// These three are written directly by their checkbox handlers as soon as the box changes,
        /// without waiting for Save, so Cancel does not undo them in memory.
        /// </summary>
        public static bool sBezierCurve = true;
        public static bool inkHistory = true;
        public static bool pauseVideo = true;


        /// <summary>
        /// Indexes into the three-entry quality lists below; loadSettings reads and saveSettings
        /// writes them as plain integers.
        /// </summary>
        public static int stFileQualityIndex = 1;
        public static int stDVDQualityIndex = 1;
        /// <summary>
        /// Each list holds encoder command-line option strings and is kept at exactly three entries
        /// by loadSettings, because saveSettings reads indexes 0, 1 and 2 without checking the
        /// count; the capacity of 3 only pre-sizes the list.
        /// </summary>
        public static List<string> stFileVideoQuality = new List<string>(3);
        public static List<string> stNewFileVideoQuality = new List<string>(3);
        public static List<string> stFileAudioQuality = new List<string>(3);
        public static List<string> stDVDQuality = new List<string>(3);


        /// <summary>
        /// Comma-separated extension lists; an empty string means nothing was loaded, and
        /// loadSettings then fills in a built-in list.
        /// </summary>
        public static string videoFileExtensions = "";
        public static string imageFileExtensions = "";
        public static string videoConversionFormat = ".mp4";

        /// <summary>
        /// One effect instance is shared by every button the mouse enters; its colour matches the
        /// window border brush set in the constructor.
        /// </summary>
        private DropShadowEffect og = new DropShadowEffect();

        #region Constructor

        public VideoSettings()
        {
            // Must run first because everything below touches named controls; the loadSettings
            // call that follows rereads the file, so values left in memory by an earlier cancelled
            // dialog are replaced by the saved ones before the controls are filled.
            this.InitializeComponent();

            //Load Settings
            loadSettings();

            // Vertical gradient whose stops at 0.5 and 0.5001 meet almost exactly at mid-height,
            // giving a hard edge between an upper and a lower band, each with its own slight
            // shading.
            LinearGradientBrush windowStyle = new LinearGradientBrush();
            windowStyle.StartPoint = new Point(0, 0);
            windowStyle.EndPoint = new Point(0, 1);
            windowStyle.GradientStops.Add(new GradientStop(Color.FromRgb(255, 255, 255), 0));
            windowStyle.GradientStops.Add(new GradientStop(Color.FromRgb(239, 239, 239), 0.5));
            windowStyle.GradientStops.Add(new GradientStop(Color.FromRgb(227, 227, 227), 0.5001));
            windowStyle.GradientStops.Add(new GradientStop(Color.FromRgb(236, 236, 236), 1));
            this.Background = windowStyle;
            //---------------------
            Title = MultiLanguage.getInstance().getText(102);

            // A depth of 0 keeps the shadow centred under the button, so it shows as an even glow
            // on all edges rather than an offset shadow.
            og.ShadowDepth = 0;
            og.Color = Color.FromRgb(156, 188, 3);
            og.BlurRadius = 10;

            wdUserSettings.BorderBrush = new SolidColorBrush(Color.FromArgb(221, 156, 188, 3));
            wdUserSettings.BorderThickness = new Thickness(2);

            // Captions come from the MultiLanguage table by numeric id.
            ckbShowChapterInfo.Content = MultiLanguage.getInstance().getText(65);
            bezierCurveCheckBox.Content = MultiLanguage.getInstance().getText(160);
            bezierCurveCheckBox.IsChecked = sBezierCurve;

            inkHistoryCheckBox.Content = MultiLanguage.getInstance().getText(161);
            inkHistoryCheckBox.IsChecked = inkHistory;

            lblLaserDuration.Content = MultiLanguage.getInstance().getText(79);
            lblLaserFadeOutDuration.Content = MultiLanguage.getInstance().getText(155);
            lblChapterInfoDuration.Content = MultiLanguage.getInstance().getText(80);

            btnCancel.Content = MultiLanguage.getInstance().getText(47);
            btnSave.Content = MultiLanguage.getInstance().getText(81);
            ckbPauseAtRedFlags.Content = MultiLanguage.getInstance().getText(83);

            // Formats with the invariant culture, then swaps its '.' for the current culture's
            // separator. For example, 1.26 in a culture that uses ',' shows as "1,3". The "0.0"
            // format keeps one decimal, so a longer stored value is rounded in the box and saved
            // rounded if Save is pressed.
            txbLaserDuration.Text = stLaserDuration.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture).Replace(System.Globalization.CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator[0], System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0]);
            txbLaserFadeOutDuration.Text = stLaserFadeOutDuration.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture).Replace(System.Globalization.CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator[0], System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0]);
            ckbShowChapterInfo.IsChecked = stShowChapterTitle;


            txbChapterInfoDuration.Text = stChapterTitleDuration.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture).Replace(System.Globalization.CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator[0], System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0]);
            ckbPauseAtRedFlags.IsChecked = stPauseAtRedFlags;


            //---------------------
            lblTitle.Content = MultiLanguage.getInstance().getText(112);
            gbVideo.Header = MultiLanguage.getInstance().getText(3);
            gbPenTools.Header = MultiLanguage.getInstance().getText(82);
            pauseCheckBox.Content = MultiLanguage.getInstance().getText(163);
            pauseCheckBox.IsChecked = pauseVideo;


            // The duration field is usable only while chapter titles are shown. This is set here
            // as well as in the Checked/Unchecked handlers because those run only when IsChecked
            // changes, which may not happen for the starting value.
            if (ckbShowChapterInfo.IsChecked == false)
            {
                lblChapterInfoDuration.IsEnabled = false;
                txbChapterInfoDuration.IsEnabled = false;
            }
            else
            {
                lblChapterInfoDuration.IsEnabled = true;
                txbChapterInfoDuration.IsEnabled = true;
            }


            clearInkHistory.Content = MultiLanguage.getInstance().getText(162);
            clearTextHistory.Content = MultiLanguage.getInstance().getText(164);
            
        }

        
        

        #endregion //Constructor

        #region Events Handler

        /// <summary>
        /// Closes without touching the file; the checkbox-driven statics changed while the window
        /// was open keep their new values in memory.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Copies the controls into the statics, then applySettings pushes them to other
        /// components, then saveSettings writes the file; applySettings and saveSettings both read
        /// the statics, so the copying must come first.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            stShowChapterTitle = ckbShowChapterInfo.IsChecked == true;

            // The numbers-only filter can leave an empty box or a lone separator, which
            // double.Parse would reject with an exception, so both are taken as 0.
            if (txbLaserDuration.Text.Length == 0 || txbLaserDuration.Text.CompareTo(".") == 0 || txbLaserDuration.Text.CompareTo(",") == 0)
            {
                stLaserDuration = 0;
            }
            else
            {
                // Commas become the invariant '.' before an invariant parse, so "1,5" and "1.5"
                // both give 1.5 whatever the current culture.
                stLaserDuration = double.Parse(txbLaserDuration.Text.Replace(',', System.Globalization.CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator[0]), System.Globalization.CultureInfo.InvariantCulture);
            }

            if (txbLaserFadeOutDuration.Text.Length == 0 || txbLaserFadeOutDuration.Text.CompareTo(".") == 0 || txbLaserFadeOutDuration.Text.CompareTo(",") == 0)
            {
                stLaserFadeOutDuration = 0;
            }
            else
            {
                stLaserFadeOutDuration = double.Parse(txbLaserFadeOutDuration.Text.Replace(',', System.Globalization.CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator[0]), System.Globalization.CultureInfo.InvariantCulture);
            }


            if (txbChapterInfoDuration.Text.Length == 0 || txbChapterInfoDuration.Text.CompareTo(".") == 0 || txbChapterInfoDuration.Text.CompareTo(",") == 0)
            {
                stChapterTitleDuration = 0;
            }
            else
            {
                stChapterTitleDuration = double.Parse(txbChapterInfoDuration.Text.Replace(',', System.Globalization.CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator[0]), System.Globalization.CultureInfo.InvariantCulture);
            }
            // Checkbox values use "== true" because IsChecked is a nullable bool; a null state
            // counts as false.
            stPauseAtRedFlags = ckbPauseAtRedFlags.IsChecked == true;


            applySettings();
            saveSettings();




            Close();
        }

        /// <summary>
        /// The cast requires these hover handlers to be attached only to Button controls.
        /// </summary>
        private void btn_MouseEnter(object sender, MouseEventArgs e)
        {
            ((Button)sender).Effect = og;
        }

        private void btn_MouseLeave(object sender, MouseEventArgs e)
        {
            ((Button)sender).Effect = null;
        }

        #endregion //Events Handler

        #region Methods
        /// <summary>
        /// Pushes the statics into the components that use them; it is called at the end of
        /// loadSettings and from Save, so the components follow the file after startup and after
        /// each save.
        /// </summary>
        public static void applySettings()
        {
            MainWindow.showChapterTitleOSD = stShowChapterTitle;

            // The Unchange values leave writing mode, colour and thickness as they are, so only
            // the laser duration is changed on the pen tools.
            BottomPenTools.getInstance().changePen(BottomPenTools.WritingMode.Unchange, BottomPenTools.PenColor.Unchange, stLaserDuration, BottomPenTools.PenThickness.Unchange);

            // Converts seconds to milliseconds, e.g. 2 becomes 2000.
            BottomBookmarks.showInfoDuration = stChapterTitleDuration * 1000;

            SeekBar.pauseAtRedFlags = stPauseAtRedFlags;
            Library.alsoAddToProject = stAlsoAddToProject;            
        }//applySettings


        //-----------------------------------------------------
        public static void loadSettings()
        {
            // Set when the file is missing, outdated or unreadable; it makes loadSettings rewrite
            // the file once defaults are filled in.
            bool loadDefaultValue = false;
            // Clearing first makes each list hold only what this read finds, so repeated calls do
            // not grow the lists past three entries.
            stDVDQuality.Clear();
            stFileVideoQuality.Clear();
            stNewFileVideoQuality.Clear();
            stFileAudioQuality.Clear();
            if (System.IO.File.Exists(GetSettingsFolder() + "VideoSettings.xml"))
            {
                XmlTextReader reader = null;
                try
                {
                    reader = new XmlTextReader(GetSettingsFolder() + "VideoSettings.xml");
                    // With no resolver, DTDs and other external resources referenced by the file
                    // are not fetched while reading.
                    reader.XmlResolver = null;

                    // Walks every node but acts only on elements, picking the target field by
                    // element name; unknown names, including the wrapper around the quality lists,
                    // fall to the default case.
                    while (reader.Read())
                    {
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element: // The node is an element.
                                switch (reader.Name)
                                {

                                    // The root must carry a version attribute of at least 4.
                                    // Convert.ToInt32 turns a null string into 0, so a missing
                                    // version counts as outdated. A non-numeric version throws and
                                    // goes to the catch block.
                                    case "VideoSettings":
                                        if (reader.HasAttributes)
                                        {
                                            if (Convert.ToInt32(reader.GetAttribute("version")) >= 4)
                                            {
                                                //Correct File
                                                break;
                                            }
                                        }
                                        //Loads default values 
                                        loadDefaultValue = true;
                                        // Closing the reader makes the loop's next Read return
                                        // false, so nothing more is read; the lists stay empty and
                                        // receive defaults below, while the scalar statics keep
                                        // their current values.
                                        reader.Close();
                                        break;

                                    // Entries are appended in the order the elements appear in the
                                    // file, whichever of the three names matched; the name only
                                    // selects the list. A file saved by saveSettings lists dvdLQ,
                                    // dvdRQ, dvdHQ, so they land at indexes 0, 1 and 2.
                                    case "dvdHQ":
                                        stDVDQuality.Add(reader.ReadString());
                                        break;

                                    case "dvdRQ":
                                        stDVDQuality.Add(reader.ReadString());
                                        break;

                                    case "dvdLQ":
                                        stDVDQuality.Add(reader.ReadString());
                                        break;

                                    case "fileHQ":
                                        stFileVideoQuality.Add(reader.ReadString());
                                        break;

                                    case "newFileHQ":
                                        stNewFileVideoQuality.Add(reader.ReadString());
                                        break;

                                    case "newFileRQ":
                                        stNewFileVideoQuality.Add(reader.ReadString());
                                        break;

                                    case "newFileLQ":
                                        stNewFileVideoQuality.Add(reader.ReadString());
                                        break;

                                    case "fileRQ":
                                        stFileVideoQuality.Add(reader.ReadString());
                                        break;

                                    case "fileLQ":
                                        stFileVideoQuality.Add(reader.ReadString());
                                        break;

                                    case "fileAudioHQ":
                                        stFileAudioQuality.Add(reader.ReadString());
                                        break;

                                    case "fileAudioRQ":
                                        stFileAudioQuality.Add(reader.ReadString());
                                        break;

                                    case "fileAudioLQ":
                                        stFileAudioQuality.Add(reader.ReadString());
                                        break;

                                    case "DefaultFileQuality":
                                        // ReadElementContentAsInt consumes the whole element and
                                        // leaves the reader on the following node, which the
                                        // loop's next Read skips; saveSettings writes a whitespace
                                        // node after every element, so what is skipped is that
                                        // whitespace.
                                        stFileQualityIndex = reader.ReadElementContentAsInt();
                                        break;

                                    case "DefaultDVDQuality":
                                        stDVDQualityIndex = reader.ReadElementContentAsInt();
                                        break;

                                    case "ShowChapterTitle":
                                        // ReadElementContentAsBoolean follows XML schema rules and
                                        // accepts "true", "false", "1" and "0" but not "True",
                                        // which is why saveSettings lowercases these values.
                                        stShowChapterTitle = reader.ReadElementContentAsBoolean();
                                        break;
                                    case "ChapterTitleDuration":
                                        // Numbers are stored in invariant format and parsed the
                                        // same way; a malformed value throws and sends the read to
                                        // the catch block.
                                        stChapterTitleDuration = double.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture);
                                        break;
                                    case "LaserDuration":
                                        stLaserDuration = double.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture);
                                        break;
                                    case "LaserFadeOutDuration":
                                        stLaserFadeOutDuration = double.Parse(reader.ReadString(), System.Globalization.CultureInfo.InvariantCulture);
                                        break;
                                    case "PauseAtRedFlags":
                                        stPauseAtRedFlags = reader.ReadElementContentAsBoolean();
                                        break;

                                    case "Pause":
                                        pauseVideo = reader.ReadElementContentAsBoolean();
                                        break;

                                    case "AlsoAddToProject":
                                        stAlsoAddToProject = reader.ReadElementContentAsBoolean();
                                        break;

                                    case "imageFileExtensions":
                                        imageFileExtensions = reader.ReadString();
                                        break;

                                    case "videoFileExtensions":
                                        videoFileExtensions = reader.ReadString();
                                        break;
                                    case "bezierCurve":
                                        // bool.Parse ignores case, so the "True"/"False" text that
                                        // saveSettings writes for this element reads back
                                        // correctly.
                                        sBezierCurve = bool.Parse(reader.ReadString());
                                        break;
                                    case "inkHistory":
                                        inkHistory = bool.Parse(reader.ReadString());
                                        break;

                                    default:
                                        break;
                                }//switch reader.Name
                                break;

                            default:
                                break;
                        }
                        
                    }//(while(reader.Read())
              }
                catch (Exception e)
                {
                    // After a read error the file is treated as outdated: what it lacks gets the
                    // defaults below, and it is saved again.
                    MainWindow.Log("Could not access settings folder: " + e.Message);
                    loadDefaultValue = true;
                }

                // Closing here covers both the normal and the error path of the read.
                if (reader != null)
                {
                    reader.Close();
                }

            }//if(File.Exists
            else
            {
                loadDefaultValue = true;
            }



            //default values
            if (stDVDQuality.Count != 3)
            {
                stDVDQuality.Clear();
                stDVDQuality.Add(" -preset ultrafast -g 6 -qmin 4 -qmax 10 -y ");
                stDVDQuality.Add(" -preset ultrafast -g 6 -qmin 3 -qmax 8 -y ");
                stDVDQuality.Add(" -preset ultrafast -g 6 -qmin 2 -qmax 6 -y ");
            }
            if (stFileVideoQuality.Count != 3)
            {
                stFileVideoQuality.Clear();
                stFileVideoQuality.Add(" -preset ultrafast -g 6 -qscale 8 -an -y ");
                stFileVideoQuality.Add(" -preset ultrafast -g 6 -qscale 6 -an -y ");
                stFileVideoQuality.Add(" -preset ultrafast -g 6 -qscale 4 -an -y ");
            }

            if (stNewFileVideoQuality.Count != 3)
            {
                stNewFileVideoQuality.Clear();
                stNewFileVideoQuality.Add(" -preset fast -q 8 -movflags faststart -y ");
                stNewFileVideoQuality.Add(" -preset fast -q 6 -movflags faststart -y ");
                stNewFileVideoQuality.Add(" -preset fast -q 4 -movflags faststart -y ");
            }

            if (stFileAudioQuality.Count != 3)
            {
                stFileAudioQuality.Clear();
                stFileAudioQuality.Add(" -vn -f mp3 -ac 2 -ab 96k -ar 44100 -y ");
                stFileAudioQuality.Add(" -vn -f mp3 -ac 2 -ab 128k -ar 44100 -y ");
                stFileAudioQuality.Add(" -vn -f mp3 -ac 2 -ab 192k -ar 44100 -y ");
            }

            if (imageFileExtensions.Length == 0)
            {
                // Used only when the file gave no image extension list or the value was empty.
                imageFileExtensions = "bmp,gif,jpg,jpe,jpeg,png,ppm,psd,pspimage,thm,tif,yuv";
            }
            if (videoFileExtensions.Length == 0)
            {
                // The default video extension list comes from the language table rather than a
                // literal string.
                videoFileExtensions = MultiLanguage.getInstance().getText(148);
            }

            // A version-4 file that merely lacked some elements is not rewritten; its gaps are
            // filled only in memory until the next save.
            if (loadDefaultValue)
            {
                saveSettings();
            }



            // Runs last so components receive the merged file and default values.
            VideoSettings.applySettings();
        }//loadSettings

        public static void saveSettings()
        {


            // If the folder cannot be created, the failure is logged and the method returns
            // without writing, leaving the in-memory settings unchanged.
            if (!System.IO.Directory.Exists(GetSettingsFolder()))
            {
                try
                {
                    System.IO.Directory.CreateDirectory(GetSettingsFolder());                    
                }
                catch
                {
                    MainWindow.Log("Erro ao tentar criar o diretório " + GetSettingsFolder() + " favor verificar permissões de escrita. (saveSettings@VideoSettings.xml.cs)");
                    return;
                }
            }

            try
            {
                // A null encoding makes XmlTextWriter write UTF-8; the file is overwritten in full
                // on every save.
                XmlTextWriter writer = new XmlTextWriter(GetSettingsFolder() + "VideoSettings.xml", null);

                writer.Formatting = Formatting.Indented;
                writer.Indentation = 2;
                writer.WriteStartDocument();
                writer.WriteStartElement("VideoSettings");
                // loadSettings treats a lower or missing version as outdated and discards the
                // quality lists, so this number and the check in loadSettings must move together
                // if the layout changes.
                writer.WriteAttributeString("version", "4");

                // The explicit whitespace nodes put each element on its own line and give
                // loadSettings a node after each element, where its ReadElementContentAs calls
                // stop.
                writer.WriteWhitespace("\r\n");
                // The quality lists are grouped under one wrapper element; loadSettings ignores
                // the wrapper and reads the children by name.
                writer.WriteStartElement("ffmpeg");
                writer.WriteWhitespace("\r\n");
                // Indexes 0, 1 and 2 are written in file order as LQ, RQ, HQ, and loadSettings
                // appends them back in that same order.
                writer.WriteElementString("dvdLQ", stDVDQuality.ElementAt(0));
                writer.WriteWhitespace("\r\n");
                writer.WriteElementString("dvdRQ", stDVDQuality.ElementAt(1));
                writer.WriteWhitespace("\r\n");
                writer.WriteElementString("dvdHQ", stDVDQuality.ElementAt(2));
                writer.WriteWhitespace("\r\n");
                writer.WriteElementString("fileLQ", stFileVideoQuality.ElementAt(0));
                writer.WriteWhitespace("\r\n");
                writer.WriteElementString("fileRQ", stFileVideoQuality.ElementAt(1));
                writer.WriteWhitespace("\r\n");
                writer.WriteElementString("fileHQ", stFileVideoQuality.ElementAt(2));
                writer.WriteWhitespace("\r\n");
                writer.WriteElementString("newFileLQ", stNewFileVideoQuality.ElementAt(0));
                writer.WriteWhitespace("\r\n");
                writer.WriteElementString("newFileRQ", stNewFileVideoQuality.ElementAt(1));
                writer.WriteWhitespace("\r\n");
                writer.WriteElementString("newFileHQ", stNewFileVideoQuality.ElementAt(2));
                writer.WriteWhitespace("\r\n");
                writer.WriteElementString("fileAudioLQ", stFileAudioQuality.ElementAt(0));
                writer.WriteWhitespace("\r\n");
                writer.WriteElementString("fileAudioRQ", stFileAudioQuality.ElementAt(1));
                writer.WriteWhitespace("\r\n");
                writer.WriteElementString("fileAudioHQ", stFileAudioQuality.ElementAt(2));
                writer.WriteWhitespace("\r\n");
                writer.WriteEndElement();

                writer.WriteWhitespace("\r\n");
                writer.WriteElementString("DefaultDVDQuality", stDVDQualityIndex.ToString());
                writer.WriteWhitespace("\r\n");
                writer.WriteElementString("DefaultFileQuality", stFileQualityIndex.ToString());

                writer.WriteWhitespace("\r\n");
                writer.WriteElementString("LaserDuration", stLaserDuration.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteWhitespace("\r\n");

                writer.WriteElementString("LaserFadeOutDuration", stLaserFadeOutDuration.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteWhitespace("\r\n");

                // Lowercasing gives "true"/"false", the form ReadElementContentAsBoolean accepts
                // when loading.
                writer.WriteElementString("ShowChapterTitle", stShowChapterTitle.ToString().ToLower());
                writer.WriteWhitespace("\r\n");
                writer.WriteElementString("ChapterTitleDuration", stChapterTitleDuration.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteWhitespace("\r\n");

                writer.WriteElementString("PauseAtRedFlags", stPauseAtRedFlags.ToString().ToLower());
                writer.WriteWhitespace("\r\n");

                writer.WriteElementString("Pause", pauseVideo.ToString().ToLower());
                writer.WriteWhitespace("\r\n");

                writer.WriteElementString("AlsoAddToProject", stAlsoAddToProject.ToString().ToLower());
                writer.WriteWhitespace("\r\n");

                writer.WriteElementString("imageFileExtensions", imageFileExtensions);
                writer.WriteWhitespace("\r\n");
                writer.WriteElementString("videoFileExtensions", videoFileExtensions);
                writer.WriteWhitespace("\r\n");
                // Written in bool.ToString's capitalised form, which the case-insensitive
                // bool.Parse in loadSettings reads back.
                writer.WriteElementString("bezierCurve", sBezierCurve.ToString());
                writer.WriteWhitespace("\r\n");
                writer.WriteElementString("inkHistory", inkHistory.ToString());
                writer.WriteWhitespace("\r\n");

                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
            }
            catch (System.Exception ex)
            {
                // Write errors are logged and swallowed, so callers cannot tell whether the file
                // was saved.
                MainWindow.Log("Erro ao salvar configurações. " + ex.Message);
            }
        }//saveSetting        

        /// <summary>
        /// Obtém o diretorio onde deve ser salvo o arquivo de settings, criando-o se necessário.
        /// </summary>
        /// <returns></returns>
        public static string GetSettingsFolder()
        {
            bool folderExists = false;
            string folder = null;
            try
            {
                // Builds the path from the user's documents folder plus a fixed subpath; the
                // trailing backslash lets callers append the file name directly.
                string settingsFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                settingsFolder += @"\ClanSoft\SolneVan\Settings\";
                folderExists = System.IO.Directory.Exists(settingsFolder);
                if (folderExists)
                {
                    folder = settingsFolder;
                }
                else
                {
                    // CreateDirectory also creates any missing parent folders along the subpath.
                    System.IO.Directory.CreateDirectory(settingsFolder);
                    folder = settingsFolder;                
                }                
            }
            catch (Exception ex)
            {
                MainWindow.Log(@"Não foi possível encontrar a pasta \SolneVan\Settings\ " + ex.Message);
                //ERROR: CANNOT Access folder!
                return null;
            }            
            return folder;
        }
        #endregion //Methods

        private void ckbShowChapterInfo_Checked(object sender, RoutedEventArgs e)
        {
            // Keeps the duration field usable only while chapter titles are enabled.
            lblChapterInfoDuration.IsEnabled = true;
            txbChapterInfoDuration.IsEnabled = true;
        }

        private void ckbShowChapterInfo_Unchecked(object sender, RoutedEventArgs e)
        {
            lblChapterInfoDuration.IsEnabled = false;
            txbChapterInfoDuration.IsEnabled = false;
        }

        private void txb_TextChanged_NumbersOnly(object sender, TextChangedEventArgs e)
        {
            // The caret position is saved so it can be restored after the text is rewritten,
            // adjusted for characters removed before it.
            int carretPos = ((TextBox)sender).CaretIndex;
            string lastText = ((TextBox)sender).Text;
            string newText = "";

            bool sep = false;

            //Removes the characteres that are NOT numbers
            for (int j = 0; j < lastText.Length; j++)
            {
                // Keeps digits and only the first separator, '.' or ','; later separators and
                // other characters are dropped. For example, "1a2.3.4" becomes "12.34".
                if (Char.IsDigit(lastText[j]))
                {
                    newText += lastText[j];
                }
                else if (!sep && lastText[j].CompareTo(',') == 0)
                {
                    newText += lastText[j];
                    sep = true;
                }
                else if (!sep && lastText[j].CompareTo('.') == 0)
                {
                    newText += lastText[j];
                    sep = true;
                }
                else if (j < carretPos)
                {
                    // Each character removed before the caret moves it back one. With the caret at
                    // the end of "1a2.3.4" (index 7), the 'a' and the second '.' give 5, the end
                    // of "12.34".
                    carretPos--;//come back the cursor in case of deletion 
                }
            }


            double dTryParse;
            //Parse does not work to '.'
            //!**IMPORTANT**It will cause infinite recursion loop
            if (double.TryParse(newText, out dTryParse))
            {
                ((TextBox)sender).Text = newText;

                ((TextBox)sender).CaretIndex = carretPos;
            }
            else if (newText.CompareTo(".") == 0 || newText.CompareTo(",") == 0)
            {
                ((TextBox)sender).Text = newText;

                ((TextBox)sender).CaretIndex = carretPos;
            }
            else
            {
                ((TextBox)sender).Text = "";
            }

        }

        private void cvSettingsTitle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // Lets the window be dragged by its title area while the left button is held.
                this.DragMove();
            }
        }

        private void bezierCurveCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Written immediately on toggle, not on Save.
            sBezierCurve = true;
        }

        private void bezierCurveCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            sBezierCurve = false;
        }

        private void inkHistoryCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            inkHistory = true;
        }

        private void inkHistoryCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            inkHistory = false;
        }

        private void clearInkHistory_Click(object sender, RoutedEventArgs e)
        {
            // Clears the stored ink strokes at once; this is not undone by Cancel.
            inkList.getInstance().clearStrokeList();
        }

        private void clearTextHistory_Click(object sender, RoutedEventArgs e)
        {
            // Text history is cleared only when the stage has a text box manager; without one the
            // click does nothing.
            if (videoStage.getInstance().m_tbManager != null)
            {
                videoStage.getInstance().m_tbManager.clearTextList();
            }
        }

        private void pauseCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Written immediately on toggle and saved as the Pause element on the next
            // saveSettings.
            pauseVideo = true;            
        }

        private void pauseCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            pauseVideo = false;            
        }
    }//VideoSettings
}
