/*
 * Holds the bindable state of one text box: text, colors as strings, font size and font family,
 * raising PropertyChanged for each settable value except fontFamily. Background color is tied to
 * the transparency flag, whose setter writes either "Transparent" or the remembered currentColor
 * into bgColor, so a specific bgColor must be assigned after the flag. Font size moves in 20%
 * steps kept within 16 to 120.
 */
using System;
using System.Linq;
using System.Windows.Media;
using System.ComponentModel;

namespace videoAnalysis
{
    public class ViewModel : INotifyPropertyChanged
    {
        private String _text;
        /// <summary>
        /// These bounds apply only in increaseFontSize and decreaseFontSize; the fontSize setter
        /// accepts any value.
        /// </summary>
        private double minFontSize = 16.0;
        private double maxFontSize = 120.0;
        /// <summary>
        /// The background restored when transparency is turned off; it starts as the white default
        /// and changes only through setCurrentColor.
        /// </summary>
        private String currentColor;

        // Defaults values
        private String defaultColor = "#FFFFFF";
        private String defaultTextColor = "#000000";
        private Boolean defaultTransparentValue = true;
        private Double defaultFontSize = 16.0;
        private FontFamily defaultFontFamily = new FontFamily("Comic Sans MS");

        public ViewModel()
        {
            currentColor = defaultColor;
            
            // Set initial color bacground
            transparentBGButton = defaultTransparentValue;
            if (transparentBGButton)
            {
                _bgColor = "Transparent";
            }
            else
            {
                _bgColor = currentColor;
            }

            // Set default values
            fontSize = defaultFontSize;
            // Reassigning the same value raises PropertyChanged for bgColor.
            bgColor = _bgColor;
            textColor = defaultTextColor;
        }

        public String text
        {
            get { return _text; }
            set
            {
                _text = value;
                OnPropertyChanged("text");
            }
        }

        private bool _transparentBGButton;
        public bool transparentBGButton
        {
            get { return _transparentBGButton; }
            set
            {
                _transparentBGButton = value;
                if (_transparentBGButton)
                {
                    bgColor = "Transparent";
                }
                else
                {
                    bgColor = currentColor;
                }
                OnPropertyChanged("transparentBGButton");
            }
        }

        private double _fontSize;
        public Double fontSize
        {
            get { return _fontSize; }
            set
            {
                _fontSize = value;
                OnPropertyChanged("fontSize");
            }
        }

        private String _bgColor;
        public String bgColor
        {
            get { return _bgColor; }
            set
            {
                _bgColor = value;
                OnPropertyChanged("bgColor");
            }
        }

        private String _textColor;
        public String textColor
        {
            get { return _textColor; }
            set
            {
                _textColor = value;
                OnPropertyChanged("textColor");
            }
        }

        private FontFamily _fontFamily;
        public FontFamily fontFamily
        {
            get { return _fontFamily; }
            // This setter raises no notification, so a change made after bindings read the value
            // is not pushed to the view.
            set { _fontFamily = value; }
        }

        public void increaseFontSize()
        {
            // Each step multiplies by 1.2 up to the cap: 16 becomes 19.2 then 23.04, and 110 would
            // become 132 but is held at 120.
            fontSize = Math.Min(fontSize + (fontSize * 0.2), maxFontSize);
        }

        public void decreaseFontSize()
        {
            // Each step removes 20% with a floor: 20 becomes 16, and 17 would become 13.6 but is
            // held at 16; the steps are not inverses, so 19.2 goes down to 15.36 and is raised to
            // 16.
            fontSize = Math.Max(fontSize - (fontSize * 0.2), minFontSize);
        }

        public void setCurrentColor(String color)
        {
            // Stores the color without notifying or changing bgColor; it shows only when
            // transparentBGButton is next set to false.
            currentColor = color;
        }


        #region INofifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The name passed must match the bound property's name exactly, since each setter uses a
        /// string literal.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
