/*
 * Names the numeric codes used to read EXIF metadata from JPEG files. It covers GPS hemisphere
 * references, the tags that point to the Exif and GPS sub-directories, common tag IDs, orientation
 * and resolution-unit values, and the JPEG marker bytes.
 */
namespace ExifLib {

    public enum ExifGpsLatitudeRef {
        Unknown = 0,
        North = 1,
        South = 2
    }

    public enum ExifGpsLongitudeRef {
        Unknown = 0,
        East = 1,
        West = 2
    }

    public enum ExifIFD {
        /// <summary>
        /// The data under these tags is an offset to the Exif or GPS sub-directory, not the value
        /// itself.
        /// </summary>
        Exif = 34665,
        Gps = 34853
    }

    public enum ExifId {
        /// <summary>
        /// Real tag IDs are unsigned 16-bit numbers, so -1 can never match a tag read from a file.
        /// </summary>
        Unknown = -1,
        ImageWidth = 256,
        ImageHeight = 257,
        Orientation = 274,
        XResolution = 282,
        YResolution = 283,
        ResolutionUnit = 296,
        DateTime = 306,
        Description = 270,
        Make = 271,
        Model = 272,
        Software = 305,
        Artist = 315,
        ThumbnailOffset = 513,
        ThumbnailLength = 514,
        ExposureTime = 33434,
        FNumber = 33437,
        Copyright = 33432,
        FlashUsed = 37385,
        UserComment = 37510
    }

    public enum ExifOrientation {
        TopLeft = 1,
        BottomRight = 3,
        TopRight = 6,
        BottomLeft = 8,
        Undefined = 9
    }

    public enum ExifUnit {
        Undefined = 1,
        Inch = 2,
        Centimeter = 3
    }

    public static class JpegId {
        /// <summary>
        /// START is the 0xFF prefix byte, and each constant below is the marker byte that follows
        /// it.
        /// </summary>
        public const int START = 255;
        public const int SOI = 216;
        public const int SOS = 218;
        public const int EOI = 217;
        public const int COM = 254;
        public const int JFIF = 224;
        public const int EXIF = 225;
        public const int IPTC = 237;
    }
}
