using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using PdfSharpCore.Pdf;
using PdfSharpCore.Pdf.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PdfSplitter.Tests
{
    /// <summary>
    /// A temporary folder, made the current one, in which tests write PDFs and run the programs.
    /// </summary>
    public abstract class TestPdf : IDisposable
    {
        private readonly string _previousDirectory = Environment.CurrentDirectory;
        protected readonly string Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        protected TestPdf()
        {
            Directory.CreateDirectory(Folder);
            Environment.CurrentDirectory = Folder;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = _previousDirectory;
            Directory.Delete(Folder, true);
        }

        /// <summary>
        /// Writes a PDF with one page per size: page i is 100 + i points wide, and its content is
        /// an inline image of that many random bytes, which does not compress.
        /// </summary>
        protected static void WritePdf(string path, params int[] pageSizes)
        {
            var random = new Random(1);
            using (var document = new PdfDocument())
            {
                for (int i = 1; i <= pageSizes.Length; i++)
                {
                    PdfPage page = document.AddPage();
                    page.Width = 100 + i;
                    byte[] pixels = new byte[pageSizes[i - 1]];
                    random.NextBytes(pixels);
                    byte[] head = Encoding.ASCII.GetBytes($"q BI /W {pixels.Length} /H 1 /BPC 8 /CS /G ID ");
                    byte[] tail = Encoding.ASCII.GetBytes(" EI Q");
                    page.Contents.AppendContent().CreateStream(head.Concat(pixels).Concat(tail).ToArray());
                }
                document.Save(path);
            }
        }

        /// <summary>
        /// The page numbers of a part, read back from the page widths that WritePdf set.
        /// </summary>
        protected static int[] PageNumbers(PdfDocument part)
        {
            return part.Pages.Cast<PdfPage>().Select(page => (int)page.Width.Point - 100).ToArray();
        }

        protected static PdfDocument Open(string path)
        {
            return PdfReader.Open(path, PdfDocumentOpenMode.Import);
        }

        protected static string[] FileNames(string folder)
        {
            return Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(name => name, StringComparer.Ordinal).ToArray();
        }

        /// <summary>
        /// Starts a program through its entry point, as a user would, and returns what it printed.
        /// </summary>
        protected static string Run(Assembly program, params string[] args)
        {
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                program.EntryPoint.Invoke(null, new object[] { args });
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }
    }
}
