/*
 * Runs the splitter through its entry point and checks the files each run leaves. The checks cover
 * parts under the /max limit, kept in page order and named and titled by page range. They also
 * cover help and argument errors, which write nothing, and a file left whole when no split is
 * needed.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace PdfSplitter.Tests
{
    public class PdfSplitterTests : TestPdf
    {
        /// <summary>
        /// Binds the shared runner to the splitter's assembly, so each test passes only the
        /// arguments.
        /// </summary>
        private static string Run(params string[] args)
        {
            return Run(typeof(PdfSplitter).Assembly, args);
        }

        [Fact]
        public void SplitsIntoPartsUnderTheLimitInPageOrder()
        {
            // With ten pages of 300000 bytes and /max 1, three pages make about 900000 and fit
            // under 1000000, and a fourth would pass it, so the parts hold pages 1-3, 4-6, 7-9 and
            // 10.
            WritePdf("report.pdf", Enumerable.Repeat(300000, 10).ToArray());
            string parts = Path.Combine(Folder, "parts");
            Directory.CreateDirectory(parts);

            string output = Run("report.pdf", "/max", "1", "/output", parts, "/verbose");

            Assert.Contains("Bestand 'report - pagina 10.pdf' is opgeslagen.", output);
            string[] names = FileNames(parts);
            // Here the page numbers have two digits, as in 01-03, while the three- and four-page
            // files in the other tests get single digits.
            Assert.Equal(new[] { "report - pagina 01-03.pdf", "report - pagina 04-06.pdf", "report - pagina 07-09.pdf", "report - pagina 10.pdf" }, names);
            Assert.All(names, name => Assert.True(new FileInfo(Path.Combine(parts, name)).Length <= 1000000));
            PdfSharpCore.Pdf.PdfDocument[] documents = names.Select(name => Open(Path.Combine(parts, name))).ToArray();
            // Reading the pages back from all parts in order must give 1 to 10, with none lost or
            // repeated.
            Assert.Equal(Enumerable.Range(1, 10), documents.SelectMany(PageNumbers));
            Assert.Equal("report - pagina's 1 t/m 3", documents[0].Info.Title);
            Assert.Equal("report - pagina 10", documents[3].Info.Title);
        }

        [Fact]
        public void PrintsHelpWithoutArgumentsOrForAHelpToken()
        {
            Assert.Contains("pdfsplitter inputfile [/output outputfolder]", Run());
            WritePdf("report.pdf", 300000, 300000, 300000, 300000);
            // A help token still wins after a valid input file and limit, and no parts are
            // written.
            Assert.Contains("pdfsplitter inputfile [/output outputfolder]", Run("report.pdf", "/max", "1", "/?"));
            Assert.Equal(new[] { "report.pdf" }, FileNames(Folder));
        }

        [Theory]
        [InlineData("Cannot find output folder 'missing'.", "report.pdf", "/max", "1", "/output", "missing")]
        [InlineData("Maximum file size has to be an integer. Could not convert 'one' to an integer.", "report.pdf", "/max", "one")]
        [InlineData("Cannot find input file 'absent.pdf'.", "absent.pdf", "/max", "1")]
        [InlineData("Can define at most one input file. Input file is already set to 'report.pdf'.", "report.pdf", "report.pdf", "/max", "1")]
        public void ReportsArgumentMistakesAndWritesNothing(string message, params string[] args)
        {
            WritePdf("report.pdf", 300000, 300000, 300000, 300000);

            Assert.Equal(message, Run(args).Trim());
            Assert.Equal(new[] { "report.pdf" }, FileNames(Folder));
        }

        [Fact]
        public void LeavesAFileUnderTheLimitAlone()
        {
            WritePdf("report.pdf", 300000, 300000);

            Run("report.pdf", "/max", "1");

            Assert.Equal(new[] { "report.pdf" }, FileNames(Folder));
        }

        [Fact]
        public void KeepsASinglePageOverTheLimitAloneInItsPart()
        {
            // Page 2 alone passes the 1000000 limit, but it still gets a part of its own, and
            // neither page 1 nor page 3 can join it, so the run gives three one-page parts.
            WritePdf("report.pdf", 100000, 1200000, 100000);

            Run("report.pdf", "/max", "1");

            Assert.Equal(new[] { "report - pagina 1.pdf", "report - pagina 2.pdf", "report - pagina 3.pdf", "report.pdf" }, FileNames(Folder));
            Assert.Equal(new[] { 2 }, PageNumbers(Open("report - pagina 2.pdf")));
        }
    }
}
