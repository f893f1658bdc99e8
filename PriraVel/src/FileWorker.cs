/*
 * Implements the shared file interface on the app's private files folder: GetFilePath joins each
 * name onto that folder, so a name with a subfolder keeps it. The async methods do their work
 * synchronously and return completed tasks, so an IO error is thrown by the call itself, not when
 * the task is awaited.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using LastVersionUA.Services.Interfaces;

namespace PriraVel
{
    /// <summary>
    /// Files in the app's private folder (the saved .ini device files among them); names are
    /// relative to that folder.
    /// </summary>
    public class FileWorker : IFileWorker
    {
        public Task<bool> ExistsAsync(string filename)
        {
            return Task.FromResult(File.Exists(GetFilePath(filename)));
        }

        public Task SaveTextAsync(string filename, string text)
        {
            File.WriteAllText(GetFilePath(filename), text);
            return Task.CompletedTask;
        }

        public Task<string> LoadTextAsync(string filename)
        {
            return Task.FromResult(File.ReadAllText(GetFilePath(filename)));
        }

        public Task<IEnumerable<string>> GetFilesAsync()
        {
            // Returns bare file names, not paths, so they go straight back into the other methods.
            return Task.FromResult(Directory.EnumerateFiles(GetDocsPath()).Select(Path.GetFileName));
        }

        public Task<bool> DeleteAsync(string filename)
        {
            // File.Delete does not throw for a file that is not there, so the result is true then
            // too.
            File.Delete(GetFilePath(filename));
            return Task.FromResult(true);
        }

        public string GetFilePath(string filename)
        {
            return Path.Combine(GetDocsPath(), filename);
        }

        public string GetDocsPath()
        {
            return Android.App.Application.Context.FilesDir.AbsolutePath;
        }

        public string GetPublicExtrnalStorageDirectory()
        {
            // Shared storage, outside the app's private folder.
            return Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
        }
    }
}
