using System;
using System.IO;

namespace OBVATOR.Tests
{
    /// <summary>
    /// A temp copy of the sample Edison data folder, deleted on dispose.
    /// </summary>
    public sealed class SampleFolder : IDisposable
    {
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "obvator-" + Guid.NewGuid().ToString("N"));

        public SampleFolder()
        {
            var sample = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample");
            foreach (var file in Directory.GetFiles(sample, "*", SearchOption.AllDirectories))
            {
                var target = System.IO.Path.Combine(Path, file.Substring(sample.Length + 1));
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
        }

        public void Dispose()
        {
            Directory.Delete(Path, true);
        }
    }
}
