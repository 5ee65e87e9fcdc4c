/*
 * Contract for a speed-test client: fetch settings, then measure latency, download and upload
 * against a chosen server, with retry defaults.
 */
using NSpeedTest.Models;

namespace NSpeedTest
{
    public interface ISpeedTestClient
    {
        Settings GetSettings();

        int TestServerLatency(Server server, int retryCount = 3);
        double TestDownloadSpeed(Server server, int simultaniousDownloads = 2, int retryCount = 1);
        double TestUploadSpeed(Server server, int simultaniousUploads = 2, int retryCount = 1);
    }
}
