using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace PowerPointUtilities
{
    /// <summary>
    /// Exports slides as images: LibreOffice Impress turns the presentation into a PDF and
    /// pdftoppm draws its pages, since PowerPoint does not run on these machines.
    /// </summary>
    public static class PowerPointUtilities
    {
        /// <summary>
        /// One exported slide, as the report lists it.
        /// </summary>
        public class SlideExtractionInfo
        {
            public Int32 SlideNumber;
            public String ImagePath;
        }

        /// <summary>
        /// Writes one image per slide into the target folder and returns them in slide order.
        /// </summary>
        public static List<SlideExtractionInfo> ExportSlides(String powerPointFilePath, String targetFolderPath, String tempFolderPath, String imageType, Int16 width, Int16 height)
        {
            var started = DateTime.UtcNow;
            var name = Path.GetFileNameWithoutExtension(powerPointFilePath);

            // pdftoppm does not make its output folder; soffice makes the temp folder itself
            Directory.CreateDirectory(targetFolderPath);
            Run("soffice", "--headless", "--convert-to", "pdf", "--outdir", tempFolderPath, powerPointFilePath);
            Run("pdftoppm", "-" + imageType, "-scale-to-x", width.ToString(), "-scale-to-y", height.ToString(), Path.Combine(tempFolderPath, name + ".pdf"), Path.Combine(targetFolderPath, name));

            // pdftoppm pads page numbers to one width, so name order is slide order; images
            // left from an earlier run are older than this one and are not listed
            return Directory.GetFiles(targetFolderPath, name + "-*")
                .Where(path => File.GetLastWriteTimeUtc(path) >= started)
                .OrderBy(path => path, StringComparer.Ordinal)
                .Select((path, index) => new SlideExtractionInfo { SlideNumber = index + 1, ImagePath = path })
                .ToList();
        }

        /// <summary>
        /// Runs a program and throws with its error text when it fails.
        /// </summary>
        private static void Run(String fileName, params String[] arguments)
        {
            using (var process = Process.Start(new ProcessStartInfo(fileName, arguments) { RedirectStandardError = true }))
            {
                var error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new Exception(error.Trim());
                }
            }
        }
    }
}
