/*
 * Wraps a filesystem path as one absolute, normalised string and derives related locations from
 * it. The constructor expands the resources: prefix, makes the path absolute and trims trailing
 * separators, so equality and hashing compare that single string. AddFolder and AddFile behave the
 * same: both combine and normalise again. ToFolder moves to the parent. Existence and time queries
 * go to the disk on every call.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace TELTATRO.CoreKit
{
    public enum UrlParseOptions
    {
        None,
        DefaultIsRelative
    }

    /// <summary>
    /// A location on disk.
    /// </summary>
    public interface IUrl
    {
        string NormalizedPlainPath { get; }
        string NameWithoutExtension { get; }
        IUrl AddFolder(string name);
        IUrl AddFile(string name);
        IUrl ToFolder();
        IUrl Clone();
        Url ToUrl();
        bool DoesExist();
        bool DoesDirectoryExist();
        string ToFileSystemPath();
        DateTime GetCreationTime();
    }

    /// <summary>
    /// An absolute path. "resources:NAME" is the folder Resources/NAME beside the running program;
    /// any other text is a plain path, made absolute.
    /// </summary>
    public class Url : IUrl
    {
        private const string ResourcesScheme = "resources:";
        private readonly string mPath;

        /// <summary>
        /// Relative text is resolved against the current working directory by Path.GetFullPath.
        /// </summary>
        public Url(string text, UrlParseOptions options = UrlParseOptions.None, UriKind kind = UriKind.RelativeOrAbsolute)
        {
            if (text.StartsWith(ResourcesScheme))
            {
                // "resources:en_US" becomes BaseDirectory/Resources/en_US; the prefix match is
                // case-sensitive.
                text = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", text.Substring(ResourcesScheme.Length));
            }
            // With the separator trimmed, "C:\a\" and "C:\a" give the same path and compare equal.
            mPath = Path.GetFullPath(text).TrimEnd(Path.DirectorySeparatorChar);
        }

        public Url(IUrl url) : this(url.ToFileSystemPath())
        {
        }

        /// <summary>
        /// The company's folder in the user's application data.
        /// </summary>
        public static Url CompanyUserApplicationDataPath
        {
            // This is built again on each access; the settings file and the dictionary folders sit
            // under it.
            get { return new Url(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TELTATRO")); }
        }

        public string NormalizedPlainPath
        {
            get { return mPath; }
        }

        public string NameWithoutExtension
        {
            get { return Path.GetFileNameWithoutExtension(mPath); }
        }

        public IUrl AddFolder(string name)
        {
            return new Url(Path.Combine(mPath, name));
        }

        public IUrl AddFile(string name)
        {
            return new Url(Path.Combine(mPath, name));
        }

        public IUrl ToFolder()
        {
            return new Url(Path.GetDirectoryName(mPath));
        }

        public IUrl Clone()
        {
            return new Url(this);
        }

        public Url ToUrl()
        {
            return this;
        }

        public bool DoesExist()
        {
            // True for a file or a folder; DoesDirectoryExist accepts folders only.
            return File.Exists(mPath) || Directory.Exists(mPath);
        }

        public bool DoesDirectoryExist()
        {
            return Directory.Exists(mPath);
        }

        public string ToFileSystemPath()
        {
            return mPath;
        }

        public DateTime GetCreationTime()
        {
            return File.GetCreationTime(mPath);
        }

        public override bool Equals(object obj)
        {
            // The comparison is ordinal and case-sensitive, so two paths that differ only in case
            // are unequal; GetHashCode uses the same string, which keeps the two consistent.
            return obj is IUrl other && other.ToFileSystemPath() == mPath;
        }

        public override int GetHashCode()
        {
            return mPath.GetHashCode();
        }

        public override string ToString()
        {
            return mPath;
        }
    }

    /// <summary>
    /// A plain list of concrete Url objects, the type the FileSystem collectors return.
    /// </summary>
    public class UrlList : List<Url>
    {
    }
}
