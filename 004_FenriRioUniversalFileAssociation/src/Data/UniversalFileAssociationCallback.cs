/*
 * Callback type that takes a single link string and returns nothing.
 */
namespace FenriRio.UniversalFileAssociation.Data {
    public delegate void UniversalFileAssociationCallback(string link);
}
