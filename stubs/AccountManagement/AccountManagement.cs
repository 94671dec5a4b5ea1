// Stand-in for the Windows account store (System.DirectoryServices.AccountManagement), which Mono
// doesn't have: only the members the wizard calls to check a user's Windows password. The users
// are the ones listed in the plain text file named by the environment variable ZALNOFEN_ACCOUNTS
// (none when it is unset or the file is missing), one a line:
//   <user>:<password>
// The password is everything after the first colon. User names compare case-insensitively, as
// on Windows; passwords exactly.
using System;
using System.IO;

namespace System.DirectoryServices.AccountManagement
{
    public enum ContextType
    {
        Machine,
        Domain,
        ApplicationDirectory
    }

    public class PrincipalContext : IDisposable
    {
        public PrincipalContext(ContextType contextType)
        {
        }

        public bool ValidateCredentials(string userName, string password)
        {
            string file = Environment.GetEnvironmentVariable("ZALNOFEN_ACCOUNTS");
            if (userName == null || password == null || string.IsNullOrEmpty(file) || !File.Exists(file))
                return false;
            foreach (string line in File.ReadAllLines(file))
            {
                int colon = line.IndexOf(':');
                if (colon > 0
                    && string.Equals(line.Substring(0, colon), userName, StringComparison.OrdinalIgnoreCase)
                    && line.Substring(colon + 1) == password)
                    return true;
            }
            return false;
        }

        public void Dispose()
        {
        }
    }
}
