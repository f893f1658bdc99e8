/*
 * File access by name: asynchronous existence checks, text save and load, listing and deletion. It
 * also offers synchronous lookups of a file path, the documents folder and the public external
 * storage directory.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LastVersionUA.Services.Interfaces
{
    public interface IFileWorker
    {
        Task<bool> ExistsAsync(string filename);
        Task SaveTextAsync(string filename, string text);
        Task<string> LoadTextAsync(string filename);
        Task<IEnumerable<string>> GetFilesAsync();
        Task<bool> DeleteAsync(string filename);
        string GetFilePath(string filename);
        string GetDocsPath();
        string GetPublicExtrnalStorageDirectory();
    }
}
