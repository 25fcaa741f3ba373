using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using iTextSharp.text.pdf;

namespace Office365_Backup_and_Restore.Tests
{
    /// <summary>Reads back the files a run wrote.</summary>
    static class read
    {
        /// <summary>
        /// The (folder path, Subject) of each message in a storage file of the PST stand-in: a
        /// header line, "F path" folder records, "M count path" message records with the MIME.
        /// </summary>
        public static List<Tuple<string, string>> storage(string path)
        {
            List<Tuple<string, string>> messages = new List<Tuple<string, string>>();
            byte[] data = File.ReadAllBytes(path);
            int at = Array.IndexOf(data, (byte)'\n') + 1;
            while (at < data.Length)
            {
                int end = Array.IndexOf(data, (byte)'\n', at);
                string line = Encoding.UTF8.GetString(data, at, end - at);
                at = end + 1;
                if (!line.StartsWith("M "))
                    continue;
                string[] fields = line.Split(new[] { ' ' }, 3);
                int count = int.Parse(fields[1]);
                MimeKit.MimeMessage message = MimeKit.MimeMessage.Load(new MemoryStream(data, at, count));
                messages.Add(Tuple.Create(fields[2], message.Subject));
                at += count + 1;
            }
            return messages;
        }

        public static int pages(string pdf)
        {
            PdfReader reader = new PdfReader(pdf);
            int pages = reader.NumberOfPages;
            reader.Close();
            return pages;
        }

        /// <summary>The file names of the document-level attachments of a PDF.</summary>
        public static List<string> embedded(string pdf)
        {
            PdfReader reader = new PdfReader(pdf);
            List<string> names = new List<string>();
            PdfDictionary tree = reader.Catalog.GetAsDict(PdfName.Names);
            PdfDictionary files = tree == null ? null : tree.GetAsDict(PdfName.Embeddedfiles);
            if (files != null)
            {
                PdfArray pairs = files.GetAsArray(PdfName.Names);
                for (int i = 1; i < pairs.Size; i += 2)
                {
                    PdfDictionary spec = (PdfDictionary)PdfReader.GetPdfObject(pairs[i]);
                    names.Add(Path.GetFileName(spec.GetAsString(PdfName.F).ToUnicodeString().Replace('\\', '/')));
                }
            }
            reader.Close();
            return names.OrderBy(n => n).ToList();
        }

        /// <summary>File names below dir (relative, '/'-separated), sorted.</summary>
        public static List<string> files(string dir)
        {
            if (!Directory.Exists(dir))
                return new List<string>();
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                .Select(f => f.Substring(dir.Length).TrimStart('/')).OrderBy(f => f, StringComparer.Ordinal).ToList();
        }
    }
}
