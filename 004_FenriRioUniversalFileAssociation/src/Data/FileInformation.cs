/*
 * A received file: its stream, path and size as public fields.
 */
using System.IO;

namespace FenriRio.UniversalFileAssociation.Data {
    public class FileInformation {
        public Stream Stream;
        public string Path;
        public ulong Size;
    }
}
