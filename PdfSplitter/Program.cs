/*
 * Command-line entry point that reads an input file, an optional output folder, a size limit and a
 * verbosity flag, checks them and passes them to PdfSplitter, which splits and saves the file. Any
 * invalid value prints a message and ends the run before any splitting starts.
 */
using System;
using System.IO;
using System.Linq;

namespace PdfSplitter
{
    class Program
    {
        static void Main(string[] args)
        {
            // Help is shown when any argument exactly matches one of these tokens, wherever it
            // appears, so "input.pdf /?" only prints help.
            if (args == null || args.Length == 0 || args.Contains("help") || args.Contains("?") || args.Contains("/h") || args.Contains("/help") || args.Contains("/?") || args.Contains("-h") || args.Contains("--help") || args.Contains("-?"))
            {
                PrintHelp();
                return;
            }

            string inputPdfFile = null;
            string outputFolder = null;
            int maxSizeMB = 0;
            bool verbose = false;

            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i];

                // Arguments starting with "/" are options, and anything else is taken as the input
                // file.
                if (arg.StartsWith("/"))
                {
                    // /output and /max take their value from the next argument, which is then
                    // skipped by advancing i. Without a following argument, or with an unknown
                    // option name, the argument is ignored.
                    bool havePeekAhead = i + 1 < args.Length;

                    string peekAhead = null;
                    if (havePeekAhead)
                    {
                        peekAhead = args[i + 1];
                    }

                    if (arg == "/output" && havePeekAhead)
                    {
                        outputFolder = peekAhead;
                        // The folder must already exist, because it is not created here.
                        if (!Directory.Exists(outputFolder))
                        {
                            Console.WriteLine($"Cannot find output folder '{outputFolder}'.");
                            return;
                        }
                        i += 1;
                    }
                    else if (arg == "/max" && havePeekAhead)
                    {
                        // A failed parse sets maxSizeMB to 0, but the run ends here anyway.
                        if (!Int32.TryParse(peekAhead, out maxSizeMB))
                        {
                            Console.WriteLine($"Maximum file size has to be an integer. Could not convert '{peekAhead}' to an integer.");
                            return;
                        }
                        i += 1;
                    }
                    else if (arg == "/verbose")
                    {
                        verbose = true;
                    }
                }
                else
                {
                    // Only the first non-option argument is accepted, and a second one ends the
                    // run with a message.
                    if (inputPdfFile == null)
                    {
                        inputPdfFile = arg;

                        if (!File.Exists(inputPdfFile))
                        {
                            Console.WriteLine($"Cannot find input file '{inputPdfFile}'.");
                            return;
                        }
                    }
                    else
                    {
                        Console.WriteLine($"Can define at most one input file. Input file is already set to '{inputPdfFile}'.");
                        return;
                    }
                }
            }

            // Options without an input file also print help.
            if (inputPdfFile == null)
            {
                PrintHelp();
                return;
            }

            if (outputFolder == null)
            {
                // By default the parts are written next to the input file, the same default the
                // PdfSplitter constructor sets.
                outputFolder = Path.GetDirectoryName(inputPdfFile);
            }

            // Zero or less stands for "not given", so "/max 0" or a negative size also yields the
            // 10 MB default.
            if (maxSizeMB <= 0)
            {
                maxSizeMB = 10;
            }

            // These settings are applied before Split, which reads the folder, the flag and the
            // limit when it runs.
            PdfSplitter splitter = new PdfSplitter(inputPdfFile) { OutputFolder = outputFolder, Verbose = verbose };
            splitter.SetMaxFileSizeMB(maxSizeMB);
            splitter.Split();
        }

        /// <summary>
        /// Prints the usage text in Dutch and English.
        /// </summary>
        private static void PrintHelp()
        {
            Console.WriteLine(@"pdfsplitter inputfile [/output outputfolder] [/max maxfilesize] [/verbose]

 inputfile    Invoerbestand, het pdf-bestand dat gesplitst moet gaan worden.
              Input file, the PDF file that has to be split.
 /output      Definieer een map voor de uitvoer. Standaard is dezelfde map als het invoerbestand.
              Set a folder for the output. Default is the same folder as the input file.
 /max         Maximale grootte van de uitvoerbestanden in decimale MB. Standaard is 10 MB.
              Maximum file size of the output in decimal MB. Default is 10 MB.
/verbose      Toon voortgang.
              Show progress.
");
        }
    }
}
