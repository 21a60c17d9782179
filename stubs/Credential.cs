// Stand-in for the platform's framework (BrariVan.Core.Credential), which can't be had here.
namespace BrariVan.Core.Credential
{
    /// <summary>
    /// Who calls: a user name, and whether the user is an administrator.
    /// </summary>
    public class SecurityCredentials
    {
        public string UserName { get; set; }

        public bool IsAdministrator { get; set; }
    }
}
