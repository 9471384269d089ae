/*
 * Builds the file provider that callers use; each request gets a new Mac provider carrying the
 * Steam-build flag.
 */
using FenriRio.UniversalFileAssociation.Providers;

namespace FenriRio.UniversalFileAssociation {
    public class FileAssociationProviderFactory {
        public static string DeferredExePath;
        public IFileProvider GetProvider(bool isSteamBuild) {
            return new MacFileProvider(isSteamBuild);
        }
    }
}
