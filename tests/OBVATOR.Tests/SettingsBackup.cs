/*
 * Saves the bytes of the shared obvator.settings file, or notes that it is absent, when
 * constructed, and on Dispose writes them back or deletes a file made meanwhile, so settings a
 * test writes don't outlive it.
 */
using System;
using System.IO;

namespace OBVATOR.Tests
{
    /// <summary>
    /// Keeps obvator.settings (common application data) as it was before the test.
    /// </summary>
    public sealed class SettingsBackup : IDisposable
    {
        public static readonly string File = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Draravo Solutions", "obvator.settings");
        /// <summary>
        /// Read in the field initializer, so the copy is taken at construction.
        /// </summary>
        readonly byte[] _saved = System.IO.File.Exists(File) ? System.IO.File.ReadAllBytes(File) : null;

        public static void Delete()
        {
            if (System.IO.File.Exists(File)) System.IO.File.Delete(File);
        }

        public void Dispose()
        {
            if (_saved == null) Delete();
            else System.IO.File.WriteAllBytes(File, _saved);
        }
    }
}
