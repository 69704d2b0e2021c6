using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using Infralution.Localization.Wpf;
using System.IO;
using System.Data.Entity;
using Meziantou.Framework.Win32;
using System.Drawing;
using System.Drawing.Imaging;
using ZetaLongPaths;

namespace ERP.Core.Models
{
    /// <summary>
    /// Wraps an Attachment entity and works out where its file lives: RelativeFolderPath is stored
    /// against the AttachmentType's AbsoluteBasePath, and the file name plus extension sit under
    /// that folder.
    /// </summary>
    public class AttachmentModel : BaseModel<Attachment, IGenericTable<ITableField>>
    {
        private ZlpFileInfo _attachmentLink = null;

        /// <summary>
        /// This helper method return the file name with the extension
        /// </summary>
        public string FileNameWithExtension
        {
            get
            {
                // Starts empty, so a missing FileName with an Extension gives just the extension,
                // and both missing gives an empty string.
                string fileNameWithExtension = string.Empty;

                if (!string.IsNullOrEmpty(Entity.FileName))
                {
                    fileNameWithExtension = Entity.FileName;
                }

                if (!string.IsNullOrEmpty(Entity.Extension))
                {
                    fileNameWithExtension = fileNameWithExtension + Entity.Extension;
                }

                return fileNameWithExtension;
            }
        }

        /// <summary>
        /// This refers the Path relative to the AttachmentType's CommonPath
        /// </summary>
        public string RelativePath
        {
            get
            {
                //To be safe, need to trim the beginning '\\' because otherwise the Path.Combine will not correctly combine the paths
                if (!string.IsNullOrEmpty(Entity.RelativeFolderPath))
                {
                    // Both ends are trimmed because Path.Combine drops the left part when the
                    // right part starts with a separator. For example, folder "\A\" and file
                    // "x.pdf" give "A\x.pdf".
                    string relativePath = Path.Combine(Entity.RelativeFolderPath.Trim(Path.DirectorySeparatorChar), FileNameWithExtension ?? "");
                    return relativePath.Trim(Path.DirectorySeparatorChar);
                }

                return FileNameWithExtension;
            }

            // The setter does nothing, so the value is always derived from RelativeFolderPath,
            // FileName and Extension.
            set
            {
            }
        }

        /// <summary>
        /// This property refers the full path where the attachmentLink is (computed by painting the RelativePath using the Relative path as the base in the Common location path of the attachment type)
        /// </summary>
        public string FullPath
        {
            get
            {
                return GetFullPath(Entity);
            }
        }

        //This help us to ensure that after we load an attachmentModel entity, the AttachmentType is loaded (so it be included in the entity query)
        private void _ensureAttachmentTypeIsLoaded()
        {
            // An id of 0 means no type has been chosen, so no lookup is made and AttachmentType
            // stays null.
            if (Entity.AttachmentType == null && Entity.AttachmentTypeId != 0)
            {
                var attachmentTypeId = Entity.AttachmentTypeId;
                // The id is copied to a local so the query captures a plain value instead of the
                // entity.
                Entity.AttachmentType = App.DatabaseContext.AttachmentTypes.FirstOrDefault(x => x.Id == attachmentTypeId);
            }
        }

        /// <summary>
        /// This property refers the full absolute path, where the attachmentLink is, relative to the server
        /// </summary>
        public string AbsolutePath
        {
            get
            {
                _ensureAttachmentTypeIsLoaded();

                if (Entity.AttachmentType != null && !string.IsNullOrEmpty(Entity.AttachmentType.AbsoluteBasePath))
                {
                    // With no base path this falls back to the bare relative path, which may not
                    // be rooted.
                    return Path.Combine(Entity.AttachmentType.AbsoluteBasePath, RelativePath);
                }
                return RelativePath;
            }
        }

