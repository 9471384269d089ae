/*
 * Opens an existing file for reading and writing and returns the open stream with its path and
 * byte length; nothing here closes the stream, and a missing file throws.
 */
using System.IO;
using UnityEngine;
using FileInformation = FenriRio.UniversalFileAssociation.Data.FileInformation;

namespace FenriRio.UniversalFileAssociation.Providers {
    public static class StandaloneFileHelpers {

        
        public static FileInformation GetFileInformation(string filePath) {
            return new FileInformation {
                Stream = File.Open(filePath, FileMode.Open, FileAccess.ReadWrite),
                Path = filePath,
                Size = (ulong)new FileInfo(filePath).Length
            };

        }
    }
}
