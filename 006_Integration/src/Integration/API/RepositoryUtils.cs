using System;
using Integration.API;

namespace Integration.API
{
    /// <summary>
    /// Help methods to be used among UI related to API
    /// </summary>
    public class RepositoryUtils
    {

        /// <summary>
        /// Returns file info for path
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static SolneVanProjectFileInfo GetFileInfo(string path)
        {
            System.IO.FileInfo fi = null;
            // The FileInfo constructor throws on a malformed path, and such paths return null
            // instead of a record.
            try
            {
                fi = new System.IO.FileInfo(path);
            }
            catch (Exception)
            {
                return null;
            }
            SolneVanProjectFileInfo info = new SolneVanProjectFileInfo()
            {
                Filename = System.IO.Path.GetFileName(path)
            };
            if (fi != null && fi.Exists)
            {
                info.FileSize = fi.Length;
                // Format "s" gives yyyy-MM-ddTHH:mm:ss without a zone. The time is UTC, so "Z" is
                // appended, for example 2021-05-21T21:17:52Z.
                info.ModifiedDate = fi.LastWriteTimeUtc.ToString("s") + "Z";
            }
            return info;
        }

        /// <summary>
        /// converts error code from REST API to MethodResult that can be handled in game
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public static InterfaceModels.MethodResult ConvertErrorCode(int status)
        {
            // A status passes through only when an enum member has the same integer value. Any
            // other status becomes UNKNOWN.
            if (Enum.IsDefined(typeof(InterfaceModels.MethodResult), status))
            {
                return (InterfaceModels.MethodResult)status;
            }
            return InterfaceModels.MethodResult.UNKNOWN;
        }

        /// <summary>
        /// Shows error message from HTTP error codes
        /// </summary>
        /// <param name="statusCode"></param>
        /// <param name="callback"></param>
        public static void ShowErrorMessageForCode(int statusCode, string additionalError, ConfirmationDialog.ConfirmationDialogCallback callback = null)
        {

            string message = null;
            // Only 400, 401, 403, 500 and 503 have their own text. Every other code shows the
            // generic message.
            switch (statusCode)
            {
                case 400:
                    message = DravatiaText.Repositories.ERROR_400;break;
                case 401:
                    message = DravatiaText.Repositories.ERROR_401; break;
                case 403:
                    message = DravatiaText.Repositories.ERROR_403; break;
                case 500:
                    message = DravatiaText.Repositories.ERROR_500; break;
                case 503:
                    message = DravatiaText.Repositories.ERROR_503; break;
                default:
                    message = DravatiaText.Repositories.ERROR_UNKNOWN; break;
            }
            // Server detail, when given, goes on its own line under the standard text.
            if (additionalError != null)
            {
                message = message + "\n" + additionalError;
            }
            DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, message, callback);
        }

        /// <summary>
        /// Shows any ERROR message in DialogController 
        /// </summary>
        /// <param name="message"></param>
        /// <param name="callback"></param>
        public static void ShowErrorMessage(string message, ConfirmationDialog.ConfirmationDialogCallback callback = null)
        {
            DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, message, callback);
        }

    }
}
