// Stand-in for NReco.PdfGenerator's HtmlToPdfConverter, which is not served here. Like the
// real one it hands the page to wkhtmltopdf, here Debian's package: "wkhtmltopdf -q - -" reads
// the HTML on standard input and writes the PDF on standard output.
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace NReco.PdfGenerator
{
    public class HtmlToPdfConverter
    {
        /// <summary>Returns the PDF of the HTML page; throws when wkhtmltopdf fails.</summary>
        public byte[] GeneratePdf(string html)
        {
            ProcessStartInfo start = new ProcessStartInfo("wkhtmltopdf", "-q - -")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            using (Process process = Process.Start(start))
            {
                Task<string> errors = process.StandardError.ReadToEndAsync();
                Task<byte[]> pdf = Task.Run(() =>
                {
                    using (MemoryStream output = new MemoryStream())
                    {
                        process.StandardOutput.BaseStream.CopyTo(output);
                        return output.ToArray();
                    }
                });
                byte[] page = Encoding.UTF8.GetBytes(html);
                process.StandardInput.BaseStream.Write(page, 0, page.Length);
                process.StandardInput.Close();
                process.WaitForExit();
                if (process.ExitCode != 0 || pdf.Result.Length == 0)
                    throw new Exception("wkhtmltopdf failed (exit code " + process.ExitCode + "): " + errors.Result);
                return pdf.Result;
            }
        }
    }
}
