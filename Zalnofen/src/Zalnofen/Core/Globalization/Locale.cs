/*
 * Finds the resources folder once, at type initialization, and serves from it the localized UI
 * strings, the template strings and the banner image path. The static constructor fixes three
 * folders: the template folder, the English fallback folder, and the folder named after the
 * current culture's two-letter language. Strings and TemplateStrings load their XML lazily on
 * first read under one shared lock. GetPath prefers the language folder over the fallback.
 */
using System.Globalization;
using Zalnofen.Core.FileSystemWrap;
using Zalnofen.Core.Utils;

namespace Zalnofen.Core.Globalization
{
    public static class Locale
    {
        private const string BannerImage = "banner.png";
        private static readonly object _lockObject;
        private static Translation _translation;
        private static TemplateTranslation _templateTranslation;
        private static readonly string _resourcesFolder;
        private static readonly string _resourcesFallbackFolder;
        private static readonly string _resourcesTemplateFolder;

        public static string TemplateFolder
        {
            get { return _resourcesTemplateFolder; }
        }

        static Locale()
        {
            _lockObject = new object();
            _resourcesFolder = string.Empty;
            _resourcesFallbackFolder = string.Empty;
            _resourcesTemplateFolder = string.Empty;

            // Services.StartupFolder must already be set when Locale is first touched, since this
            // runs only once.
            _resourcesFolder = Services.FileSystem.Path.Combine(Services.StartupFolder, "Resources");
            // Resources could be located in parent folder
            if (!Services.FileSystem.Directory.Exists(_resourcesFolder))
            {
                try
                {
                    _resourcesFolder = string.Empty;
                    // The second try goes two levels up: for a startup folder root\bin\Debug the
                    // parent is root\bin, its parent is root, giving root\Resources.
                    IDirectoryInfoWrap parent = Services.FileSystem.Directory.GetParent(Services.StartupFolder);
                    if ((parent != null) && (parent.Parent != null))
                    {
                        _resourcesFolder = Services.FileSystem.Path.Combine(parent.Parent.FullName, "Resources");
                        if (!Services.FileSystem.Directory.Exists(_resourcesFolder))
                        {
                            _resourcesFolder = string.Empty;
                        }
                    }
                }
                catch
                {
                    // Any exception during the parent lookup counts as not found.
                    _resourcesFolder = string.Empty;
                }
            }
            if (string.IsNullOrEmpty(_resourcesFolder))
            {
                // Error throws, so type initialization fails and, by CLR rules, every later access
                // to Locale throws TypeInitializationException; the return is not reached.
                ErrorHandler.Error("Resources not found");
                return;
            }
            // Template and fallback paths are built from the root before _resourcesFolder is
            // replaced by the language folder.
            _resourcesTemplateFolder = Services.FileSystem.Path.Combine(_resourcesFolder, "Template");
            _resourcesFallbackFolder = Services.FileSystem.Path.Combine(_resourcesFolder, "en");
            _resourcesFolder = SearchLocale(_resourcesFolder);
        }

        private static string SearchLocale(string folder)
        {
            // Uses CurrentCulture, so a German culture looks in "de"; a missing folder falls back
            // to "en", and if that is missing too the result is empty.
            string localeFolder = Services.FileSystem.Path.Combine(folder, CultureInfo.CurrentCulture.TwoLetterISOLanguageName);
            if (!Services.FileSystem.Directory.Exists(localeFolder))
                localeFolder = Services.FileSystem.Path.Combine(folder, "en");
            if (!Services.FileSystem.Directory.Exists(localeFolder))
            {
                return string.Empty;
            }
            return localeFolder;
        }

        public static Translation Strings
        {
            get
            {
                // The outer test skips the lock once loaded; the inner one stops two threads from
                // both loading.
                if (_translation == null) {
                    // ReSharper disable ConvertToLambdaExpression
                    lock (_lockObject)
                    {
                        if (_translation == null)
                        {
                            // A null load falls back to the built-in English defaults of
                            // Translation.
                            _translation = Load<Translation>(GetPath("lang.xml")) ?? new Translation();
                        }
                    }
                    // ReSharper restore ConvertToLambdaExpression
                }
                return _translation;
            }
        }

        public static TemplateTranslation TemplateStrings
        {
            get
            {
                if (_templateTranslation == null)
                {
                    // ReSharper disable ConvertToLambdaExpression
                    lock (_lockObject)
                    {
                        if (_templateTranslation == null)
                        {
                            // Read straight from the template folder, with no language folder or
                            // fallback.
                            _templateTranslation = Load<TemplateTranslation>(Services.FileSystem.Path.Combine(_resourcesTemplateFolder, "lang.xml")) ?? new TemplateTranslation();
                        }
                    }
                    // ReSharper restore ConvertToLambdaExpression
                }
                return _templateTranslation;
            }
        }

        public static string Banner
        {
            get { return GetPath(BannerImage); }
        }

        private static string GetPath(string fileName)
        {
            string path = Services.FileSystem.Path.Combine(_resourcesFolder, fileName);
            // Only the language file's existence is checked; the fallback path is returned whether
            // or not it exists, e.g. a missing "de" banner.png gives Resources\en\banner.png.
            if (!Services.FileSystem.File.Exists(path)) 
                path = Services.FileSystem.Path.Combine(_resourcesFallbackFolder, fileName);
            return path;
        }

        private static T Load<T>(string path)
        {
            return (T)Services.FileSystem.XmlFileSerializer.Load(path, typeof(T));
        }

        public static void SaveCurrent(string path)
        {
            // Writes a fresh Translation, i.e. the built-in defaults, not the strings that were
            // loaded.
            Services.FileSystem.XmlFileSerializer.Save(path, new Translation());
        }

        public static void SaveCurrentTemplate(string path)
        {
            Services.FileSystem.XmlFileSerializer.Save(path, new TemplateTranslation());
        }
    }
}
