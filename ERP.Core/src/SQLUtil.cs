/*
 * Static helpers for SQL Server that build connection strings, test connectivity, validate
 * password input, and run login, user and role commands through an ERPContext. DDL that can't take
 * parameters is built as text: names are bracketed after EscapeIdentifier and passwords are quoted
 * after EscapeLiteral. Existence lookups and stored-procedure calls pass their values as
 * parameters instead. Several password methods also update a caller-owned
 * SqlConnectionStringBuilder, so later connections built from it use the new password. The Azure
 * variants work with database users and the master database instead of server logins, and caught
 * SqlExceptions are passed on to the caller.
 */
using ERP.Core.Exceptions;
using ERP.DAL.Core;
using Microsoft.Data.SqlClient;
using ERP.Entities.Results.SQL;
using Microsoft.EntityFrameworkCore;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using ERP.Constants;
using System.Threading.Tasks;

namespace ERP.Core
{
    public sealed class SQLUtil
    {
        #region SqlClient

        /// <summary>
        /// crea un SqlConectionStringBuilder
        /// </summary>
        /// <param name="ServidorOrigen">según la base de datos a la que es contruida este parámetro puede ser el nombre del servidor SQL de SQL Server </param>
        /// <param name="BaseDatosInicial">según la base de datos a la que es contruida este parámetro puede ser el el nombre de la tabla de SQL Server  </param>
        /// <returns></returns>
        public static SqlConnectionStringBuilder CrearSqlCStringBuilder(string ServidorOrigen, string BaseDatosInicial, string Puerto)
        {
            // Passing null for both user and password makes the five-argument overload choose
            // integrated security.
            return CrearSqlCStringBuilder(ServidorOrigen, BaseDatosInicial, null, null, Puerto);
        }

        public static SqlConnectionStringBuilder CrearSqlCStringBuilder(string ServidorOrigen, string BaseDatosInicial, string user, string pwd, string Puerto)
        {
            SqlConnectionStringBuilder sB = new SqlConnectionStringBuilder();
            sB.DataSource = ServidorOrigen;
            // The port is appended with a comma, so "db01" and "1433" give the data source
            // "db01,1433"; a null or empty port leaves the server name as given.
            if (!string.IsNullOrEmpty(Puerto))
            {
                sB.DataSource = sB.DataSource + "," + Puerto;
            }
            sB.InitialCatalog = BaseDatosInicial;
            // Integrated security is used only when both values are empty; if just one is given,
            // SQL authentication is set up with the other left as passed.
            if (string.IsNullOrEmpty(user) && string.IsNullOrEmpty(pwd))
            {
                sB.IntegratedSecurity = true;
            }
            else
            {
                sB.UserID = user;
                sB.Password = pwd;
            }
            sB.TrustServerCertificate = true;
            sB.MultipleActiveResultSets = true;
            // BaseDatosInicial must not be null, since it is lowercased here. The application name
            // is set only when the catalog name contains the checked text, ignoring case.
            if (BaseDatosInicial.ToLower().Contains("fennetix"))
            {
                sB.ApplicationName = ERPContext.ApplicationName;
            }

            return sB;
        }