        public string AbsoluteFolderPath
        {
            get
            {
                _ensureAttachmentTypeIsLoaded();

                if (Entity.AttachmentType != null && !string.IsNullOrEmpty(Entity.AttachmentType.AbsoluteBasePath))
                {
                    if (!string.IsNullOrEmpty(Entity.RelativeFolderPath))
                    {
                        // An empty RelativeFolderPath becomes a single separator here, not an
                        // empty string.
                        return Path.Combine(Entity.AttachmentType.AbsoluteBasePath, _trimUnwantedFolderSeparators(Entity.RelativeFolderPath));
                    }
                    return Entity.AttachmentType.AbsoluteBasePath;
                }
                // Returns null, not an empty string, when the type or its base path is missing.
                // Callers of GetFolderPathToOpen can get null.
                return null;
            }
        }

        public bool IsOldAbsolutePath(string path)
        {
            _ensureAttachmentTypeIsLoaded();

            // This dereferences AttachmentType, so it throws when the type cannot be loaded. A
            // rooted path outside the current base path counts as old.
            return Path.IsPathRooted(path) && !_isInFolder(path, Entity.AttachmentType.AbsoluteBasePath);
        }

        public string GetFolderPathToOpen()
        {
            var isOldAbsolutePath = IsOldAbsolutePath(Entity.RelativeFolderPath);

            if (isOldAbsolutePath)
            {
                // For an old rooted folder, the type's base folder is opened instead of the stored
                // path.
                return Entity.AttachmentType.AbsoluteBasePath;
            }

            return AbsoluteFolderPath;
        }

        /// <summary>
        /// Sets up the attachmentLink by loading the file in the given absolutePath
        /// </summary>
        public void LoadAttachmentLink()
        {
            var path = AbsolutePath;
            SetAttachmentLink(path);
        }

        /// <summary>
        /// This helper method simple clears the sides of "\" (backslash character)
        /// Also checks the empty strings and returns the DirectorySeparatorChar since is valid to have one in the root of some place
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        private string _trimUnwantedFolderSeparators(string s)
        {
            // A zero length returns a single separator, which stands for the base folder itself.
            if (s.Length > 0)
                return s.Trim(Path.DirectorySeparatorChar);
            return Path.DirectorySeparatorChar.ToString();
        }

        /// <summary>
        /// This method computed the relative path of the folder (from any given nested subfolder) from a given rootFolder
        /// (smaller by when 'divide' the string representing the directory from the point the nested subFolder starts).
        /// e.g. given: if rootFolder is "C:\ABC" and the location of the attachmentLink is in the folder "C:\ABC\C" the Relative Path is "C"
        /// </summary>
        /// <returns></returns>
        private string _computeRelativeFolderPath()
        {
            // Both folders go through FullName so the prefix test compares normalised absolute
            // paths. The test is a case-sensitive string prefix check.
            DirectoryInfo downloadsDirectory = new DirectoryInfo(Entity.AttachmentType.AbsoluteBasePath);

            string rootFolder = downloadsDirectory.FullName;
            string nestedFolder = _attachmentLink.Directory.FullName;

            if (_isInFolder(nestedFolder, rootFolder))
            {
                var relativePath = nestedFolder.Substring(rootFolder.Length);
                return _trimUnwantedFolderSeparators(relativePath);
            }

            // A folder outside the root is returned as its full absolute path. IsOldAbsolutePath
            // later detects this case.
            return nestedFolder;
        }

        private static bool _isInFolder(string path, string folder)
        {
            return path.StartsWith(folder) && (path.Length == folder.Length || folder.Length == 0 || folder.EndsWith(Path.DirectorySeparatorChar.ToString()) || path[folder.Length] == Path.DirectorySeparatorChar);
        }

        public AttachmentModel() { }

        /// <summary>
        /// A null entity is replaced with a new Attachment, so Entity is never null after this
        /// constructor.
        /// </summary>
        public AttachmentModel(Attachment entity = null) : base(entity ?? new Attachment()) { }

