/*
 * Holds one named speed test's measured download and upload speeds with integer minimums, and
 * reports whether each speed meets its minimum.
 */
namespace LanlaLin.Code
{
    using System;
    public class InfoResultSpeedTest
    {
        public InfoResultSpeedTest(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public DateTime TestDateTime { get; set; }

        public double DownloadSpeed { get; set; }

        public double UploadSpeed { get; set; }

        public int MIN_DOWNLOAD { get; set; }

        public int MIN_UPLOAD { get; set; }

        public DateTime? DateTimeCached { get; set; }

        /// <summary>
        /// The comparison is inclusive, so a speed equal to MIN_DOWNLOAD passes; with the default
        /// minimum of zero, any non-negative speed passes.
        /// </summary>
        public bool IsSpeedDownloadOk
        {
            get
            {
                return DownloadSpeed >= MIN_DOWNLOAD;
            }
        }

        public bool IsSpeedUploadOk
        {
            get
            {
                return UploadSpeed >= MIN_UPLOAD;
            }
        }
    }
}
