using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using SkiaSharp;

namespace MyAccounts.Tests
{
    // Runs the built app as the README's start command does, on a phone of its own: a fresh isolated storage that
    // stays across the runs of one test, so that each run is a start of the app.
    sealed class Phone : IDisposable
    {
        public readonly string Folder = Directory.CreateTempSubdirectory("myaccounts").FullName;

        // All that the app printed; the commands are echoed as "> command".
        public string Run(params string[] lines)
        {
            var start = new ProcessStartInfo("dotnet", "MyAccounts.dll")
            {
                WorkingDirectory = AppContext.BaseDirectory,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                StandardInputEncoding = new UTF8Encoding(false),
                StandardOutputEncoding = Encoding.UTF8,
            };
            start.Environment["XDG_DATA_HOME"] = Folder;
            using var process = Process.Start(start);
            process.StandardInput.Write(string.Concat(lines.Select(line => line + "\n")));
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output;
        }

        // What the screen shows after the last command.
        public static string Last(string output) => output.Substring(output.LastIndexOf("\n> ", StringComparison.Ordinal) + 1);

        // The files in the app's isolated storage, by name.
        public string[] Stored() => Directory.GetFiles(Path.Combine(Folder, "IsolatedStorage"), "*", SearchOption.AllDirectories);

        public string Settings() => File.ReadAllText(Stored().Single(file => file.EndsWith("MyAccounts.xml")));

        public string Photo(int width, int height)
        {
            string path = Path.Combine(Folder, width + "x" + height + ".png");
            using var bitmap = new SKBitmap(width, height);
            bitmap.Erase(SKColors.SteelBlue);
            using var file = File.Create(path);
            bitmap.Encode(file, SKEncodedImageFormat.Png, 100);
            return path;
        }

        public void Dispose() => Directory.Delete(Folder, true);
    }
}
