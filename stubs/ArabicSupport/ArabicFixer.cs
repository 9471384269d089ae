// Stands in for Arabic Support for Unity (ArabicFixer): nothing lays glyphs out here, so the text
// is handed back as it is.
namespace ArabicSupport
{
    public static class ArabicFixer
    {
        public static string Fix(string str)
        {
            return str;
        }
    }
}
