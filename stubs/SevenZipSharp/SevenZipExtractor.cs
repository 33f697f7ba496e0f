/*
 * Stand-in for SevenZipSharp's SevenZip.SevenZipExtractor, which no package registry serves.
 * Only the members the installer calls are here; the extraction itself is handed on to
 * SharpCompress, which opens password-protected 7z archives in managed code, so the native
 * 7z.dll whose path SetLibraryPath records is not needed.
 */
using System;
using SharpCompress.Archives;
using SharpCompress.Archives.SevenZip;
using SharpCompress.Common;
using SharpCompress.Readers;

namespace SevenZip
{
    /// <summary>
    /// Extracts a whole 7z archive, optionally protected by a password.
    /// </summary>
    public sealed class SevenZipExtractor : IDisposable
    {
        private static string m_libraryPath;
        private readonly IArchive m_archive;

        /// <summary>
        /// Records the path of the native 7z library (the managed extraction does not load it).
        /// </summary>
        public static void SetLibraryPath(string libraryPath)
        {
            m_libraryPath = libraryPath;
        }

        /// <summary>
        /// Opens the archive file with its password.
        /// </summary>
        public SevenZipExtractor(string archiveFullName, string password)
        {
            m_archive = SevenZipArchive.Open(archiveFullName, new ReaderOptions { Password = password });
        }

        /// <summary>
        /// Extracts every entry into the directory, keeping the folders and overwriting files.
        /// </summary>
        public void ExtractArchive(string directory)
        {
            m_archive.WriteToDirectory(directory, new ExtractionOptions { ExtractFullPath = true, Overwrite = true });
        }

        public void Dispose()
        {
            m_archive.Dispose();
        }
    }
}
