/*
 * Creates a uniquely named folder under the system temp path for each test, and Dispose deletes it
 * with everything inside.
 */
using System;
using System.IO;

namespace Tests
{
    /// <summary>
    /// A folder of its own for one test, removed afterwards.
    /// </summary>
    public sealed class TempFolder : IDisposable
    {
        /// <summary>
        /// A new GUID for each instance keeps tests that run in parallel out of each other's
        /// folders.
        /// </summary>
        public string Path { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "tests-" + Guid.NewGuid().ToString("N"));

        public TempFolder()
        {
            Directory.CreateDirectory(Path);
        }

        public string Write(string name, string text)
        {
            string path = System.IO.Path.Combine(Path, name);
            File.WriteAllText(path, text);
            return path;
        }

        public void Dispose()
        {
            Directory.Delete(Path, true);
        }
    }
}
