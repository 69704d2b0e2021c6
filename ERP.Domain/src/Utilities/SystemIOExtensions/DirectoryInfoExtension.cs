using System;
using System.Collections.Generic;
using System.IO;
using ZetaLongPaths;

namespace ERP.Domain.Utilities.SystemIOExtensions
{
  /// <summary>Extension methods for DirectoryInfo class.</summary>
  public static class DirectoryInfoExtension
  {
    /// <summary>Copies the <see cref="DirectoryInfo" /> object source to the speciefied target.</summary>
    /// <param name="sourceDirectory">Path to the source directory.</param>
    /// <param name="targetDirectory">Path to the target directory.</param>
    public static void CopyAll(string sourceDirectory, string targetDirectory) {
      // Both paths are wrapped as they are; a relative path resolves against the current working
      // directory.
      var xSource = new DirectoryInfo(sourceDirectory);
      var xTarget = new DirectoryInfo(targetDirectory);
      CopyAll(xSource, xTarget);
    }

    /// <summary>Copies the <see cref="DirectoryInfo" /> object source to the speciefied target.</summary>
    /// <param name="source">Source directory.</param>
    /// <param name="target">Target directory.</param>
    public static void CopyAll(System.IO.DirectoryInfo source, System.IO.DirectoryInfo target) {
      // CreateDirectory does nothing when the folder exists, so the target may or may not exist
      // beforehand.
      System.IO.Directory.CreateDirectory(target.FullName);

      foreach (var xFilesPath in source.GetFiles()) {
        Console.WriteLine(@"Copying {0}\{1}", target.FullName, xFilesPath.Name);
        // Overwrite is on, so files of the same name in the target are replaced. Target files with
        // no counterpart in the source are left alone.
        xFilesPath.CopyTo(System.IO.Path.Combine(target.FullName, xFilesPath.Name), true);
      }

      foreach (var xDir in source.GetDirectories()) {
        // CreateSubdirectory returns the existing folder if one is already there, so copying into
        // a filled tree merges into it.
        var xTargetSubDirectory = target.CreateSubdirectory(xDir.Name);
        CopyAll(xDir, xTargetSubDirectory);
      }
    }
    /// <summary>
    /// Same walk as the DirectoryInfo overload, with the target handled as a ZlpDirectoryInfo.
    /// Files are still copied with System.IO.
    /// </summary>
    public static void CopyAll(System.IO.DirectoryInfo source, ZlpDirectoryInfo target) {
      System.IO.Directory.CreateDirectory(target.FullName);

      foreach (var xFilesPath in source.GetFiles()) {
        Console.WriteLine(@"Copying {0}\{1}", target.FullName, xFilesPath.Name);
        xFilesPath.CopyTo(System.IO.Path.Combine(target.FullName, xFilesPath.Name), true);
      }

      foreach (var xDir in source.GetDirectories()) {
        var xTargetSubDirectory = target.CreateSubdirectory(xDir.Name);
        CopyAll(xDir, xTargetSubDirectory);
      }
    }

    /// <summary>Copies the directory to the specified destionation path.</summary>
    /// <param name="source">The source directory to be copied</param>
    /// <param name="targetDirectory">Destination directory</param>
    public static void CopyAllTo(this System.IO.DirectoryInfo source, string targetDirectory) {
      source.CopyAllTo(new System.IO.DirectoryInfo(targetDirectory));
    }

    /// <summary>Copies the directory to the specified destionation path.</summary>
    /// <param name="source">The source directory to be copied</param>
    /// <param name="target">Destination directory</param>
    public static void CopyAllTo(this System.IO.DirectoryInfo source, System.IO.DirectoryInfo target) {
      DirectoryInfoExtension.CopyAll(source, target);
    }
    public static void CopyAllTo(this System.IO.DirectoryInfo source, ZlpDirectoryInfo target) {
      DirectoryInfoExtension.CopyAll(source, target);
    }

    /// <summary>Deletes the contents of the specified directory given the supplied filter.</summary>
    /// <param name="source">An instance of an IO.DirectoryInfo object.</param>
    /// <param name="filter">A predicate for which to test supplied DirectoryInfo and FileInfo objects with.</param>
    public static void DeleteAll(this System.IO.DirectoryInfo source, Func<System.IO.FileSystemInfo, bool> filter) {
      // A null filter deletes every entry. The source folder itself is always kept. Files go
      // first, then folders.
      foreach (var xFile in source.GetFiles()) {
        if (filter == null || filter(xFile)) {
          xFile.Delete();
        }
      }

      foreach (var xDir in source.GetDirectories()) {
        if (filter == null || filter(xDir)) {
          // The delete is recursive, so the filter only sees top-level entries. Everything inside
          // a matched folder goes with it.
          xDir.Delete(true);
        }
      }
    }

    /// <summary>Creates a temporary directory, passes it to the callback and deletes it afterwards.</summary>
    /// <param name="suffix">Name of the sub folder inside the temporary directory.</param>
    /// <param name="callback">Action that works with the temporary directory.</param>
    public static void UseTempDirectory(string suffix, Action<System.IO.DirectoryInfo> callback) {
      // Create Temp Directory.
      var xDir = new System.IO.DirectoryInfo(System.IO.Path.Combine(System.IO.Path.GetTempPath(), string.Format("{0}{1}", System.Diagnostics.Process.GetCurrentProcess().ProcessName, DateTime.Now.ToFileTime()), suffix));
      xDir.Create();

      callback(xDir);

      // This is reached only if the callback returns without throwing. It removes the suffix
      // folder only; its time-stamped parent stays.
      xDir.Delete(true);
    }
  }
}
