/*
 * Decides whether the connection meets configured minimum download and upload speeds by measuring
 * against Galrolix test endpoints through KCWebAPIManager. IsMinimumSpeedTest is the entry point:
 * it builds a result via GetInfoResultSpeedTestGalrolix, keeps it in the static
 * CurrentInfoResultSpeedTestGalrolix and combines its two pass flags. Before measuring,
 * ConfigurationCacheManager is asked whether a cached result is still within the allowed minutes.
 * Only when it is not are the download and upload tests run and the new result written back to the
 * cache. Errors are logged rather than thrown, so callers receive false or a partly filled result.
 */
using log4net;
using System;
using System.ComponentModel;

namespace LanlaLin.Code
{
    public class KcGalrolixSpeedTestManager
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(KcGalrolixSpeedTestManager));
        /// <summary>
        /// Last result produced by IsMinimumSpeedTest, shared statically so other code can read the
        /// measured speeds after a check; it stays null until the first call and keeps its previous
        /// value if a call throws before assignment.
        /// </summary>
        public static InfoResultSpeedTest CurrentInfoResultSpeedTestGalrolix = null;
        public static BackgroundWorker BackgroundWorker { get; set; }
        public static int BackgroundWorkerInitSize { get; set; }

       

        public static bool IsMinimumSpeedTest(
            string urlGetKeyWebApi,
            string urlHostGalrolixServiceTestDownload,
            string urlHostGalrolixServiceTestUpload,
            int preGalrolixSpeedDownloadSize,
            int preGalrolixSpeedUploadSize,
            int preSpeedTestTimeout,
            int preGalrolixSpeedDownloadMin,
            int preGalrolixSpeedUploadMin,
            int numberMinutesCacheSpeedTest,
            string machineName,
            string machineId,
            string forDevNoEncrypt)
        {
            bool result = false;

            try
            {
                CurrentInfoResultSpeedTestGalrolix = GetInfoResultSpeedTestGalrolix(urlGetKeyWebApi, urlHostGalrolixServiceTestDownload, urlHostGalrolixServiceTestUpload,
                                                                                    preGalrolixSpeedDownloadSize,preGalrolixSpeedUploadSize,
                                                                                    preSpeedTestTimeout, preGalrolixSpeedDownloadMin, preGalrolixSpeedUploadMin,
                                                                                        numberMinutesCacheSpeedTest, machineName, machineId, forDevNoEncrypt);
                // The non-short-circuit & evaluates both flags; the check passes only when
                // download and upload each meet their minimum.
                result = CurrentInfoResultSpeedTestGalrolix.IsSpeedDownloadOk & CurrentInfoResultSpeedTestGalrolix.IsSpeedUploadOk;
            }
            catch (Exception ex)
            {
                // Any failure makes the check report false rather than propagating to the caller.
                logger.Error(ex);
            }

            return result;
        }

       

        private static InfoResultSpeedTest GetInfoResultSpeedTestGalrolix(
            string urlGetKeyWebApi,
            string urlHostGalrolixServiceTestDownload,
            string urlHostGalrolixServiceTestUpload,
            int preGalrolixSpeedDownloadSize,
            int preGalrolixSpeedUploadSize,
            int preSpeedTestTimeout,
            int preGalrolixSpeedDownloadMin,
            int preGalrolixSpeedUploadMin,
            int numberMinutesCacheSpeedTest,
            string machineName,
            string machineId,
            string forDevNoEncrypt)
        {
            // The timeout is read as seconds, so 30 gives a 30-second limit shared by the download
            // and upload requests.
            TimeSpan timeSpan = new TimeSpan(0, 0, preSpeedTestTimeout);
            InfoResultSpeedTest infoResultSpeedTestGalrolix = new InfoResultSpeedTest("Speed Test Services Galrolix");

            try
            {
                // Minimums are set before the cache check, so the returned object carries the
                // current thresholds even when the cache branch returns early.
                infoResultSpeedTestGalrolix.MIN_DOWNLOAD = preGalrolixSpeedDownloadMin;
                infoResultSpeedTestGalrolix.MIN_UPLOAD = preGalrolixSpeedUploadMin;

                // The check receives the new object and the cache lifetime in minutes; when it
                // reports true, the object is returned without running any test or rewriting the
                // cache.
                if (CacheNotObsoleteInfoSpeedTestGalrolix(infoResultSpeedTestGalrolix, numberMinutesCacheSpeedTest, forDevNoEncrypt))
                    return infoResultSpeedTestGalrolix;

                #region DOWNLOAD
                try
                {
                    // Each direction sits in its own try, so a failed download measurement still
                    // lets the upload run; a failed side keeps the value the constructor gave it.
                    infoResultSpeedTestGalrolix.DownloadSpeed = KCWebAPIManager.GetDownlodSpeedofGalrolix(
                                                                urlGetKeyWebApi,
                                                                urlHostGalrolixServiceTestDownload,
                                                                timeSpan,
                                                                preGalrolixSpeedDownloadSize,
                                                                machineName,
                                                                machineId);
                }
                catch (Exception internalException)
                {
                    logger.Error(internalException);
                }
                #endregion

                #region UPLOAD
                try
                {
                    infoResultSpeedTestGalrolix.UploadSpeed = KCWebAPIManager.GetUploadSpeedOfGalrolix(
                                                            urlGetKeyWebApi,
                                                            urlHostGalrolixServiceTestUpload,
                                                            timeSpan,
                                                            preGalrolixSpeedUploadSize,
                                                            machineName,
                                                            machineId);
                }
                catch (Exception internalException)
                {
                    logger.Error(internalException);
                }
                #endregion

                // Written to the cache even when one or both measurements failed.
                SetCacheInfoResultSpeedTestGalrolix(infoResultSpeedTestGalrolix, forDevNoEncrypt);

            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }

            return infoResultSpeedTestGalrolix;
        }

        

      
        private static void SetCacheInfoResultSpeedTestGalrolix(InfoResultSpeedTest infoResultSpeedTestGalrolix, string forDevNoEncrypt)
        {
            ConfigurationCacheManager.SetCacheInfoResultSpeedTestGalrolix(infoResultSpeedTestGalrolix, forDevNoEncrypt);
        }

        public static bool CacheNotObsoleteInfoSpeedTestGalrolix(InfoResultSpeedTest obj, int numberMinutesCacheSpeedTest, string forDevNoEncrypt)
        {
            // Arguments are passed as object, flag, minutes, which differs from the order this
            // method receives them in.
            bool result = ConfigurationCacheManager.CacheNotObsoleteInfoSpeedTestGalrolix(obj, forDevNoEncrypt, numberMinutesCacheSpeedTest);
            return result;
        }

     
    }
}
