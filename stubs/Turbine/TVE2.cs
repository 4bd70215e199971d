/*
 * STAND-IN for the Turbine video encoder component (TVE2), a commercial encoder that can't be had
 * here. Only the members that FlvEncoder calls, each handing on to Debian's ffmpeg and ffprobe, run
 * as processes, and answering from what they did. Key1 and Key2 are kept; there is nothing to
 * unlock here.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace Turbine
{
    public class TVE2 : Component
    {
        string infoFile;
        double infoDurationMs;
        string outputFile;
        Process encoding;
        double encodeDurationMs;
        double encodedMs;
        int encodeResult;

        public int Key1 { get; set; }
        public int Key2 { get; set; }
        public string OutputFormat { get; set; }
        public int VideoWidth { get; set; }
        public int VideoHeight { get; set; }

        public void Reset()
        {
            CancelEncoding();
            OutputFormat = null;
            VideoWidth = VideoHeight = 0;
            outputFile = null;
            encodeResult = 0;
        }

        public void SetOutputFile(string fileName)
        {
            outputFile = fileName;
        }

        #region Information

        /// <summary>Opens the file for information: false when ffprobe can't read its duration.</summary>
        public bool InfoOpen(string fileName)
        {
            string output;
            double seconds;
            if (Run("ffprobe", Quote("-v", "error", "-show_entries", "format=duration", "-of", "default=nw=1:nk=1", fileName), out output) == 0
                && double.TryParse(output.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
            {
                infoFile = fileName;
                infoDurationMs = seconds * 1000;
                return true;
            }
            return false;
        }

        /// <summary>A number about the open file: "totalDurationMs" is its duration in milliseconds.</summary>
        public double InfoGet(string name)
        {
            if (infoFile != null && name == "totalDurationMs")
                return infoDurationMs;
            return 0;
        }

        /// <summary>Saves the frame at that time of the source as a JPEG of that quality (0 to 100).</summary>
        public bool InfoSaveProcessedFrame(int frameTimeMs, string fileName, int quality)
        {
            string source = infoFile ?? lastSource;
            if (source == null)
                return false;
            // ffmpeg's JPEG scale runs from 2 (best) to 31.
            int scale = Math.Max(2, Math.Min(31, 31 - quality * 29 / 100));
            string ignored;
            return Run("ffmpeg", Quote("-y", "-v", "error", "-ss", Seconds(frameTimeMs), "-i", source, "-frames:v", "1", "-q:v", scale.ToString(CultureInfo.InvariantCulture), "-f", "image2", fileName), out ignored) == 0
                && File.Exists(fileName);
        }

        public void InfoClose()
        {
            infoFile = null;
            infoDurationMs = 0;
        }

        #endregion

        #region Encoding

        string lastSource;

        /// <summary>Encodes the cut from beginMs to endMs of the source into the output file, waiting for it.</summary>
        public bool Encode(string sourceFileName, int beginMs, int endMs, bool withAudio)
        {
            string ignored;
            lastSource = sourceFileName;
            return Run("ffmpeg", EncodeArguments(sourceFileName, beginMs, endMs, withAudio, false), out ignored) == 0;
        }

        /// <summary>The output is complete once ffmpeg has ended; true when it is there.</summary>
        public bool EncodeFlush()
        {
            return outputFile != null && File.Exists(outputFile);
        }

        /// <summary>Starts encoding the cut in the background; EncodeAsyncPercentage follows ffmpeg's progress.</summary>
        public bool EncodeAsync(string sourceFileName, int beginMs, int endMs, bool withAudio)
        {
            if (EncodeAsyncIsEncoding)
                return false;
            lastSource = sourceFileName;
            encodeDurationMs = endMs - beginMs;
            encodedMs = 0;
            encodeResult = -1;
            try
            {
                encoding = Start("ffmpeg", EncodeArguments(sourceFileName, beginMs, endMs, withAudio, true), true);
            }
            catch (Exception)
            {
                return false;
            }
            encoding.OutputDataReceived += (s, e) =>
            {
                // -progress writes key=value lines; out_time_ms is in microseconds.
                long microseconds;
                if (e.Data != null && e.Data.StartsWith("out_time_ms=") && long.TryParse(e.Data.Substring(12), out microseconds))
                    encodedMs = microseconds / 1000.0;
            };
            encoding.EnableRaisingEvents = true;
            encoding.Exited += (s, e) => encodeResult = ((Process)s).ExitCode;
            encoding.BeginOutputReadLine();
            return true;
        }

        public bool EncodeAsyncIsEncoding
        {
            get { return encoding != null && !encoding.HasExited; }
        }

        public double EncodeAsyncPercentage
        {
            get
            {
                if (encoding != null && encoding.HasExited)
                    return encodeResult == 0 ? 100 : 0;
                return encodeDurationMs <= 0 ? 0 : Math.Min(100, 100 * encodedMs / encodeDurationMs);
            }
        }

        /// <summary>0 when the last asynchronous encoding succeeded.</summary>
        public int EncodeAsyncResult
        {
            get
            {
                if (encoding != null)
                    encoding.WaitForExit();
                return encodeResult;
            }
        }

        public void EncodeAsyncAbort()
        {
            CancelEncoding();
        }

        #endregion

        void CancelEncoding()
        {
            if (EncodeAsyncIsEncoding)
            {
                encoding.Kill();
                encoding.WaitForExit();
            }
        }

        string EncodeArguments(string source, int beginMs, int endMs, bool withAudio, bool progress)
        {
            string size = string.Format(CultureInfo.InvariantCulture, "{0}x{1}", VideoWidth > 0 ? VideoWidth : 400, VideoHeight > 0 ? VideoHeight : 300);
            return Quote("-y", "-v", "error", "-nostdin") + (progress ? " -progress pipe:1" : "")
                + " " + Quote("-ss", Seconds(beginMs), "-i", source, "-t", Seconds(endMs - beginMs), "-s", size,
                    "-f", (OutputFormat ?? "FLV").ToLowerInvariant(), "-ar", "44100")
                + (withAudio ? "" : " -an") + " " + Quote(outputFile);
        }

        static string Seconds(int ms)
        {
            return (ms / 1000.0).ToString("0.000", CultureInfo.InvariantCulture);
        }

        static string Quote(params string[] args)
        {
            return string.Join(" ", Array.ConvertAll(args, a => "\"" + a.Replace("\"", "\\\"") + "\""));
        }

        static Process Start(string program, string arguments, bool redirect)
        {
            ProcessStartInfo start = new ProcessStartInfo(program, arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = redirect,
                RedirectStandardError = false,
                CreateNoWindow = true,
            };
            return Process.Start(start);
        }

        static int Run(string program, string arguments, out string output)
        {
            try
            {
                using (Process process = Start(program, arguments, true))
                {
                    output = process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                    return process.ExitCode;
                }
            }
            catch (Exception)
            {
                output = string.Empty;
                return -1;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                CancelEncoding();
            base.Dispose(disposing);
        }
    }
}
