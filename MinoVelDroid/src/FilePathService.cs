/*
 * Resolves storage paths for the shared code. Both methods start from the personal special folder,
 * and GetDbPath appends a file name to it.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.IO;

namespace MinoVel.Droid
{
    class FilePathService : Bridetia.Mobile.XamarinCommon.IFilePathService
    {
        /// <summary>
        /// Gets the db path.
        /// </summary>
        /// <returns>The db path.</returns>
        public string GetDbPath(string fileName)
        {
            // Path.Combine returns fileName unchanged if it is already rooted, so "/tmp/x.db"
            // bypasses the personal folder.
            return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), fileName);
        }

        public string GetDocumentsPath()
        {
            return System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
        }
    }
}
