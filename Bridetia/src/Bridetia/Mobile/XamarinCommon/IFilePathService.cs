/*
 * Supplies a database file path for a given file name, and the documents folder path.
 */
namespace Bridetia.Mobile.XamarinCommon
{
    public interface IFilePathService
    {
        string GetDbPath(string fileName);
        string GetDocumentsPath();
    }
}
