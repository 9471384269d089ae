using UnityEngine;
using UnityEngine.UI;

namespace EXtensionMethods
{
    public static class ImageExtensions
    {
        /// <summary>
        /// Colours an image by a state index: 0 white, 1 grey (a roster tile's frame: player on the
        /// field, player in the roster).
        /// </summary>
        public static void SetColor(this Image image, int state)
        {
            image.color = state == 0 ? Color.white : Color.gray;
        }
    }
}
