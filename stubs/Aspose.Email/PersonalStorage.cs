// Stand-in for the Aspose.Email storage members that the forms call: PersonalStorage with its
// folders, the mboxrd writer and MailboxConverter. No served package writes Outlook PST, so
// PersonalStorage keeps its own plain single-file container, NOT a real Outlook PST: a header
// line, then one record per folder ("F Inbox\Projects") and per message ("M <byte count>
// <folder path>" followed by the MIME message). Every change is appended to the file at once,
// so the file is complete even when the storage is never disposed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Mbox;
using Aspose.Email.Storage.Pst;
using MimeKit;

namespace Aspose.Email.Storage.Pst
{
    public enum FileFormatVersion
    {
        Unicode
    }

    public class PersonalStorage : IDisposable
    {
        const string header = "O365-BACKUP-STANDIN-STORAGE 1\n";
        readonly string path;

        PersonalStorage(string path)
        {
            this.path = path;
            RootFolder = new FolderInfo(this, "", null);
        }

        public FolderInfo RootFolder { get; }

        public static PersonalStorage Create(string path, FileFormatVersion version)
        {
            File.WriteAllText(path, header);
            return new PersonalStorage(path);
        }

        public static PersonalStorage FromFile(string path)
        {
            PersonalStorage storage = new PersonalStorage(path);
            using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
            {
                if (read_line(reader) + "\n" != header)
                    throw new InvalidDataException(path + " is not a storage file of this stand-in.");
                string line;
                while ((line = read_line(reader)) != null)
                {
                    if (line.StartsWith("F "))
                        storage.folder(line.Substring(2));
                    else if (line.StartsWith("M "))
                    {
                        string[] fields = line.Split(new[] { ' ' }, 3);
                        byte[] message = reader.ReadBytes(int.Parse(fields[1]));
                        reader.ReadByte();
                        storage.folder(fields[2]).messages.Add(message);
                    }
                    else
                        throw new InvalidDataException("Unknown record in " + path + ": " + line);
                }
            }
            return storage;
        }

        public static PersonalStorage FromFile(string path, bool writable)
        {
            // writable is ignored, so this storage still accepts AddSubFolder and AddMessage;
            // Aspose opens it read-only when writable is false.
            return FromFile(path);
        }

        static string read_line(BinaryReader reader)
        {
            List<byte> line = new List<byte>();
            while (reader.BaseStream.Position < reader.BaseStream.Length)
            {
                byte b = reader.ReadByte();
                if (b == '\n')
                    return Encoding.UTF8.GetString(line.ToArray());
                line.Add(b);
            }
            return line.Count == 0 ? null : Encoding.UTF8.GetString(line.ToArray());
        }

        FolderInfo folder(string full_path)
        {
            FolderInfo folder = RootFolder;
            foreach (string name in full_path.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
                folder = folder.GetSubFolder(name) ?? folder.add(name);
            return folder;
        }

        internal void append(byte[] record)
        {
            using (FileStream file = new FileStream(path, FileMode.Append, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete))
                file.Write(record, 0, record.Length);
        }

        internal static byte[] folder_record(FolderInfo folder)
        {
            return Encoding.UTF8.GetBytes("F " + folder.RetrieveFullPath() + "\n");
        }

        internal static byte[] message_record(FolderInfo folder, byte[] message)
        {
            byte[] line = Encoding.UTF8.GetBytes("M " + message.Length + " " + folder.RetrieveFullPath() + "\n");
            return line.Concat(message).Concat(new[] { (byte)'\n' }).ToArray();
        }

        internal IEnumerable<FolderInfo> all_folders()
        {
            Stack<FolderInfo> pending = new Stack<FolderInfo>(new[] { RootFolder });
            while (pending.Count > 0)
            {
                FolderInfo folder = pending.Pop();
                yield return folder;
                for (int i = folder.children.Count - 1; i >= 0; i--)
                    pending.Push(folder.children[i]);
            }
        }

        /// <summary>
        /// Writes the storage again as parts "name_1.pst", "name_2.pst", ... into folder, each no
        /// larger than size bytes; a part holds at least one message, so a single message larger
        /// than size makes a part of its own.
        /// </summary>
        public void SplitInto(long size, string folder)
        {
            string name = Path.GetFileNameWithoutExtension(path);
            int part = 0;
            MemoryStream current = new MemoryStream();
            HashSet<FolderInfo> written = new HashSet<FolderInfo>();
            bool has_message = false;
            void next_part()
            {
                if (part > 0)
                    File.WriteAllBytes(Path.Combine(folder, name + "_" + part + ".pst"), current.ToArray());
                part++;
                current = new MemoryStream();
                current.Write(Encoding.UTF8.GetBytes(header), 0, Encoding.UTF8.GetByteCount(header));
                written = new HashSet<FolderInfo> { RootFolder };
                has_message = false;
            }
            byte[] record(FolderInfo source, byte[] message)
            {
                List<byte> bytes = new List<byte>(message_record(source, message));
                for (FolderInfo f = source; !written.Contains(f); f = f.parent)
                    bytes.InsertRange(0, folder_record(f));
                return bytes.ToArray();
            }
            next_part();
            foreach (FolderInfo source in all_folders())
            {
                foreach (byte[] message in source.messages)
                {
                    if (has_message && current.Length + record(source, message).Length > size)
                        next_part();
                    byte[] bytes = record(source, message);
                    current.Write(bytes, 0, bytes.Length);
                    for (FolderInfo f = source; f != null; f = f.parent)
                        written.Add(f);
                    has_message = true;
                }
            }
            next_part();
        }

        public void Dispose()
        {
        }
    }

