/*
 * Contract for sources that raise FileReceived with each file's information.
 */
using System;
using FenriRio.UniversalFileAssociation.Data;

namespace FenriRio.UniversalFileAssociation {
    public interface IFileProvider {
        event Action<FileInformation> FileReceived;
    }
}
