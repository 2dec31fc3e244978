/*
 * Runs a Java runtime bundled in the app package on a preview class to turn an input file into an
 * output file. Both methods resolve java.exe under Java\jre\bin in the install folder and start it
 * from Java\root, so the relative classpath .\lib\* resolves there. Arguments go through
 * ArgumentList, which quotes each one separately. Only standard error is captured, and the method
 * then waits for the process to exit. Each method returns the stderr text with the exit code, or
 * the exception text with 108 when anything throws. RunJarAsync passes more positional arguments
 * than UpdateJarAsync.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Windows.ApplicationModel;

namespace ShowWinUI.JavaUtils
{
    public class JavaExecutor
    {
        public static async Task<(string output, int exitCode)> RunJarAsync(string inputFilePath, string outPutFilePath,string nameParam, bool IsJson, string passwordParam,string temdirectory)
        {
            try
            {
                string jreFolderPath = Path.Combine(Package.Current.InstalledLocation.Path, "Java", "jre");
                string javaFolder = Path.Combine(Package.Current.InstalledLocation.Path, "Java");
                string javaExePath = Path.Combine(jreFolderPath, "bin", "java.exe");
                string rootPath = Path.Combine(javaFolder, "root");
                string format = "PROTO;";
                if (IsJson)
                {
                    format = "JSON";
                }
                else
                {
                    format = "PROTO";
                }
                string product = "ZSLIDES";
                // Order is fixed: classpath, main class, then input, output, temp directory, name,
                // format and product. Null inputs become empty strings so each value keeps its
                // position.
                var arguments = new List<string>
                {
                    "-cp", ".\\lib\\*", "com.evdeza.show.server.preview.MobilePreview",
                    inputFilePath ?? string.Empty, outPutFilePath ?? string.Empty, temdirectory ?? string.Empty,
                    nameParam ?? string.Empty, format, product
                };

                // The password becomes an extra trailing argument after the product, and only when
                // it is non-empty. Otherwise it is left out entirely rather than sent as an empty
                // slot.
                if (!(String.IsNullOrEmpty(passwordParam)))
                {
                    arguments.Add(passwordParam);
                }

                // Standard output is not redirected and so is never captured. Only standard error
                // comes back to the caller.
                var processInfo = new ProcessStartInfo
                {
                    FileName = javaExePath,
                    WorkingDirectory = rootPath,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    RedirectStandardOutput = false,
                    RedirectStandardError = true
                };
                foreach (var argument in arguments)
                {
                    processInfo.ArgumentList.Add(argument);
                }

                using var process = new Process { StartInfo = processInfo };
                process.Start();

                // The stderr read starts before waiting for exit. Awaiting exit first could stall
                // if the child blocks writing to a full stderr pipe.
                var errorTask = process.StandardError.ReadToEndAsync();
                await process.WaitForExitAsync();
                var error = await errorTask;

                // The first item is stderr, not stdout, and may be empty even when the exit code
                // is 0.
                return (error, process.ExitCode);
            }
            catch (Exception ex)
            {
                // Any failure, such as no package identity or no java.exe to launch, is reported
                // as the exception text with exit code 108. That code can also be returned by Java
                // itself.
                return ($"{ex.ToString()}", 108);
            }
        }

        /// <summary>
        /// Follows the same launch steps as RunJarAsync but passes only the input and output paths
        /// after the main class.
        /// </summary>
        public static async Task<(string output, int exitCode)> UpdateJarAsync(string inputFilePath, string outPutFilePath)
        {
            try
            {
                string jreFolderPath = Path.Combine(Package.Current.InstalledLocation.Path, "Java", "jre");
                string javaFolder = Path.Combine(Package.Current.InstalledLocation.Path, "Java");
                string javaExePath = Path.Combine(jreFolderPath, "bin", "java.exe");
                string rootPath = Path.Combine(javaFolder, "root");
                var arguments = new List<string>
                {
                    "-cp", ".\\lib\\*", "com.evdeza.show.server.preview.MobilePreview",
                    inputFilePath ?? string.Empty, outPutFilePath ?? string.Empty
                };

                var processInfo = new ProcessStartInfo
                {
                    FileName = javaExePath,
                    WorkingDirectory = rootPath,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    RedirectStandardOutput = false,
                    RedirectStandardError = true
                };
                foreach (var argument in arguments)
                {
                    processInfo.ArgumentList.Add(argument);
                }

                using var process = new Process { StartInfo = processInfo };
                process.Start();
                var errorTask = process.StandardError.ReadToEndAsync();
                await process.WaitForExitAsync();
                var error = await errorTask;

                return (error, process.ExitCode);
            }
            catch (Exception ex)
            {
                return ($"{ex.ToString()}", 108);
            }
        }


    }
}
