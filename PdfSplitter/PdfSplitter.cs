/*
 * Splits a PDF into parts that each stay under a byte limit and saves each part as its own file.
 * Split walks the input's pages in order, and each CreateFilePartialFile call builds one part
 * starting where the last one ended, measuring its size by saving it to memory. Split then
 * advances by that part's page count, so the parts cover every page once, in order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PdfSharpCore.Pdf;
using PdfSharpCore.Pdf.IO;

namespace PdfSplitter
{

    public class PdfSplitter : IDisposable
    {
        /// <summary>
        /// A decimal megabyte, so a 10 MB limit is 10,000,000 bytes rather than 10 × 1,048,576.
        /// </summary>
        private const long _1MB = 1000000;
        private long _maxSize = 10000000;
        private PdfDocument _inputPdfFile;
        private string _fileName;
        /// <summary>
        /// Reset by each Split call and filled with either the input document alone or every saved
        /// part, in page order.
        /// </summary>
        private List<PdfDocument> _generatedPdfFiles;
        public string OutputFolder;
        public bool Verbose;

        public PdfSplitter(string inputPdfFile)
        {
            this._fileName = inputPdfFile;
            // Import mode lets this document's pages be added to the new part documents.
            _inputPdfFile = PdfReader.Open(inputPdfFile, PdfDocumentOpenMode.Import);
            OutputFolder = Path.GetDirectoryName(inputPdfFile);
        }

        public void Split()
        {
            _generatedPdfFiles = new List<PdfDocument>();

            // A file already under the limit is neither split nor saved again, and the input
            // document itself is recorded as the result.
            if (_inputPdfFile.FileSize < _maxSize)
            {
                ShowProgressMessage(String.Format("Bestand '{0}' is al kleiner dan {1} MB.", _fileName, GetMaxFileSizeMB().ToString("0.#")));
                _generatedPdfFiles.Add(_inputPdfFile);
                return;
            }

            // split
            int pageNr = 1;
            while (pageNr <= _inputPdfFile.PageCount)
            {
                PdfDocument part = CreateFilePartialFile(pageNr);
                string partFileName = CreateFileName(pageNr, pageNr + part.PageCount - 1);
                ShowProgressMessage(String.Format("Bezig met opslaan van '{0}'.", partFileName));
                part.Save(Path.Combine(OutputFolder, partFileName));
                _generatedPdfFiles.Add(part);
                pageNr += part.PageCount;
                ShowProgressMessage(String.Format("Bestand '{0}' is opgeslagen.", partFileName));
            }
        }

        private PdfDocument CreateFilePartialFile(int startPage)
        {

            ShowProgressMessage(String.Format("Bezig met maken van nieuw bestand startend met pagina {0}.", startPage));

            PdfDocument doc = new PdfDocument();

            doc.Version = _inputPdfFile.Version;
            doc.Info.Creator = "Ixmemex PDF Splitter";

            int page = startPage;
            // After each added page the whole part is saved into memory again, so the stream
            // length is the real size of the part so far. The loop stops at the first save that
            // reaches the limit, or when the pages run out.
            using (Stream stream = new MemoryStream())
            {
                while (stream.Length < _maxSize && page <= _inputPdfFile.PageCount)
                {
                    doc.AddPage(_inputPdfFile.Pages[page - 1]);
                    stream.SetLength(0);
                    doc.Save(stream);

                    page += 1;
                }

                // The loop leaves page one past the last added page, so this makes it the last
                // page of the part.
                page -= 1;

                // The page that pushed the part over the limit is dropped and becomes the start of
                // the next part. For example, with a 10 MB limit, if pages 1 to 3 save as 9 MB and
                // page 4 raises that to 11 MB, the part keeps pages 1 to 3. A lone page is kept
                // even when it is too large, so with a positive limit each part has at least one
                // page.
                if (doc.PageCount > 1 && stream.Length > _maxSize)
                {
                    doc.Pages.RemoveAt(doc.PageCount - 1);
                    page -= 1;
                }
                else if (stream.Length > _maxSize)
                {
                    ShowProgressMessage(String.Format("WAARSCHUWING: Pagina {0} is groter dan {1} MB.", page, GetMaxFileSizeMB().ToString("0.#")));
                }
            }

            doc.Info.Title = CreateDocumentTitle(startPage, page);

            return doc;
        }

        private string CreateDocumentTitle(int startPage, int endPage)
        {
            string title;

            if (String.IsNullOrWhiteSpace(_inputPdfFile.Info.Title))
            {
                title = Path.GetFileNameWithoutExtension(_fileName);
            }
            else
            {
                title = _inputPdfFile.Info.Title;
            }

            if (endPage == startPage)
            {
                title += String.Format(" - pagina {0}", endPage);
            }
            else
            {
                title += String.Format(" - pagina's {0} t/m {1}", startPage, endPage);
            }

            return title;
        }

        private string CreateFileName(int startPage, int endPage)
        {
            string fileName = Path.GetFileNameWithoutExtension(this._fileName);

            // Page numbers are zero-padded to the digit count of the total page count. For
            // example, 250 pages gives "D3", so a part holding pages 7 to 12 gets "007-012" in its
            // name.
            int intLength = _inputPdfFile.PageCount.ToString().Length;
            string format = String.Format("D{0}", intLength);

            fileName += " - pagina " + startPage.ToString(format);

            if (endPage > startPage)
            {
                fileName += "-" + endPage.ToString(format);
            }

            fileName += ".pdf";

            return fileName;
        }

        public void SetMaxFileSizeMB(int maxSizeMB)
        {
            // Multiplying by the long _1MB widens the product, so 25 gives 25,000,000 bytes.
            _maxSize = maxSizeMB * _1MB;
        }

        public double GetMaxFileSizeMB()
        {
            return (double)_maxSize / _1MB;
        }

        public void Dispose()
        {
            _inputPdfFile.Close();
            _inputPdfFile.Dispose();
        }

        private void ShowProgressMessage(string msg)
        {
            if (!Verbose)
                return;

            Console.WriteLine(msg);
        }
    }
}
