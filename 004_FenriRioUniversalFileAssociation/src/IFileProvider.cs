using System;
using FenriRio.UniversalFileAssociation.Data;

namespace FenriRio.UniversalFileAssociation {
    public interface IFileProvider {
        bool Initialize();
        event Action<FileInformation> FileReceived;
        void PollInfoAfterPause();
    }
}
