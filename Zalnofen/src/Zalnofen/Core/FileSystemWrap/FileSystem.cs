using System;
using System.IO;
using System.Xml.Serialization;

namespace Zalnofen.Core.FileSystemWrap
{
    /// <summary>
    /// The file system as the core reaches it through Services.FileSystem, so that it can be
    /// replaced.
    /// </summary>
    public interface IFileSystem
    {
        PathWrap Path { get; }
        FileWrap File { get; }
        DirectoryWrap Directory { get; }
        XmlFileSerializer XmlFileSerializer { get; }
    }

    public interface IDirectoryInfoWrap
    {
        string FullName { get; }
        IDirectoryInfoWrap Parent { get; }
    }

    /// <summary>
    /// The real file system.
    /// </summary>
    public class FileSystem : IFileSystem
    {
        private readonly PathWrap _path = new PathWrap();
        private readonly FileWrap _file = new FileWrap();
        private readonly DirectoryWrap _directory = new DirectoryWrap();
        private readonly XmlFileSerializer _xmlFileSerializer = new XmlFileSerializer();

        public PathWrap Path { get { return _path; } }
        public FileWrap File { get { return _file; } }
        public DirectoryWrap Directory { get { return _directory; } }
        public XmlFileSerializer XmlFileSerializer { get { return _xmlFileSerializer; } }
    }

    public class PathWrap
    {
        public string Combine(string path1, string path2) { return System.IO.Path.Combine(path1, path2); }
        public string GetDirectoryName(string path) { return System.IO.Path.GetDirectoryName(path); }
        public string GetFullPath(string path) { return System.IO.Path.GetFullPath(path); }
        public string GetFileName(string path) { return System.IO.Path.GetFileName(path); }
        public string GetFileNameWithoutExtension(string path) { return System.IO.Path.GetFileNameWithoutExtension(path); }
        public string GetExtension(string path) { return System.IO.Path.GetExtension(path); }
    }

    public class FileWrap
    {
        public bool Exists(string path) { return System.IO.File.Exists(path); }
        public void Copy(string sourceFileName, string destFileName) { System.IO.File.Copy(sourceFileName, destFileName); }
        public void Delete(string path) { System.IO.File.Delete(path); }
    }

    public class DirectoryWrap
    {
        public bool Exists(string path) { return System.IO.Directory.Exists(path); }
        public void CreateDirectory(string path) { System.IO.Directory.CreateDirectory(path); }
        public void Delete(string path) { System.IO.Directory.Delete(path); }
        public string[] GetDirectories(string path) { return System.IO.Directory.GetDirectories(path); }
        public string[] GetFiles(string path) { return System.IO.Directory.GetFiles(path); }
        public string[] GetFiles(string path, string searchPattern) { return System.IO.Directory.GetFiles(path, searchPattern); }
        public string[] GetFiles(string path, string searchPattern, SearchOption searchOption) { return System.IO.Directory.GetFiles(path, searchPattern, searchOption); }

        public IDirectoryInfoWrap GetParent(string path)
        {
            DirectoryInfo parent = System.IO.Directory.GetParent(path);
            return parent == null ? null : new DirectoryInfoWrap(parent);
        }
    }

    public class DirectoryInfoWrap : IDirectoryInfoWrap
    {
        private readonly DirectoryInfo _info;

        public DirectoryInfoWrap(DirectoryInfo info)
        {
            _info = info;
        }

        public string FullName { get { return _info.FullName; } }

        public IDirectoryInfoWrap Parent
        {
            get { return _info.Parent == null ? null : new DirectoryInfoWrap(_info.Parent); }
        }
    }

    public class XmlFileSerializer
    {
        /// <summary>
        /// Returns null when the file is missing or does not hold a T.
        /// </summary>
        public object Load(string path, Type type)
        {
            try
            {
                using (var stream = System.IO.File.OpenRead(path))
                {
                    return new XmlSerializer(type).Deserialize(stream);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        public void Save(string path, object value)
        {
            using (var stream = System.IO.File.Create(path))
            {
                new XmlSerializer(value.GetType()).Serialize(stream, value);
            }
        }
    }
}