        public static List<string> GetLocalInstances()
        {
            // Reads the InstalledInstances value under HKEY_LOCAL_MACHINE, so it needs the Windows
            // registry. If the key is absent, OpenSubKey returns null and the call throws
            // NullReferenceException.
            return ((string[])Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server").GetValue("InstalledInstances")).ToList();
        }






        public static bool AnalyzeUserAndPassword(string user, string pwd, string clavecompara = null)
        {
            // Both flags are true when the value is present, so the checks below throw
            // ValidationException for a null or empty user or password. The method never returns
            // false.
            bool userEmpty = !string.IsNullOrEmpty(user);
            bool pwdEmpty = !string.IsNullOrEmpty(pwd);
            if (!userEmpty)
            {
                throw new ValidationException("Debe especificar un usuario");
            }
            if (!pwdEmpty)
            {
                throw new ValidationException("La contraseña no puede estar vacía");
            }

            // The confirmation is compared only when one is passed. The comparison is ordinal and
            // case-sensitive, so "Abc" and "abc" count as a mismatch.
            bool comparaPwd = clavecompara != null;
            if (comparaPwd && pwd != clavecompara)
            {
                throw new ValidationException("Los valores de los campos 'Nueva contraseña' y 'Confirmar contraseña' no coinciden.");
            }


            return true;
        }

        public static bool AnalyzePassword(string clave,string clavecompara)
        {
            // Unlike AnalyzeUserAndPassword, the confirmation is always compared here. A null
            // clavecompara with a non-empty clave throws the mismatch error, and success always
            // returns true.
            if (string.IsNullOrEmpty(clave))
            {
                throw new ValidationException("La contraseña no puede estar vacía");
            }
            if (clave != clavecompara)
            {
                throw new ValidationException("Los valores de los campos 'Nueva contraseña' y 'Confirmar contraseña' no coinciden.");
            }
            return true;
        }

        /// <summary>
        /// Obtiene la conexión sql
        /// </summary>
        /// <param name="server"></param>
        /// <param name="port"></param>
        /// <param name="database"></param>
        /// <param name="userId"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public static SqlConnection GetSQLConnection(string server, string port, string database, string userId, string password)
        {
            // The port moves from second to last position to match the builder's parameter order.
            return GetSQLConnection(CrearSqlCStringBuilder(server, database, userId, password, port).ToString());
        }


        /// <summary>
        /// Obtiene la conexión sql
        /// </summary>
        /// <returns></returns>
        public static SqlConnection GetSQLConnection(string sqlConnectionString)
        {
            // The connection is returned unopened, and the caller owns disposing it.
            return new SqlConnection(sqlConnectionString);
        }


        /// <summary>
        /// prueba una conexión
        /// </summary>
        /// <param name="ServidorOrigen"></param>
        /// <param name="BaseDatosInicial"></param>
        /// <param name="user"></param>
        /// <param name="pwd"></param>
        /// <returns></returns>
        public static bool TestConnection(string ServidorOrigen, string BaseDatosInicial, string user, string pwd, string Puerto = null)
        {
            return TestConnection(GetSQLConnection(ServidorOrigen, Puerto, BaseDatosInicial, user, pwd));
        }




        /// <summary>
        /// prueba una conexión
        /// </summary>  
        /// <param name="ServidorOrigen"></param>
        /// <param name="BaseDatosInicial"></param>
        /// <returns></returns>
        public static bool TestConnection(string ServidorOrigen, string BaseDatosInicial, string Puerto = null)
        {
            return TestConnection(GetSQLConnection(ServidorOrigen, Puerto, BaseDatosInicial, null, null));
        }


        /// <summary>
        /// Prueba una conexión
        /// </summary>
        /// <param name="sqlConn"></param>
        /// <returns></returns>
        public static bool TestConnection(SqlConnection sqlConn)
        {
            // Each pass either returns or throws, so the body runs only once. The finally block
            // closes and disposes the connection passed in, so it can't be used after this call,
            // and open failures reach the caller as exceptions rather than as false.
            int intentos = 0;

            while (intentos <= 1)
            {
                try
                {
                    sqlConn.Open();
                    if (sqlConn.State == ConnectionState.Open)
                    {
                        return true;
                    }
                    return false;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    if (sqlConn != null)
                    {
                        sqlConn.Close();
                        sqlConn.Dispose();
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Escapa un nombre para usarlo entre corchetes en un script SQL
        /// </summary>
        private static string EscapeIdentifier(string nombre)
        {
            // Doubling ']' keeps a name as one bracketed identifier, for example "a]b" becomes
            // "a]]b" inside [..]. A null name stays null and formats as nothing.
            return nombre?.Replace("]", "]]");
        }

        /// <summary>
        /// Escapa un valor para usarlo entre comillas simples en un script SQL
        /// </summary>
        private static string EscapeLiteral(string valor)
        {
            // Doubling single quotes keeps the value inside one literal, for example "O'Brien"
            // becomes "O''Brien".
            return valor?.Replace("'", "''");
        }

        private static string GetScriptSqlCreateOrAlterLogin(bool Alter, string usuario, string NuevaContraseña, bool ExpirarProximoInicioSesion)
        {
            // SQL Server accepts MUST_CHANGE only together with CHECK_EXPIRATION = ON, which is
            // why both are added at once.
            string US = ExpirarProximoInicioSesion ? " MUST_CHANGE, CHECK_EXPIRATION = ON " : "";
            // For example, (false, "ana", "x'y", true) gives "CREATE LOGIN [ana] WITH PASSWORD =
            // 'x''y'" followed by the MUST_CHANGE options; true for Alter gives ALTER instead.
            return string.Format("{0} LOGIN [{1}] WITH PASSWORD = '{2}'  {3}  ", (!Alter ? "CREATE" : "ALTER"), EscapeIdentifier(usuario), EscapeLiteral(NuevaContraseña), US);
        }



        /// <summary>
        /// crea un nuevo login
        /// </summary>      
        /// <param name="usuario"></param>
        /// <param name="NuevaContraseña"></param>
        /// <param name="ExpirarProximoInicioSesion">Cambio de clave en el proximo inicio de sesion</param>
        /// <param name="EdicionSQLAzure">si === true entonces no se crea un nuevo login sino un nuevo usuario dentro de la base de datos</param>
        public static void CreateLogin(ERPContext OC, string usuario, string NuevaContraseña, bool ExpirarProximoInicioSesion, bool EdicionSQLAzure)
        {
            if (OC == null) throw new ArgumentNullException(nameof(OC));

            try
            {
                bool existLogin = false;

                // Only off Azure is the server login table checked, and an existing login is left
                // untouched. On Azure, existLogin stays false, so CREATE LOGIN always runs.
                if (!EdicionSQLAzure)
                {
                    // The CAST to bit makes the scalar map to bool, and usuario travels as
                    // parameter @p0.
                    existLogin = OC.ExecuteDbCommandScalar<bool>("If Exists (select loginname from master.dbo.syslogins where name = @p0)\r\n                                                                               SELECT CAST(1 as bit) ELSE SELECT CAST(0 as bit) ", usuario);
                }
                if (!existLogin)
                {
                    var SQLCreateLogin = GetScriptSqlCreateOrAlterLogin(false, usuario, NuevaContraseña, ExpirarProximoInicioSesion);
                    OC.Database.ExecuteSqlRaw(SQLCreateLogin);

                    // On Azure, a database user with the same name is then created or remapped to
                    // the new login and added to the loginmanager role.
                    if (EdicionSQLAzure)
                    {
                        CreateUser(OC, usuario, usuario);
                        AddRoleToUser(OC, usuario, "loginmanager");
                    }
                }

            }
            catch (SqlException sqlEx)
            {
                throw sqlEx;
            }
        }

        /// <summary>
        /// Cambiar la contraseña del login actual
        /// </summary>
        /// <param name="oc"></param>
        /// <param name="SB"></param>
        /// <param name="usuario"></param>
        /// <param name="NuevaContraseña"></param>
        /// <param name="CambiarClaveProximoInicioSesion"></param>
        public static void AlterLogin(ERPContext oc, SqlConnectionStringBuilder SB, string usuario, string NuevaContraseña, bool CambiarClaveProximoInicioSesion)
        {
            if (oc == null) throw new ArgumentNullException(nameof(oc));
            try
            {

                var q = GetScriptSqlCreateOrAlterLogin(true, usuario, NuevaContraseña, CambiarClaveProximoInicioSesion);
                // The builder is updated only after the ALTER succeeds, because an exception skips
                // the assignment below. The match on SB.UserID is ordinal and case-sensitive.
                oc.Database.ExecuteSqlRaw(q);
                if (usuario == SB.UserID)
                {
                    SB.Password = NuevaContraseña;
                }

            }
            catch (SqlException sqlEx)
            {
                throw sqlEx;
            }


        }

        public static void CreateUser(ERPContext OC, string usuario, string login)
        {
            try
            {
                // The lookup matches any database principal with that name, not only users.
                string consulta = "SELECT CASE WHEN EXISTS ( Select name  FROM sys.database_principals  Where name=@p0 )  THEN CAST(1 as bit) else CAST(0 as bit) END";
                var existUser = OC.ExecuteDbCommandScalar<bool>(consulta, usuario);
                // This works as an upsert: a missing user is created for the login, and an
                // existing one is remapped to it with ALTER USER.
                if (!existUser)
                {
                    string scriptCreateUser = string.Format(" CREATE USER [{0}] FOR LOGIN [{1}] ", EscapeIdentifier(usuario), EscapeIdentifier(login));
                    OC.Database.ExecuteSqlRaw(scriptCreateUser);
                }
                else
                {
                    string scriptCreateUser = string.Format(" ALTER USER [{0}] WITH LOGIN = [{1}] ", EscapeIdentifier(usuario), EscapeIdentifier(login));
                    OC.Database.ExecuteSqlRaw(scriptCreateUser);
                }
            }
            catch (SqlException sqlEx)
            {
                throw sqlEx;
            }
        }

        /// <summary>
        /// Crear un usuario con contraseña dentro de la base de datos. SQL Azure
        /// </summary>
        /// <param name="OC"></param>
        /// <param name="user"></param>
        /// <param name="password"></param>
        public static void CreateUserForDbAzure(ERPContext OC, string user, string password)
        {
            try
            {
                // There is no existence check, so a name already in use makes SQL Server raise a
                // SqlException.
                string scriptCreateUserForDbAzure = string.Format("CREATE USER [{0}] WITH PASSWORD = '{1}'", EscapeIdentifier(user), EscapeLiteral(password));
                OC.Database.ExecuteSqlRaw(scriptCreateUserForDbAzure);
            }
            catch (SqlException sqlEx)
            {
                throw sqlEx;
            }
        }


        /// <summary>
        /// Alter User Database then Login
        /// </summary>
        /// <param name="OC"></param>
        /// <param name="SB"></param>
        /// <param name="user"></param>
        /// <param name="newPassword"></param>
        public static void AlterUserForDbAzure(ERPContext OC,SqlConnectionStringBuilder SB, string user, string newPassword)
        {
            try
            {
                // This follows the same pattern as AlterLogin: the password changes first, then SB
                // picks up the new password only when it holds this user.
                string script = $"ALTER USER [{EscapeIdentifier(user)}] WITH PASSWORD = '{EscapeLiteral(newPassword)}'";
                OC.Database.ExecuteSqlRaw(script);

                if (user == SB.UserID)
                {
                    SB.Password = newPassword;
                }
                
            }
            catch (SqlException sqlEx)
            {
                throw sqlEx;
            }
        }

        /// <summary>
        /// Eliminar un usuario
        /// </summary>
        /// <param name="OC"></param>
        /// <param name="usuario"></param>
        public static void DropLogin(ERPContext OC, string usuario)
        {
            // The name refers to a login, but the script drops the database USER. Both statements
            // must run in this order, because a failed drop skips the row delete.
            string scriptDropUser = string.Format("Drop USER [{0}]", EscapeIdentifier(usuario));
            try
            {
                OC.Database.ExecuteSqlRaw(scriptDropUser);
                // The {0} placeholder is sent as a parameter, so usuario needs no escaping here.
                // This delete is a separate statement, and a failure here leaves the user already
                // dropped.
                OC.Database.ExecuteSqlRaw("Delete from dbo.usuario where nombre={0}", usuario);
            }
            catch (SqlException sqlEx)
            {
                throw sqlEx;
            }


        }

        /// <summary>
        /// deshabilitar un login
        /// </summary>
        /// <param name="OC"></param>
        /// <param name="usuario"></param>
        public static void DenyConnectLogin(ERPContext OC, string usuario)
        {
            if (OC == null) throw new ArgumentNullException(nameof(OC));

            // Disabling keeps the login and its permissions, and GrantConnectLogin turns it back
            // on.
            string scriptDisableUser = string.Format("ALTER LOGIN [{0}] DISABLE", EscapeIdentifier(usuario));
            try
            {
                OC.Database.ExecuteSqlRaw(scriptDisableUser);
            }
            catch (SqlException sqlEx)
            {
                throw sqlEx;
            }
        }


        /// <summary>
        /// habilitar un login
        /// </summary>
        /// <param name="OC"></param>
        /// <param name="usuario"></param>
        public static void GrantConnectLogin(ERPContext OC, string usuario)
        {
            if (OC == null) throw new ArgumentNullException(nameof(OC));

            string scriptEnableUser = string.Format("ALTER LOGIN [{0}] ENABLE ", EscapeIdentifier(usuario));
            try
            {
                OC.Database.ExecuteSqlRaw(scriptEnableUser);
            }
            catch (SqlException sqlEx)
            {
                throw sqlEx;
            }
        }

        /// <summary>
        /// Agregar roles a un login
        /// </summary>
        /// <param name="OC"></param>
        /// <param name="Login"></param>
        /// <param name="NombreRole"></param>
        public static void AddRoleToLogin(ERPContext OC, string Login, string NombreRole)
        {
            if (OC == null) throw new ArgumentNullException(nameof(OC));
            try
            {

                // The values in the array become parameters for the {0} and {1} placeholders.
                // sp_addsrvrolemember works on server-level roles, unlike the sp_addrolemember
                // calls below.
                OC.Database.ExecuteSqlRaw("EXEC sp_addsrvrolemember @loginame ={0}, @rolename = {1} ", new object[] { Login, NombreRole });
            }
            catch (SqlException sqlEx)
            {
                throw sqlEx;
            }
        }


        /// <summary>
        /// Eliminar roles a un login
        /// </summary>
        /// <param name="OC"></param>
        /// <param name="Login"></param>
        /// <param name="NombreRole"></param>
        public static void DropRoleToLogin(ERPContext OC, string Login, string NombreRole)
        {

            if (OC == null) throw new ArgumentNullException(nameof(OC));
            try
            {
                // This is the mirror of AddRoleToLogin and takes the same parameters.
                OC.Database.ExecuteSqlRaw("EXEC sp_dropsrvrolemember @loginame ={0}, @rolename = {1} ", new object[] { Login, NombreRole });
            }
            catch (SqlException sqlEx)
            {
                throw sqlEx;
            }
        }


        /// <summary>
        /// Añadir roles de base de datos a un usuario
        /// </summary>
        /// <param name="oc"></param>
        /// <param name="Usuario"></param>
        /// <param name="RolePrincipal"></param>
        public static void AddRoleToUser(ERPContext oc, string Usuario, string RolePrincipal)
        {
            try
            {
                // sp_addrolemember takes the role first and the member second, which is why
                // RolePrincipal comes before Usuario in the array.
                oc.Database.ExecuteSqlRaw("Exec sp_addrolemember {0},{1}", new object[] { RolePrincipal, Usuario });
            }
            catch (SqlException sqlEx)
            {
                throw sqlEx;
            }
        }


        /// <summary>
        /// Añade el rol de bases de datos validos: admin, security, userreader, datareader o datawriter.
        /// </summary>
        /// <param name="OC"></param>
        /// <param name="Usuario"></param>
        /// <param name="RolePrincipal"></param>
        public static void AddRoleToUser(ERPContext OC, string Usuario, RolesBD RolePrincipal)
        {
            try
            {
                // The enum member's name is used as the role name, so RolesBD member names must
                // match the database role names exactly.
                OC.Database.ExecuteSqlRaw("Exec sp_addrolemember {0},{1}", new object[] { RolePrincipal.ToString(), Usuario });
            }
            catch (SqlException sqlEx)
            {
                throw sqlEx;
            }
        }

        /// <summary>
        /// Eliminar el rol de base de datos de un usuario
        /// </summary>
        /// <param name="oc"></param>
        /// <param name="Usuario"></param>
        /// <param name="RolePrincipal"></param>
        public static void DropRoleToUser(ERPContext oc, string Usuario, RolesBD RolePrincipal)
        {
            try
            {
                // The argument order, role then member, matches sp_droprolemember.
                oc.Database.ExecuteSqlRaw("Exec sp_droprolemember {0},{1}", new object[] { RolePrincipal.ToString(), Usuario });
            }
            catch (SqlException sqlEx)
            {
                throw sqlEx;
            }
        }


        public static void DropAllRolesDBToUser(ERPContext DC, string userName)
        {
            try
            {
                // The enum names are joined with commas; an enum with members X and Y gives "X,Y".
                string roles = string.Join(",", Enum.GetNames(typeof(RolesBD)));
                // The cursor drops only the user's memberships in roles named by RolesBD, and
                // other roles are left alone. The script relies on a database function
                // fnSplitTable that returns a pvalor column.
                string sb = @"
											DECLARE curUserRoles CURSOR FOR
											SELECT  database_principals.name AS username, principRole.name as roleName
											from sys.database_principals inner join  sys.database_role_members on sys.database_role_members.member_principal_id =  sys.database_principals.principal_id 
														inner join sys.database_principals principRole ON database_role_members.role_principal_id = principRole.principal_id
											where database_principals.name = {0}
											AND principRole.name IN(SELECT pvalor FROM fnSplitTable({1},','))

											DECLARE @roleName nvarchar(80)
											DECLARE @userName nvarchar(80)

											OPEN curUserRoles 
											FETCH NEXT FROM curUserRoles INTO @userName, @roleName
											WHILE @@FETCH_STATUS=0
											BEGIN
												EXEC sp_droprolemember @roleName, @userName
												print 'eliminado: '+@userName+' '+@roleName
												FETCH NEXT FROM curUserRoles INTO @userName, @roleName
											END

											CLOSE curUserRoles;
											DEALLOCATE curUserRoles;";
                string consulta = sb.ToString();
                // With ExecuteSqlInterpolated, {0} and {1} are sent as parameters. Any literal
                // brace added to the script text would be read as a format item.
                DC.Database.ExecuteSqlInterpolated(FormattableStringFactory.Create(consulta, userName, roles));
            }
            catch (Exception)
            {

                throw;
            }
        }




        /// <summary>
        ///  cambiar la contraseña del login asociado a la conexion
        /// </summary>
        /// <param name="ConnString"></param>
        /// <param name="NuevaContraseña"></param>
        public static void ChangePassword(string ConnString, string NuevaContraseña)
        {
            try
            {
                SqlConnectionStringBuilder SB1 = new SqlConnectionStringBuilder(ConnString);
                // SqlConnection.ChangePassword signs in with the credentials in ConnString and
                // needs SQL Server authentication. It does not update any builder, so callers must
                // store the new password themselves.
                SqlConnection.ChangePassword(ConnString, NuevaContraseña);
            }
            catch (SqlException sqlEx)
            {
                throw sqlEx;
            }
        }

        /// <summary>
        /// cambiar la contraseña del login asociado a la conexion. SQL de azure DB
        /// </summary>
        /// <param name="OC"></param>
        /// <param name="newPassword"></param>
        /// <param name="sB"></param>
        public static void ChangeUserPasswordForDbAzure(ERPContext OC, string newPassword, SqlConnectionStringBuilder sB)
        {
            try
            {
                // Only the user id is read from the live connection string, which can lack the
                // password once opened. The old password comes from sB instead.
                SqlConnectionStringBuilder SB1 = new SqlConnectionStringBuilder(OC.Database.GetDbConnection().ConnectionString);

                string script = $"ALTER USER [{EscapeIdentifier(SB1.UserID)}] WITH PASSWORD = '{EscapeLiteral(newPassword)}' OLD_PASSWORD='{EscapeLiteral(sB.Password)}' ";
                OC.Database.ExecuteSqlRaw(script);
                // sB is updated only after ALTER USER succeeds, so a failure leaves the old
                // password in place.
                sB.Password = newPassword;
            }
            catch (SqlException sqlEx)
            {
                throw;
            }
        }

        /// <summary>
        /// nota: Only the user named dbo, the database owner, is authorized to run ALTER LOGIN with SQL Database.
        /// access from inside the database context of master
        /// </summary>
        /// <param name="OC"></param>
        /// <param name="delegateCreateDC"></param>
        /// <param name="currentPassword"></param>
        /// <param name="newPassword"></param>
        /// <exception cref="SqlException"></exception>
        public static void ChangeLoginPasswordDatabaseAzure(ERPContext OC, Func<string, ERPContext> delegateCreateDC, string currentPassword, string newPassword)
        {
            try
            {
                var cs = OC.Database.GetDbConnection().ConnectionString;
                SqlConnectionStringBuilder SB = new SqlConnectionStringBuilder(cs);
                // ALTER LOGIN has to run in master. The current password is supplied because the
                // live connection string may not carry it.
                SB.InitialCatalog = "master";
                SB.Password = currentPassword;
                cs = SB.ToString();
                // The delegate builds a second context from the master connection string, and
                // using disposes it. The caller's context and any builder are not changed.
                using (var newOC = delegateCreateDC.Invoke(cs))
                {
                    string script = string.Format("ALTER LOGIN [{0}] WITH PASSWORD = '{1}'", EscapeIdentifier(SB.UserID), EscapeLiteral(newPassword));
                    newOC.Database.ExecuteSqlRaw(script);
                }
            }
            catch (SqlException sqlEx)
            {
                throw sqlEx;
            }
        }


        /// <summary>
        /// Válida si el usuario actual es miembro de un rol o grupo específico, devuelve false si no existe suficientes privilegios
        /// </summary>
        /// <param name="DC"></param>
        /// <param name="RoleOGroup"></param>
        /// <param name="throwExceptionIfNotIsMember"></param>
        /// <returns></returns>
        public static bool CurrentUserIsMember(ERPContext DC, string RoleOGroup, bool throwExceptionIfNotIsMember = false)
        {
            // This only forwards to the context; membership checks and privilege handling live in
            // ERPContext.
            return DC.CurrentUserIsMember(RoleOGroup, throwExceptionIfNotIsMember);
        }

        /// <summary>
        /// Válida si el usuario actual es miembro de un rol o grupo específico, devuelve false si no existe suficientes privilegios
        /// </summary>
        /// <param name="DC"></param>
        /// <param name="RoleOGroup"></param>
        /// <param name="throwExceptionIfNotIsMember"></param>
        /// <returns></returns>
        public static async Task<bool> CurrentUserIsMemberAsync(ERPContext DC, string RoleOGroup, bool throwExceptionIfNotIsMember = false)
        {
            return await DC.CurrentUserIsMemberAsync(RoleOGroup, throwExceptionIfNotIsMember); ;
        }


        /// <summary>
        /// retorna true cuando encuentra un Login, si es base de datos tipo AZURE busca un usuario
        /// </summary>
        /// <param name="DC"></param>
        /// <param name="Nombre"></param>
        /// <returns></returns>
        public static bool AnyLogin(ERPContext DC, string Nombre, bool isDatabaseAzure)
        {
            int? valor;
            // On Azure the lookup searches database principals, otherwise SQL-authentication
            // server logins, which excludes Windows logins.
            if (isDatabaseAzure)
            {
                valor = DC.ExecuteDbCommandScalar<int?>("SELECT count(*) FROM sys.database_principals WHERE name = @p0 ", Nombre);
            }
            else
            {
                valor = DC.ExecuteDbCommandScalar<int?>("SELECT count(*) FROM sys.sql_logins WHERE name = @p0 ", Nombre);
            }

            // Only a count of exactly 1 returns true, so a null result or 0 returns false.
            if (valor.HasValue && valor == 1)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Habilitar o Deshabilitar las relaciones(llaves foráneas) de una Tabla
        /// </summary>
        /// <returns></returns>
        public static string GetScriptToEnableDisableForeignKeys(bool Habilitar, InfoTableRelationsResult InfoRel)
        {
            // Enabling uses WITH CHECK CHECK, which re-enables the key and validates existing
            // rows, while NOCHECK disables it.
            string withNocheck = Habilitar ? "WITH CHECK CHECK" : " NOCHECK ";
            // For example, owner dbo, table Pedido, key FK_P and enable give "Alter Table
            // dbo.Pedido WITH CHECK CHECK CONSTRAINT FK_P" and a line break. Names are neither
            // bracketed nor escaped, and the trailing CRLF lets several scripts be joined
            // together.
            return string.Format("Alter Table {0}.{1} {2} CONSTRAINT {3}\r\n", InfoRel.FKTABLE_OWNER, InfoRel.FKTABLE_NAME, withNocheck, InfoRel.FK_NAME);
        }


        #endregion

    }
}
