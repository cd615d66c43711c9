using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace EvbeDex.Common.POP3Client
{
    public delegate void LogDelegate(string logLine);

    public delegate void SessionCompletedEvent(POP3Client popClient);

    /// <summary>
    /// Retrieves the messages of a POP3 mailbox into a folder, one .eml file a message. Messages
    /// left on the server are retrieved once: the UIDLs already taken are kept in a file beside the
    /// folder ("&lt;folder&gt;.uidl").
    /// </summary>
    public class POP3Client
    {
        private readonly POP3ClientAccountSettings settings;

        /// <summary>Whatever the caller wants handed back with the events.</summary>
        public object UserData;

        /// <summary>The protocol as it goes: "CMD: " lines sent, "RSP: " lines received.</summary>
        public event LogDelegate logEvent;

        /// <summary>Raised when a retrieval ends, whether or not it succeeded.</summary>
        public event SessionCompletedEvent sessionCompletedEvent;

        public POP3Client(POP3ClientAccountSettings settings, string storeFolder)
        {
            this.settings = settings;
            StoreFolder = storeFolder;
        }

        public string StoreFolder { get; private set; }

        /// <summary>
        /// Logs in, downloads every message not retrieved before and logs out. Throws when the
        /// server cannot be reached or refuses a command.
        /// </summary>
        public void DoPOPRetrieval()
        {
            try
            {
                int port = settings.serverPort != 0 ? settings.serverPort : (settings.UseSSL ? 995 : 110);
                Log(string.Format("Connecting to {0}:{1}", settings.serverName, port));
                using (ClientConnectionSync connection = new ClientConnectionSync(settings.serverName, port, settings.UseSSL))
                {
                    string greeting = Response(connection);
                    LogIn(connection, greeting);

                    string uidlFile = StoreFolder.TrimEnd('\\', '/') + ".uidl";
                    HashSet<string> retrieved = new HashSet<string>(File.Exists(uidlFile) ? File.ReadAllLines(uidlFile) : new string[0]);
                    List<KeyValuePair<int, string>> messages = ListMessages(connection);
                    List<string> onServer = new List<string>();
                    foreach (KeyValuePair<int, string> message in messages)
                    {
                        if (message.Value != null)
                            onServer.Add(message.Value);
                    }

                    foreach (KeyValuePair<int, string> message in messages)
                    {
                        if (message.Value != null && retrieved.Contains(message.Value))
                            continue;

                        Retrieve(connection, message.Key);
                        if (message.Value != null)
                        {
                            retrieved.Add(message.Value);
                            // Written after every message, so a broken session does not fetch it again.
                            File.WriteAllLines(uidlFile, onServer.FindAll(retrieved.Contains).ToArray());
                        }
                        if (settings.deleteOption == POP3ClientAccountSettings.DeleteOptions.deleteAfterDownload)
                            Command(connection, "DELE " + message.Key);
                    }

                    // Only UIDLs still on the server are kept.
                    File.WriteAllLines(uidlFile, onServer.FindAll(retrieved.Contains).ToArray());
                    Command(connection, "QUIT");
                }
            }
            finally
            {
                SessionCompletedEvent handler = sessionCompletedEvent;
                if (handler != null)
                    handler(this);
            }
        }

        private void LogIn(ClientConnectionSync connection, string greeting)
        {
            int start = greeting.IndexOf('<');
            int end = greeting.IndexOf('>', Math.Max(start, 0));
            if (settings.useAPOP && start != -1 && end != -1)
            {
                string timestamp = greeting.Substring(start, end - start + 1);
                StringBuilder digest = new StringBuilder();
                using (MD5 md5 = MD5.Create())
                {
                    foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(timestamp + settings.password)))
                        digest.Append(b.ToString("x2"));
                }
                Command(connection, "APOP " + settings.loginName + " " + digest);
                return;
            }

            Command(connection, "USER " + settings.loginName);
            Command(connection, "PASS " + settings.password);
        }

        /// <summary>
        /// Message numbers with their UIDLs; without UIDL support the UIDLs are null and every
        /// message is taken.
        /// </summary>
        private List<KeyValuePair<int, string>> ListMessages(ClientConnectionSync connection)
        {
            List<KeyValuePair<int, string>> messages = new List<KeyValuePair<int, string>>();
            connection.WriteLine("UIDL");
            Log("CMD: UIDL");
            string response = connection.ReadLine();
            Log("RSP: " + response);
            bool uidl = response.StartsWith("+OK", StringComparison.Ordinal);
            if (!uidl)
                Command(connection, "LIST");

            foreach (byte[] line in MultiLine(connection))
            {
                string[] fields = Encoding.ASCII.GetString(line).Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                int number;
                if (fields.Length > 0 && int.TryParse(fields[0], out number))
                    messages.Add(new KeyValuePair<int, string>(number, uidl && fields.Length > 1 ? fields[1] : null));
            }
            return messages;
        }

        /// <summary>
        /// Downloads one message into a temporary file that is renamed to .eml once complete.
        /// </summary>
        private void Retrieve(ClientConnectionSync connection, int number)
        {
            Command(connection, "RETR " + number);
            string name = Guid.NewGuid().ToString("n");
            string partial = Path.Combine(StoreFolder, name + ".tmp");
            using (FileStream file = new FileStream(partial, FileMode.Create, FileAccess.Write))
            {
                foreach (byte[] line in MultiLine(connection))
                {
                    file.Write(line, 0, line.Length);
                    file.WriteByte((byte)'\r');
                    file.WriteByte((byte)'\n');
                }
            }
            File.Move(partial, Path.Combine(StoreFolder, name + ".eml"));
            Log(string.Format("Retrieved message {0} as {1}.eml", number, name));
        }

        /// <summary>The lines of a multi-line response up to the "." line, dot-stuffing undone.</summary>
        private static IEnumerable<byte[]> MultiLine(ClientConnectionSync connection)
        {
            while (true)
            {
                byte[] line = connection.ReadLineBytes();
                if (line.Length > 0 && line[0] == '.')
                {
                    if (line.Length == 1)
                        yield break;
                    byte[] unstuffed = new byte[line.Length - 1];
                    Array.Copy(line, 1, unstuffed, 0, unstuffed.Length);
                    line = unstuffed;
                }
                yield return line;
            }
        }

        private string Command(ClientConnectionSync connection, string command)
        {
            Log("CMD: " + command);
            connection.WriteLine(command);
            return Response(connection);
        }

        private string Response(ClientConnectionSync connection)
        {
            string response = connection.ReadLine();
            Log("RSP: " + response);
            if (!response.StartsWith("+OK", StringComparison.Ordinal))
                throw new IOException(string.Format("POP3 server {0} answered: {1}", settings.serverName, response));
            return response;
        }

        private void Log(string line)
        {
            LogDelegate handler = logEvent;
            if (handler != null)
                handler(line);
        }
    }
}