        public void SetAttachmentLink(string path)
        {
            // Does nothing when the path is empty or the file is missing, so the entity keeps its
            // earlier values.
            if (!string.IsNullOrEmpty(path) && File.Exists(path))
            {
                _attachmentLink = new ZlpFileInfo(path);

                Entity.FileName = Path.GetFileNameWithoutExtension(_attachmentLink.Name);
                Entity.Extension = _attachmentLink.Extension;
                Entity.Size = _attachmentLink.Length;

                // Only fills Name when it is blank, so a name the user entered survives
                // re-linking.
                if (string.IsNullOrEmpty(Entity.Name))
                {
                    Entity.Name = Entity.FileName;
                    Entity.NotifyPropertyChanged("Name");
                }

                // This must run after _attachmentLink is set, because the relative folder is
                // computed from the linked file's directory.
                Entity.RelativeFolderPath = _computeRelativeFolderPath();
                Entity.NotifyPropertyChanged("RelativeFolderPath");
                NotifyPropertyChanged("RelativePath"); //so we user update the label when the relative is changed
                NotifyPropertyChanged("AbsolutePath");
            }
        }

        /// <summary>
        /// Sets up a attachment entity with the file in the given path in the given absolute path ONLY if is doesn't exists (if does a false is returned), moving it with a given newName.
        /// <param name="attachment">Entity to be setup</param>
        /// <param name="absolutePath">AbsolutePath of the attachment's common location path (AttachmentType.CommonLocationPath)</param>
        /// <param name="path">Current full Path where the file is located</param>
        /// <param name="shouldCheckFileIsDouble">whether or not to check if the given file exists in the location is going to be move (default true)</param>
        /// <returns>true if the (given) file doesn't exist (so the attachment was successfuly set up with a copy of it) and false if the file exists</returns>
        public static bool SetUpAttachment(Attachment attachment, string absolutePath, string path, bool shouldCheckFileIsDouble = true, bool isManualPath = false)
        {
            // A file already under the base path is used where it is, without copying or the
            // duplicate check.
            if (!_isInFolder(path, absolutePath))
            {
                string fileAbsolutePath = ZlpPathHelper.Combine(absolutePath, ZlpPathHelper.GetFileNameFromFilePath(path));

                if (ZlpIOHelper.FileExists(fileAbsolutePath))
                {
                    // With shouldCheckFileIsDouble false, an existing target is reused and its
                    // metadata is read. The source file is not copied over it.
                    if (shouldCheckFileIsDouble)
                        return false;
                }
                else
                {
                    if (!isManualPath) //If is manual Path is just a Path in the folder (e.g. A Folder) and we don't need to move the file
                        ZlpIOHelper.CopyFile(path, fileAbsolutePath, false);
                }
                // From here on, path points into the store, even for a manual path that was never
                // copied.
                path = fileAbsolutePath;
            }

            ZlpFileInfo attachmentFile = new ZlpFileInfo(path);

            attachment.FileName = Path.GetFileNameWithoutExtension(attachmentFile.Name);
            attachment.Extension = attachmentFile.Extension;
            // Manual paths record size 0 because no file was copied.
            attachment.Size = isManualPath ? 0 : attachmentFile.Length;
            // Name is always overwritten here, unlike SetAttachmentLink.
            attachment.Name = attachment.FileName;
            attachment.CreationDate = DateTime.Now;
            attachment.RelativeFolderPath = GetRelativeFolderPath(absolutePath, attachmentFile);

            return true;
        }

        public static string GetRelativeFolderPath(string absolutePath, ZlpFileInfo attachmentFile)
        {
            DirectoryInfo downloadsDirectory = new DirectoryInfo(absolutePath);

            string rootFolder = downloadsDirectory.FullName;
            string nestedFolder = attachmentFile.Directory.FullName;

            if (_isInFolder(nestedFolder, rootFolder))
            {
                var relativePath = nestedFolder.Substring(rootFolder.Length);

                // An empty remainder means the file sits directly in the root, which is stored as
                // a single separator.
                if (relativePath.Length > 0)
                {
                    return relativePath.Trim(Path.DirectorySeparatorChar);
                }

                return Path.DirectorySeparatorChar.ToString();
            }

            return nestedFolder;
        }

