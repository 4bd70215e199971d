/*
 * Runs the FlvEncoder tool as a separate process under mono and checks its exit codes, console
 * messages and output files, then uses the library type directly. A static constructor first makes
 * a four-second test video with ffmpeg in a per-run temporary folder, and ffprobe measures the
 * results.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Ixdario.Tests
{
	public class FlvEncoderTests
	{
		/// <summary>
		/// A new GUID for each run keeps repeated runs from sharing files.
		/// </summary>
		static readonly string folder = Path.Combine(Path.GetTempPath(), "ixdario-flv-" + Guid.NewGuid().ToString("N"));
		static readonly string source = Path.Combine(folder, "source.mp4");

		static FlvEncoderTests()
		{
			Directory.CreateDirectory(folder);
			// The lavfi sources give 4 s of 320x240 video at 25 frames per second plus a sine
			// tone, and -shortest ends the file with the shorter stream, so the durations below
			// are measured against 4 s.
			Assert.Equal(0, Run("ffmpeg", "-v error -f lavfi -i testsrc=duration=4:size=320x240:rate=25 -f lavfi -i sine=duration=4 -shortest \"" + source + "\"").Item1);
		}

		static Tuple<int, string> Run(string program, string arguments)
		{
			ProcessStartInfo start = new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true };
			using (Process process = Process.Start(start))
			{
				// Standard output is read to the end before WaitForExit, so a child that fills the
				// pipe cannot stall while waiting for a reader.
				string output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				return Tuple.Create(process.ExitCode, output);
			}
		}

		static Tuple<int, string> Tool(string arguments)
		{
			return Run("mono", "\"" + typeof(Ixdario.Tools.FlvEncoder.FlvEncoder).Assembly.Location + "\" " + arguments);
		}

		static double Seconds(string file)
		{
			// nw=1:nk=1 drops the section wrapper and key, so ffprobe prints only the number,
			// which is parsed with the invariant culture.
			return double.Parse(Run("ffprobe", "-v error -show_entries format=duration -of default=nw=1:nk=1 \"" + file + "\"").Item2, System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The GUID prefix gives every call a fresh path, and the failure cases rely on this to
		/// name files that do not exist.
		/// </summary>
		static string Temp(string name) { return Path.Combine(folder, Guid.NewGuid().ToString("N") + name); }

		[Fact]
		public void EncodesACutToFlvWithAPreview()
		{
			string flv = Temp(".flv"), jpg = Temp(".jpg");
			Tuple<int, string> run = Tool("/source:" + source + " /flv:" + flv + " /begin:1000 /end:3000 /preview:" + jpg);
			Assert.Equal(0, run.Item1);
			Assert.Contains("FlvEncoder Starts...", run.Item2);
			Assert.Contains("Encode Process finishs!", run.Item2);
			// Begin 1000 ms and end 3000 ms give a 2 s cut, accepted between 1.9 and 2.2 s.
			Assert.InRange(Seconds(flv), 1.9, 2.2);
			Assert.Contains("format_name=flv", Run("ffprobe", "-v error -show_entries format=format_name \"" + flv + "\"").Item2);
			byte[] head = new byte[3];
			using (FileStream s = File.OpenRead(jpg)) s.Read(head, 0, 3);
			// A JPEG file starts with the bytes FF D8 FF.
			Assert.Equal(new byte[] { 0xFF, 0xD8, 0xFF }, head);
		}

		[Fact]
		public void EncodesAsynchronouslyWithProgress()
		{
			string flv = Temp(".flv");
			Tuple<int, string> run = Tool("/source:" + source + " /flv:" + flv + " /begin:0 /end:4000 /async");
			Assert.Equal(0, run.Item1);
			Assert.Contains("-Starts asynchrone encoding", run.Item2);
			Assert.Contains("-Asynchrone encoding progressed : ", run.Item2);
			Assert.Contains("-Asynchrone encoding finishs!", run.Item2);
			Assert.InRange(Seconds(flv), 3.9, 4.2);
		}

		[Fact]
		public void WrongArgumentsAndFailedEncodings()
		{
			Tuple<int, string> few = Tool("/source:" + source);
			// Too few arguments exit with 255 and print the usage; a source that does not exist
			// exits with 254 below.
			Assert.Equal(255, few.Item1);
			Assert.Contains("Arguments : /source:<filename>", few.Item2);
			Assert.Contains("Wrong argument : /size:2", Tool("/source:a /flv:b /begin:0 /end:1 /size:2").Item2);
			Assert.Contains("Can't Parse beginMs : soon", Tool("/source:a /flv:b /begin:soon /end:1").Item2);

			Tuple<int, string> missing = Tool("/source:" + Temp(".mp4") + " /flv:" + Temp(".flv") + " /begin:0 /end:1000");
			Assert.Equal(254, missing.Item1);
			Assert.Contains("Encoding failed.", missing.Item2);
		}

		[Fact]
		public void DurationAndWholeVideoPreviewThroughTheLibrary()
		{
			Assert.InRange(Ixdario.Tools.FlvEncoder.FlvEncoder.GetVideoDuration(source).TotalMilliseconds, 3900, 4100);
			Assert.Throws<ArgumentException>(() => Ixdario.Tools.FlvEncoder.FlvEncoder.GetVideoDuration(Temp(".mp4")));

			// EndMs keeps its default of -1: the preview comes from the middle of the whole video.
			string jpg = Temp(".jpg");
			using (Ixdario.Tools.FlvEncoder.FlvEncoder encoder = new Ixdario.Tools.FlvEncoder.FlvEncoder(source))
			{
				Assert.Equal(-1, encoder.EndMs);
				encoder.CreatePreview(jpg);
				Assert.True(new FileInfo(jpg).Length > 0);
				Assert.Throws<ArgumentException>(() => encoder.CreatePreview(jpg));
				string whole = Temp(".flv");
				// With EndMs still at -1, the whole 4 s video is encoded.
				encoder.Encode(false, whole);
				Assert.InRange(Seconds(whole), 3.9, 4.2);
				encoder.BeginMs = 10;
				encoder.EndMs = 5;
				// A begin after the end is rejected with ArgumentException.
				Assert.Throws<ArgumentException>(() => encoder.Encode(false, Temp(".flv")));
			}
		}
	}
}
