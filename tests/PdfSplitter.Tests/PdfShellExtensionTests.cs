/*
 * Checks the context-menu path end to end: the example host gets the menu for the selected PDF,
 * prints its one entry and clicks it, and the parts must appear beside the input.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace PdfSplitter.Tests
{
    public class PdfShellExtensionTests : TestPdf
    {
        [Fact]
        public void MenuEntrySplitsTheSelectedFileInto10MBPartsBesideIt()
        {
            string input = Path.Combine(Folder, "scan.pdf");
            // Four pages of about 3000000 bytes: pages 1-3 make about 9000000 and fit under
            // 10000000, while adding page 4 would reach about 12000000.
            WritePdf(input, 3000000, 3000000, 3000000, 3000000);

            string output = Run(Assembly.Load("PdfShellExtensionExample"), input);

            Assert.Equal("Splits in bestanden van 10 MB", output.Trim());
            Assert.Equal(new[] { "scan - pagina 1-3.pdf", "scan - pagina 4.pdf", "scan.pdf" }, FileNames(Folder));
            Assert.All(FileNames(Folder).Take(2), name => Assert.True(new FileInfo(name).Length <= 10000000));
        }
    }
}
