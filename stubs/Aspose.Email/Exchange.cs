// Stand-in for the Aspose.Email Exchange Web Services client members that the forms call,
// together with an in-process stand-in for the Exchange server itself. Aspose.Email is not
// served here (it needs a paid licence), and the Office 365 server cannot be reached, so the
// client serves mailboxes from the folder named by the environment variable EWS_STANDIN_DIR:
// one subfolder per mailbox address holding a "password" file, one nested folder per mail
// folder and one .eml file per message. Nothing goes on the network; the URL is not used.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Storage.Pst;
using Aspose.Email.Tools.Search;

namespace Aspose.Email.Tools.Search
{
    /// <summary>Internal-date bounds of a message query: on or after Since, before Before.</summary>
    public class MailQuery
    {
        internal DateTime? since;
        internal DateTime? before;

        internal bool matches(DateTime date)
        {
            return (since == null || date >= since.Value) && (before == null || date < before.Value);
        }
    }

    public class DateComparisonField
    {
        internal DateTime? since;
        internal DateTime? before;

        public void Since(DateTime date)
        {
            since = date;
        }

        public void Before(DateTime date)
        {
            before = date;
        }
    }
}

namespace Aspose.Email.Clients.Exchange
{
    public class ExchangeQueryBuilder
    {
        public DateComparisonField InternalDate { get; } = new DateComparisonField();

        public MailQuery GetQuery()
        {
            return new MailQuery { since = InternalDate.since, before = InternalDate.before };
        }
    }

    public class ExchangeMailboxInfo
    {
        public string RootUri { get; internal set; }
        public string InboxUri { get; internal set; }
    }

    public class ExchangeFolderInfo
    {
        public string DisplayName { get; internal set; }
        public string Uri { get; internal set; }
        public int ChildFolderCount { get; internal set; }
    }

    public class ExchangeFolderInfoCollection : List<ExchangeFolderInfo>
    {
    }

    public class ExchangeMessageInfo
    {
        public string Subject { get; internal set; }
        public string UniqueUri { get; internal set; }
    }

    public class ExchangeMessageInfoCollection : List<ExchangeMessageInfo>
    {
    }
}

namespace Aspose.Email.Clients.Exchange.WebService
{
    public enum BackupOptions
    {
        None
    }

    public interface IEWSClient
    {
        ExchangeMailboxInfo MailboxInfo { get; }
        ExchangeMailboxInfo GetMailboxInfo();
        ExchangeMailboxInfo GetMailboxInfo(string mailbox);
        ExchangeFolderInfoCollection ListSubFolders(string folder_uri);
        ExchangeMessageInfoCollection ListMessages(string folder_uri);
        ExchangeMessageInfoCollection ListMessages(string folder_uri, MailQuery query, bool recursive);
        MailMessage FetchMessage(string unique_uri);
        void Backup(ExchangeFolderInfoCollection folders, string path, BackupOptions options);
    }

    public static class EWSClient
    {
        public static IEWSClient GetEWSClient(string url, NetworkCredential credentials)
        {
            return GetEWSClient(url, credentials.UserName, credentials.Password, credentials.Domain);
        }

        /// <summary>
        /// Signs in to the stand-in server. An unknown user or a wrong password is refused as the
        /// server's 401 answer would be.
        /// </summary>
        public static IEWSClient GetEWSClient(string url, string user_name, string password, string domain)
        {
            string mailboxes = Environment.GetEnvironmentVariable("EWS_STANDIN_DIR");
            if (string.IsNullOrEmpty(mailboxes))
                throw new InvalidOperationException("EWS_STANDIN_DIR does not name the stand-in server's mailbox folder.");
            string password_file = Path.Combine(mailboxes, user_name ?? "", "password");
            if (string.IsNullOrEmpty(user_name) || !File.Exists(password_file) || File.ReadAllText(password_file).Trim() != password)
                throw new WebException("The request failed with HTTP status 401: Unauthorized.");
            return new StandinEwsClient(mailboxes, user_name);
        }
    }

