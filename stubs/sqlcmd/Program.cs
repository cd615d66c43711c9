// Stand-in for SQL Server's sqlcmd tool (no SQL Server runs on this host). It takes the options
// that 006 SetupSqlExpress passes (-S server, -i script file), reads the script, splits it into
// batches at its GO lines and runs each batch against an instance that starts empty and lives for
// this run: CREATE DATABASE, USE, sp_addLogin, CREATE LOGIN ... FROM WINDOWS, sp_grantdbaccess,
// sp_addrolemember, ALTER USER and SELECT of strings and ERROR_MESSAGE(), with BEGIN TRY/BEGIN
// CATCH. It answers as sqlcmd does: "Changed database context to '...'.", a SELECT's row under a
// dashed header with "(1 rows affected)", and an error as "Msg n, Level l, State 1, Server s,
// Line l" with its text. Exit code 0, or 1 when the script file cannot be read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace SqlCmd
{
    public static class Program
    {
        private static string server = ".";
        private static string database = "master";
        private static readonly HashSet<string> databases = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "master" };
        private static readonly HashSet<string> logins = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "sa" };
        private static readonly HashSet<string> users = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public static int Main(string[] args)
        {
            string input = null;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "-S") server = args[++i];
                else if (args[i] == "-i") input = args[++i];
            }
            server = Regex.Replace(server, @"^(\.|\(local\)|localhost)(?=\\|$)", Environment.MachineName, RegexOptions.IgnoreCase);
            string script;
            try
            {
                script = File.ReadAllText(input);
            }
            catch (Exception)
            {
                Console.WriteLine("Sqlcmd: Error: Error occurred while opening or operating on file {0} (Reason: The system cannot find the file specified).", input);
                return 1;
            }
            foreach (string batch in Regex.Split(script, @"^[ \t]*GO[ \t]*(?:\r?\n|$)", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                RunBatch(batch.Split('\n').Select(l => l.Trim()).ToArray());
            return 0;
        }

        private static void RunBatch(string[] lines)
        {
            string caught = null;
            bool inTry = false, inCatch = false, failed = false;
            for (int n = 0; n < lines.Length; n++)
            {
                string line = lines[n];
                if (line.Length == 0 || Regex.IsMatch(line, @"^(ON|LOG\s+ON)\b", RegexOptions.IgnoreCase))
                    continue;
                string upper = Regex.Replace(line.ToUpperInvariant(), @"\s+", " ");
                if (upper == "BEGIN TRY") { inTry = true; failed = false; caught = null; }
                else if (upper == "END TRY") inTry = false;
                else if (upper == "BEGIN CATCH") inCatch = true;
                else if (upper == "END CATCH") inCatch = false;
                else if ((inTry && failed) || (inCatch && caught == null)) { }
                else
                {
                    try
                    {
                        Run(line, caught);
                    }
                    catch (SqlError e)
                    {
                        if (inTry) { failed = true; caught = e.Message; }
                        else Console.WriteLine("Msg {0}, Level {1}, State 1, Server {2}, Line {3}\n{4}", e.Number, e.Level, server, n + 1, e.Message);
                    }
                }
            }
        }

        private static void Run(string statement, string errorMessage)
        {
            Match m;
            string name = Regex.Match(statement, @"\[([^\]]*)\]").Groups[1].Value;
            string login = Argument(statement, "loginame") ?? Argument(statement, "membername") ?? name;
            if ((m = Regex.Match(statement, @"^CREATE\s+DATABASE\s+(\w+)", RegexOptions.IgnoreCase)).Success)
            {
                if (!databases.Add(m.Groups[1].Value))
                    throw new SqlError(1801, "Database '" + m.Groups[1].Value + "' already exists. Choose a different database name.");
            }
            else if ((m = Regex.Match(statement, @"^USE\s+(\w+)", RegexOptions.IgnoreCase)).Success)
            {
                if (!databases.Contains(m.Groups[1].Value))
                    throw new SqlError(911, "Database '" + m.Groups[1].Value + "' does not exist. Make sure that the name is entered correctly.");
                database = m.Groups[1].Value;
                Console.WriteLine("Changed database context to '" + database + "'.");
            }
            else if (Regex.IsMatch(statement, @"^(EXEC\s+sp_addLogin\b|CREATE\s+LOGIN\s+\[.*\]\s+FROM\s+WINDOWS\b)", RegexOptions.IgnoreCase))
            {
                if (!logins.Add(login))
                    throw new SqlError(15025, "The server principal '" + login + "' already exists.");
            }
            else if (Regex.IsMatch(statement, @"^EXEC\s+sp_grantdbaccess\b", RegexOptions.IgnoreCase))
            {
                if (!logins.Contains(login))
                    throw new SqlError(15007, "'" + login + "' is not a valid login or you do not have permission.");
                if (!users.Add(database + "|" + login))
                    throw new SqlError(15023, "User, group, or role '" + login + "' already exists in the current database.");
            }
            else if (Regex.IsMatch(statement, @"^(EXEC\s+sp_addrolemember|ALTER\s+USER)\b", RegexOptions.IgnoreCase))
            {
                if (!users.Contains(database + "|" + login))
                    throw new SqlError(15410, "User or role '" + login + "' does not exist in this database.");
            }
            else if ((m = Regex.Match(statement, @"^SELECT\s+(.*)$", RegexOptions.IgnoreCase)).Success)
            {
                // String literals and ERROR_MESSAGE() joined with +.
                string value = string.Concat(Regex.Matches(m.Groups[1].Value, @"'((?:[^']|'')*)'|ERROR_MESSAGE\(\)", RegexOptions.IgnoreCase)
                    .Cast<Match>().Select(p => p.Groups[1].Success ? p.Groups[1].Value.Replace("''", "'") : errorMessage));
                Console.WriteLine(new string(' ', value.Length) + "\n" + new string('-', value.Length) + "\n" + value + "\n\n(1 rows affected)");
            }
            else
                throw new SqlError(102, "Incorrect syntax near '" + statement.Split(' ')[0] + "'.", 15);
        }

        private static string Argument(string statement, string name)
        {
            Match m = Regex.Match(statement, "@" + name + @"\s*=\s*'((?:[^']|'')*)'", RegexOptions.IgnoreCase);
            return m.Success ? m.Groups[1].Value.Replace("''", "'") : null;
        }

        private class SqlError : Exception
        {
            public readonly int Number, Level;

            public SqlError(int number, string message, int level = 16) : base(message)
            {
                Number = number;
                Level = level;
            }
        }
    }
}