        public static string GetFullPath(Attachment attachment)
        {
            // A null or zero type id gives an empty string, and no database call is made.
            if (attachment != null && !((int?)attachment.AttachmentTypeId).IsNullOrZero())
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // First throws if the type id has no matching row. A separate context is used
                    // so App.DatabaseContext is not touched.
                    var attachmentTypeAbsoluteBasePath = dbContext.AttachmentTypes.AsNoTracking().Where(x => x.Id == attachment.AttachmentTypeId).Select(x => x.AbsoluteBasePath).First();
                    // Throws if RelativeFolderPath is null, unlike RelativePath, which checks for
                    // it.
                    var rp = Path.Combine(attachment.RelativeFolderPath.Trim(Path.DirectorySeparatorChar), attachment.FileName + attachment.Extension).Trim(Path.DirectorySeparatorChar);
                    var fullPath = Path.Combine(attachmentTypeAbsoluteBasePath, rp);
                    return fullPath;
                }
            }

            return string.Empty;
        }

        public override Attachment GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Attachment> queryableRecords = db.Attachments;

                if (defaultIncludes != null)
                {
                    foreach (var defaultInclude in defaultIncludes)
                    {
                        queryableRecords = queryableRecords.Include(defaultInclude);
                    }
                }

                // AsNoTracking and the disposed context return a detached entity. Only the listed
                // includes are loaded, since lazy loading cannot run after disposal.
                return queryableRecords.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<Attachment> GetEntities(System.Linq.Expressions.Expression<Func<Attachment, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Attachment> queryableRecords = db.Attachments;

                if (defaultIncludes != null)
                {
                    foreach (var defaultInclude in defaultIncludes)
                    {
                        queryableRecords = queryableRecords.Include(defaultInclude);
                    }
                }

                // ToList runs the query before the context is disposed. Returning the deferred
                // query would fail when enumerated.
                return queryableRecords.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// Create a new Attachment at the path destination and copy the files from soruce to destination
        /// </summary>
        /// <param name="path">path must be a full path (absolutepath and relative path)</param>
        /// <param name="attachmentTypeId"></param>
        /// <param name="basePath">AbsoluteBasePath of AttachmentType</param>
        /// <param name="shouldCheckFileIsDouble"></param>
        /// <param name="isManualPath">e.g. when the user uploaded a path from a folder (this means there is no seperate file to upload)</param>
        /// <returns></returns>
        public static Attachment Build(string path, int attachmentTypeId, string basePath = null, bool shouldCheckFileIsDouble = true, bool isManualPath = false, bool? isPrintable = null)
        {
            // The type row is read only when a value is missing. Values the caller passes in are
            // never replaced.
            if (basePath == null || isPrintable == null) //If the came till here we always need to make a call to the database, as is going to be needed in setuping the attachment
            {
                using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    db.Configuration.LazyLoadingEnabled = false;
                    // First throws when attachmentTypeId has no row.
                    var attachmentType = db.AttachmentTypes.AsNoTracking().Where(x => x.Id == attachmentTypeId).First();
                    basePath = basePath ?? attachmentType.AbsoluteBasePath;
                    isPrintable = isPrintable ?? attachmentType.DefaultIsPrintable;
                }
            }

            // TableRecordId -1 marks the attachment as not yet bound to a record. The owner must
            // set it before saving.
            var attachment = new Attachment() { AttachmentTypeId = attachmentTypeId, TableRecordId = -1, IsPrintable = isPrintable.Value };

            if (SetUpAttachment(attachment, basePath, path, shouldCheckFileIsDouble, isManualPath))
            {
                return attachment;
            }

            // Null means a file with the same name already exists in the store and duplicate
            // checking was on.
            return null;
        }
    }
}
