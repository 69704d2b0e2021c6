/*
 * Builds UnitOfWorkSL and LogRepository instances, resolving their SQLite file paths through an
 * IAppStoragePathService. Both default file names sit in the directory that
 * AppStorageHelper.GetPath gives for DefaultStorageType. An explicit name is instead resolved by
 * AppStorageHelper.GetFilePath with the caller's storage type. Unlike the UnitOfWorkSL
 * constructor, both factory methods default updateDatabaseScheme to true.
 */
using Fennetix.Common.Storage;
using ERP.DAL.Mobile.LogDatabase;
using System.IO;
using Fennetix.Common.Data.Core.Repositories;

namespace ERP.DAL.Mobile.Repositories
{
    /// <summary>
    /// Clase que permite instanciar un <see cref="UnitOfWorkSL"/>.
    /// </summary>
    public class UnitOfWorkSLGenerator
    {
        IAppStoragePathService appStorageService;

        public UnitOfWorkSLGenerator(
            string defaultDBName,
            string defaultLogDBName,
            AppStorageType defaultStorageType,
            IAppStoragePathService appStorageService
            )
        {
            DefaultDBName = defaultDBName;
            DefaultLogDBName = defaultLogDBName;
            DefaultStorageType = defaultStorageType;

            this.appStorageService = appStorageService;
        }

        public string DefaultDBName { get; set; }

        public string DefaultLogDBName { get; set; }
        public AppStorageType DefaultStorageType { get; set; }

        /// <summary>
        /// Recomputed on every read, so changing DefaultStorageType moves both default files.
        /// </summary>
        public string DefaultDBPath
        {
            get => AppStorageHelper.GetPath( DefaultStorageType, appStorageService );
        }
        public string DefaultDBFullName
        {
            get => Path.Combine( DefaultDBPath, DefaultDBName );
        }
        public string DefaultLogDBFullName
        {
            get => Path.Combine( DefaultDBPath, DefaultLogDBName );
        }

        public UnitOfWorkSL Create( 
            string dbName = null,
            AppStorageType appStorageType = AppStorageType.Data,
            bool updateDatabaseScheme = true,
            bool deleteDatabaseIfExists = false
            )
        {
            // Example: Create() opens Path.Combine(DefaultDBPath, DefaultDBName) and ignores
            // appStorageType. Create("x.db") opens whatever GetFilePath returns for "x.db" under
            // AppStorageType.Data.
            if ( string.IsNullOrEmpty( dbName ) )
                dbName = DefaultDBFullName;
            else
                dbName = Fennetix.Common.Storage.AppStorageHelper.GetFilePath( dbName, appStorageType, appStorageService );


            return new UnitOfWorkSL( dbName, updateDatabaseScheme, deleteDatabaseIfExists );
        }

        public LogRepository CreateLogRepo(
            string dbName = null,
            AppStorageType appStorageType = AppStorageType.Data,
            bool updateDatabaseScheme = true,
            bool deleteDatabaseIfExists = false
            )
        {
            // Follows the same path rule as Create, with DefaultLogDBName as the default file.
            if ( string.IsNullOrEmpty( dbName ) )
                dbName = DefaultLogDBFullName;
            else
                dbName = Fennetix.Common.Storage.AppStorageHelper.GetFilePath( dbName, appStorageType, appStorageService );


            return new LogRepository( dbName, updateDatabaseScheme, deleteDatabaseIfExists );
        }

    }
}
