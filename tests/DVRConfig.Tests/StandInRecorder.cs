using System;
using System.Diagnostics;
using System.IO;

namespace DVRConfig.Tests
{
    /// <summary>
    /// Runs stubs/Recorder on its own loopback address (port 51234, as the program uses) with a
    /// fresh state folder, and stops it on Dispose.
    /// </summary>
    sealed class StandInRecorder : IDisposable
    {
        public readonly string Address;
        public readonly string StateDir;
        private Process process;

        public StandInRecorder()
        {
            Random random = new Random();
            Address = string.Format("127.{0}.{1}.{2}", random.Next(1, 255), random.Next(1, 255), random.Next(1, 255));
            StateDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Start();
        }

        public void Start()
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Recorder.exe");
            ProcessStartInfo info = new ProcessStartInfo("mono", string.Format("\"{0}\" --address {1} --state \"{2}\"", exe, Address, StateDir));
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            process = Process.Start(info);
            string line;
            while ((line = process.StandardOutput.ReadLine()) != null && !line.StartsWith("Recorder listening"))
            {
            }
            // The recorder logs every command; the log is read away so that it never blocks.
            Process started = process;
            new System.Threading.Thread(() => started.StandardOutput.ReadToEnd()) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            if (!process.HasExited)
                process.Kill();
            process.WaitForExit();
        }

        public string ReadState(string name)
        {
            return File.ReadAllText(Path.Combine(StateDir, name));
        }

        public void Dispose()
        {
            Stop();
            Directory.Delete(StateDir, true);
        }
    }
}
