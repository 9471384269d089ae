// Stands in for ExifLib's ExifReader and JpegInfo: the JPEG's EXIF block is read by MetadataExtractor.
using System.IO;
using System.Linq;
using MetadataExtractor;
using MetadataExtractor.Formats.Exif;
using MetadataExtractor.Formats.Jpeg;

namespace ExifLib
{
    public class JpegInfo
    {
        public ExifOrientation Orientation = ExifOrientation.Undefined;
    }

    public static class ExifReader
    {
        // Throws on data that is not a JPEG; a JPEG without the tag keeps Orientation Undefined.
        public static JpegInfo ReadJpeg(byte[] fileContents, string fileName)
        {
            JpegInfo info = new JpegInfo();
            ExifIfd0Directory ifd0 = JpegMetadataReader.ReadMetadata(new MemoryStream(fileContents)).OfType<ExifIfd0Directory>().FirstOrDefault();
            int orientation;
            if (ifd0 != null && ifd0.TryGetInt32(ExifDirectoryBase.TagOrientation, out orientation))
                info.Orientation = (ExifOrientation)orientation;
            return info;
        }
    }
}