    /// <summary>
    /// A folder URI is the mail folder's path below the mailbox folder, "/"-separated and led by
    /// the mailbox address ("alice@contoso.test/Inbox/Projects"); a message's unique URI is the
    /// path of its .eml file the same way.
    /// </summary>
    class StandinEwsClient : IEWSClient
    {
        readonly string mailboxes;
        readonly string user_name;

        public StandinEwsClient(string mailboxes, string user_name)
        {
            this.mailboxes = mailboxes;
            this.user_name = user_name;
        }

        string local_path(string uri)
        {
            return Path.Combine(mailboxes, uri.Replace('/', Path.DirectorySeparatorChar));
        }

        public ExchangeMailboxInfo MailboxInfo
        {
            get { return GetMailboxInfo(); }
        }

        public ExchangeMailboxInfo GetMailboxInfo()
        {
            return GetMailboxInfo(user_name);
        }

        public ExchangeMailboxInfo GetMailboxInfo(string mailbox)
        {
            if (string.IsNullOrEmpty(mailbox) || !File.Exists(Path.Combine(mailboxes, mailbox, "password")))
                throw new WebException("The SMTP address has no mailbox associated with it: " + mailbox);
            return new ExchangeMailboxInfo { RootUri = mailbox + "/", InboxUri = mailbox + "/Inbox" };
        }

        public ExchangeFolderInfoCollection ListSubFolders(string folder_uri)
        {
            ExchangeFolderInfoCollection folders = new ExchangeFolderInfoCollection();
            foreach (string dir in Directory.GetDirectories(local_path(folder_uri)).OrderBy(d => d, StringComparer.Ordinal))
            {
                string name = Path.GetFileName(dir);
                folders.Add(new ExchangeFolderInfo
                {
                    DisplayName = name,
                    Uri = folder_uri.TrimEnd('/') + "/" + name,
                    ChildFolderCount = Directory.GetDirectories(dir).Length
                });
            }
            return folders;
        }

        public ExchangeMessageInfoCollection ListMessages(string folder_uri)
        {
            return ListMessages(folder_uri, null, false);
        }

        public ExchangeMessageInfoCollection ListMessages(string folder_uri, MailQuery query, bool recursive)
        {
            ExchangeMessageInfoCollection messages = new ExchangeMessageInfoCollection();
            string dir = local_path(folder_uri);
            foreach (string file in Directory.GetFiles(dir, "*.eml").OrderBy(f => f, StringComparer.Ordinal))
            {
                MimeKit.HeaderList headers;
                using (FileStream stream = File.OpenRead(file))
                    headers = MimeKit.HeaderList.Load(stream);
                DateTimeOffset date;
                MimeKit.Utils.DateUtils.TryParse(headers[MimeKit.HeaderId.Date] ?? "", out date);
                if (query != null && !query.matches(date.DateTime))
                    continue;
                messages.Add(new ExchangeMessageInfo
                {
                    Subject = headers[MimeKit.HeaderId.Subject],
                    UniqueUri = folder_uri.TrimEnd('/') + "/" + Path.GetFileName(file)
                });
            }
            return messages;
        }

        public MailMessage FetchMessage(string unique_uri)
        {
            return new MailMessage(MimeKit.MimeMessage.Load(local_path(unique_uri)));
        }

        /// <summary>
        /// Writes the messages of each listed folder into a new storage file at path, one top-level
        /// storage folder per listed folder name.
        /// </summary>
        public void Backup(ExchangeFolderInfoCollection folders, string path, BackupOptions options)
        {
            using (PersonalStorage storage = PersonalStorage.Create(path, FileFormatVersion.Unicode))
            {
                foreach (ExchangeFolderInfo folder in folders)
                {
                    FolderInfo target = storage.RootFolder.GetSubFolder(folder.DisplayName) ?? storage.RootFolder.AddSubFolder(folder.DisplayName);
                    foreach (ExchangeMessageInfo message in ListMessages(folder.Uri))
                        target.AddMessage(Mapi.MapiMessage.FromMailMessage(FetchMessage(message.UniqueUri)));
                }
            }
        }
    }
}