    public class FolderInfo
    {
        readonly PersonalStorage storage;
        readonly string full_path;
        internal readonly FolderInfo parent;
        internal readonly List<FolderInfo> children = new List<FolderInfo>();
        internal readonly List<byte[]> messages = new List<byte[]>();

        internal FolderInfo(PersonalStorage storage, string full_path, FolderInfo parent)
        {
            this.storage = storage;
            this.full_path = full_path;
            this.parent = parent;
        }

        string name
        {
            get { return full_path.Substring(full_path.LastIndexOf('\\') + 1); }
        }

        /// <summary>The folder's path below the root, such as "Inbox\Projects".</summary>
        public string RetrieveFullPath()
        {
            return full_path;
        }

        public FolderInfo GetSubFolder(string name)
        {
            return children.FirstOrDefault(c => c.name == name);
        }

        internal FolderInfo add(string name)
        {
            FolderInfo child = new FolderInfo(storage, full_path == "" ? name : full_path + "\\" + name, this);
            children.Add(child);
            return child;
        }

        public FolderInfo AddSubFolder(string name)
        {
            if (GetSubFolder(name) != null)
                throw new InvalidOperationException("The folder " + full_path + " already holds a folder named " + name + ".");
            FolderInfo child = add(name);
            storage.append(PersonalStorage.folder_record(child));
            return child;
        }

        public void AddMessage(MapiMessage message)
        {
            using (MemoryStream mime = new MemoryStream())
            {
                message.mime.WriteTo(mime);
                byte[] bytes = mime.ToArray();
                messages.Add(bytes);
                storage.append(PersonalStorage.message_record(this, bytes));
            }
        }
    }
}

namespace Aspose.Email.Storage.Mbox
{
    public class MboxStorageWriter : IDisposable
    {
        readonly string path;

        protected MboxStorageWriter(string path)
        {
            this.path = path;
            File.WriteAllBytes(path, new byte[0]);
        }

        /// <summary>Appends one message and closes the file again, so nothing waits for Dispose.</summary>
        internal void write_message(byte[] message)
        {
            byte[] entry = format(MimeMessage.Load(new MemoryStream(message)));
            using (FileStream file = new FileStream(path, FileMode.Append, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete))
                file.Write(entry, 0, entry.Length);
        }

        protected virtual byte[] format(MimeMessage message)
        {
            throw new NotSupportedException();
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// mboxrd: each message starts with a "From sender date" line, and body lines that begin with
    /// "From " after any number of '>' get one more '>'.
    /// </summary>
    public class MboxrdStorageWriter : MboxStorageWriter
    {
        public MboxrdStorageWriter(string path, bool leave_open) : base(path)
        {
        }

        protected override byte[] format(MimeMessage message)
        {
            FormatOptions unix = FormatOptions.Default.Clone();
            unix.NewLineFormat = NewLineFormat.Unix;
            string text;
            using (MemoryStream mime = new MemoryStream())
            {
                message.WriteTo(unix, mime);
                text = Encoding.UTF8.GetString(mime.ToArray());
            }
            MailboxAddress sender = message.From.Mailboxes.FirstOrDefault();
            DateTime date = message.Date.UtcDateTime;
            StringBuilder entry = new StringBuilder();
            entry.Append("From ").Append(sender == null ? "MAILER-DAEMON" : sender.Address).Append(' ')
                .Append(date.ToString("ddd MMM ", System.Globalization.CultureInfo.InvariantCulture))
                .Append(date.Day.ToString().PadLeft(2))
                .Append(date.ToString(" HH:mm:ss yyyy", System.Globalization.CultureInfo.InvariantCulture)).Append('\n');
            foreach (string line in text.TrimEnd('\n').Split('\n'))
                entry.Append(line.TrimStart('>').StartsWith("From ") ? ">" + line : line).Append('\n');
            entry.Append('\n');
            return Encoding.UTF8.GetBytes(entry.ToString());
        }
    }
}

namespace Aspose.Email.Storage
{
    public static class MailboxConverter
    {
        /// <summary>Writes every message of every folder of the storage to the mbox writer.</summary>
        public static void ConvertPersonalStorageToMbox(PersonalStorage storage, MboxStorageWriter writer, object options)
        {
            foreach (FolderInfo folder in storage.all_folders())
                foreach (byte[] message in folder.messages)
                    writer.write_message(message);
        }
    }
}
