/*
 * Exports a PowerPoint file's slides as images through PowerPointUtilities.ExportSlides and writes
 * the outcome as JSON to an output file. Export errors are recorded in that JSON; the exit code
 * reports only argument and write failures.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ExtractPowerPointSlides
{
    static class Program
    {
        /// <summary>
        /// Serialized with its field names as JSON properties; after a failure Slides stays null.
        /// </summary>
        private struct Result
        {
            public Boolean Success;
            public String ErrorMessage;
            public List<PowerPointUtilities.PowerPointUtilities.SlideExtractionInfo> Slides;
        };

        static int Main(string[] args)
        {
            // check the number of parameters
            if (args.Count() != 7)
            {
                Console.WriteLine(String.Format("arg count {0}", args.Count()));
                Console.WriteLine("Usage: powerpoint_file_path target_folder_path temp_folder_path image_type image_width image_height output_file_path");
                return 1;
            }

            // get the file parameter
            var powerPointFilePath = args[0];
            var targetFolderPath = args[1];
            var tempFolderPath = args[2];
            var imageType = args[3];
            var outputFilePath = args[6];

            // result to print
            var result = new Result();

            try
            {
                // Set before parsing, so a bad width or height also turns it false in the catch.
                result.Success = true;
                // Non-numeric text or values beyond the Int16 range (above 32767) throw here.
                var width = Convert.ToInt16(args[4]);
                var height = Convert.ToInt16(args[5]);
                result.Slides = PowerPointUtilities.PowerPointUtilities.ExportSlides(powerPointFilePath, targetFolderPath, tempFolderPath, imageType, width, height);
            }
            catch (Exception ex)
            {
                result.Success = false;
                result.ErrorMessage = ex.Message;
            }

            // convert json to string and output it 
            try
            {
                // An existing file at this path is overwritten.
                using (var writer = new StreamWriter(outputFilePath))
                using (var jsonWriter = new Newtonsoft.Json.JsonTextWriter(writer))
                {
                    var serializer = new Newtonsoft.Json.JsonSerializer();
                    serializer.Serialize(jsonWriter, result);
                }
            }
            catch (Exception ex)
            {
                // No JSON could be written, so the error goes to stderr instead.
                Console.Error.WriteLine(ex.Message);
                return 2;
            }

            // Returned even when export failed; callers must read Success.
            return 0;
        }
    }
}
