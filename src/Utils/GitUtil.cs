/*
 * Reads the branch, the commit hash and the fetched branch names straight from files under a .git
 * directory, without running git. Each method finds the repository root through GetPathRoot, and
 * the branch and hash readers return fixed strings on any error.
 */
namespace RalveZa.Utils
{
    using System;
    using System.IO;
    using System.Text.RegularExpressions;
    using System.Linq;

    public static class GitUtil
    {
        public static string GetGitBranch(string path = null)
        {
            return GetGitBranchRaw(path).Replace('/', '-');
        }

        private static string GetGitBranchRaw(string path = null)
        {
            try
            {
                path = GetPathRoot(path);
                var gitHead = File.ReadAllText(path + ".git/HEAD");
                // For "ref: refs/heads/feature/x", skipping the 7 characters of "/heads/" gives
                // "feature/x", which GetGitBranch turns into "feature-x"; a detached HEAD gives
                // "HEAD".
                var headsIndex = gitHead.IndexOf("/heads/");
                if (headsIndex < 0)
                {
                    return "HEAD";
                }
                var branch = gitHead.Substring(headsIndex + 7).Trim('\n', '\t', ' ');
                return branch;
            }
            catch (Exception)
            {
                return "HEAD";
            }
        }

        public static string GetGitChecksum(string path = null)
        {
            try 
            {
                path = GetPathRoot(path);
                var gitHead = File.ReadAllText(path + ".git/HEAD").Trim('\n', '\t', ' ');           // Read the .git/HEAD file 
                var pointer = gitHead.Substring(5);                             // Give me the ref. jut after 'ref: '      
                return File.ReadAllLines(path + ".git/" + pointer)[0];          // View that file and give me line 1
            }
            catch (Exception) 
            {
                // Any exception, such as a missing HEAD or ref file, yields "0" in place of a
                // hash.
                return "0";
            }
        }

        public static string[] GetAllGitBranches(string path = null)
        {
            return GetAllGitBranchesRaw(path).Select(s => s.Replace('/', '-')).ToArray();
        }

        public static string[] GetAllGitBranchesRaw(string path = null)
        {
            var re = new Regex("'(.*?)'");

            path = GetPathRoot(path);
            
            var refs = File.ReadAllLines(path + ".git/FETCH_HEAD");
            // Each FETCH_HEAD line yields the text inside its first pair of single quotes, or an
            // empty string if it has none; read errors are not caught here.
            return refs.Select(l => re.Match(l).Groups[1].Value).ToArray();
        }

        static string GetPathRoot(string path)
        {
            // Null gives an empty prefix, so .git is looked up relative to the working directory;
            // otherwise trailing slashes collapse to one, so "repo//" becomes "repo/".
            return (path == null) ? String.Empty : path.TrimEnd('/') + "/";
        }
    }
}
