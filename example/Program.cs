/*
 * A console program that drives the Metadata component the way a caller would. It sets the client
 * cache root, builds credentials from the arguments and opens one session. On that session it runs
 * the Metadata.sql script found beside the program. With five arguments it persists NAME and VALUE
 * under ID, and then it prints what each read call of the component returns. A MetadataException
 * gives its message and exit code 1, a wrong argument count gives 2, and success gives 0.
 */
using System;
using System.IO;

using BrariVan.Core.Configuration;
using BrariVan.Core.Credential;
using BrariVan.Core.DataAccess;
using BrariVan.Framework.Component;

namespace BrariVan.Core.Metadata.Example
{
    /// <summary>
    /// Uses the component as a calling program would: USER ROLE ID [NAME VALUE], ROLE being admin or user.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Three arguments only read; five also write NAME=VALUE under ID before the reads.
            if (args.Length != 3 && args.Length != 5)
            {
                Console.Error.WriteLine("usage: USER admin|user ID [NAME VALUE]");
                return 2;
            }
            // This is set before MetadataFactory is first used. It points under the current
            // directory, not the program's folder.
            CacheConfigurationValues.ClientDataCacheRootPath = Path.Combine(Directory.GetCurrentDirectory(), "ClientDataCache");
            // Only the exact text "admin" makes an administrator; "Admin" or any other word gives
            // an ordinary user.
            SecurityCredentials credentials = new SecurityCredentials { UserName = args[0], IsAdministrator = args[1] == "admin" };
            // An ID that is not a number throws FormatException here, before the try, so the catch
            // below does not turn it into exit code 1.
            int id = Int32.Parse(args[2]);
            try
            {
                using (DBSession session = new DBSession(Metadata.Configuration["ConnectionString"]))
                {
                    // The script runs on every start, always before the component reads anything.
                    session.CreateCommand(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Metadata.sql"))).ExecuteNonQuery();
                    Metadata metadata = MetadataFactory.GetInstance(credentials);
                    if (args.Length == 5)
                    {
                        // For a user role this throws MetadataException, so the run ends with code
                        // 1 before anything is printed.
                        metadata.Persist(session, new BOM.Metadata.Metadata { Id = id, Name = args[3], Value = args[4] });
                    }
                    // GetMetadata reads through the component's cache and throws for an ID below 1
                    // or for a database with no version; GetMetadataFromDatabase reads the row
                    // directly on this session.
                    Console.WriteLine("GetMetadata: " + Describe(metadata.GetMetadata(id)));
                    Console.WriteLine("GetMetadataFromDatabase: " + Describe(metadata.GetMetadataFromDatabase(session, id)));
                    Console.WriteLine("GetMetadataVersion: " + metadata.GetMetadataVersion());
                    Console.WriteLine("IsValidMetadataId: " + metadata.IsValidMetadataId(id));
                    InstanceInformation information = MetadataFactory.GetInstanceInformation();
                    Console.WriteLine("GetInstanceInformation: " + information.ComponentName + " on " + information.MachineName);
                }
                return 0;
            }
            catch (MetadataException e)
            {
                Console.WriteLine(e.Message);
                return 1;
            }
        }

        private static string Describe(BOM.Metadata.Metadata metadata)
        {
            // Gives "none" for a missing object, otherwise for example "1 colour=red".
            return metadata == null ? "none" : metadata.Id + " " + metadata.Name + "=" + metadata.Value;
        }
    }
}
