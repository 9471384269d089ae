/*
 * An inert file provider: initialization reports failure, its file event is never raised here, and
 * polling after a pause does nothing.
 */
using System;
using FenriRio.UniversalFileAssociation.Data;

namespace FenriRio.UniversalFileAssociation.Providers
{
    public class EditorFileProvider : IFileProvider
    {
        public bool Initialize()
        {
            return false;
        }

        public event Action<FileInformation> FileReceived;

        public void PollInfoAfterPause()
        {
        }
    }
}
