/*
 * Command-line exerciser for ConfigurationCacheManager, KCTestInternetConnectionManager and
 * KCWebAPIManager: the first argument picks the call and the rest supply its inputs. Every cache
 * call gets the same no-encryption flag and attempt limits, and every Web API address is built
 * from one base URL.
 */
using System;
using GalrolixExperienceIndex.Code;
using LanlaLin.Code;

namespace LanlaLin.Example
{
    /// <summary>
    /// One command per public call of the library; each prints what comes back.
    /// </summary>
    static class Program
    {
        // The cache key is withheld from the source, so the cache is kept unencrypted, as the
        // app's FORDEV_NOENCRYPT setting does.
        const string ForDevNoEncrypt = "true";
        /// <summary>
        /// Ten minutes and three attempts are passed unchanged to every cache call that takes an
        /// attempt window or an attempt limit.
        /// </summary>
        const int RangeMinutesAttempt = 10;
        const int MaxIncorrectAttempts = 3;

        static int Main(string[] args)
        {
            // WEBAPI_URL replaces the local default. The strings key, kei and info are appended
            // directly, so the base must end with a slash.
            string api = Environment.GetEnvironmentVariable("WEBAPI_URL") ?? "http://localhost:8765/KCWebAPI/api/";
            // With no arguments the command is empty, and it reaches the usage message.
            switch (args.Length > 0 ? args[0] : string.Empty)
            {
                // The when guard needs exactly four arguments after kei; any other count falls
                // through to usage.
                case "kei" when args.Length == 5:
                    Console.WriteLine(ConfigurationCacheManager.GetKeiValuebyUserNameOfficeToday(args[1], args[2], args[3], args[4],
                        RangeMinutesAttempt, MaxIncorrectAttempts, api + "key", api + "kei", Environment.MachineName, ForDevNoEncrypt));
                    return 0;
                case "token-wrong":
                    ConfigurationCacheManager.SetOneWrongAttemptTokenInCache(ForDevNoEncrypt, MaxIncorrectAttempts);
                    // After one wrong attempt is recorded, control jumps to token-limit, so the
                    // new state is printed.
                    goto case "token-limit";
                case "token-limit":
                    Console.WriteLine(ConfigurationCacheManager.IsMaxAttemptValidToken(ForDevNoEncrypt, RangeMinutesAttempt, MaxIncorrectAttempts) ? "limit reached" : "allowed");
                    return 0;
                case "tv-set" when args.Length == 2:
                    ConfigurationCacheManager.SetCacheFullPathTempTV(args[1], ForDevNoEncrypt);
                    // The path is stored and then read back through tv-get.
                    goto case "tv-get";
                case "tv-get":
                    Console.WriteLine(ConfigurationCacheManager.GetCacheFullPathTempTV(ForDevNoEncrypt));
                    return 0;
                case "cache-check":
                    ConfigurationCacheManager.CheckintegrityCache(ForDevNoEncrypt);
                    Console.WriteLine("cache checked");
                    return 0;
                case "encrypt":
                    ConfigurationCacheManager.EncryptFileXml();
                    Console.WriteLine("cache encrypted");
                    return 0;
                case "internet" when args.Length == 2:
                    Console.WriteLine(KCTestInternetConnectionManager.IsInternetConnected(args[1]) ? "connected" : "not connected");
                    return 0;
                case "webapi":
                    // The info URL is optional. With any count other than one extra argument, the
                    // base plus info is used, and all five queries get the same URL.
                    string info = args.Length == 2 ? args[1] : api + "info";
                    Console.WriteLine("KEI: " + KCWebAPIManager.KEISWITCH_STATUS(info));
                    Console.WriteLine("KLEOSSPEEDTEST: " + KCWebAPIManager.KLEOSSPEEDTESTSWITCH_STATUS(info));
                    Console.WriteLine("Version: " + KCWebAPIManager.WEBAPIVERSION(info));
                    Console.WriteLine("ClientVersion: " + KCWebAPIManager.WEBAPICLIENTVERSION(info));
                    Console.WriteLine("Enabled: " + KCWebAPIManager.IsEnabledWebAPIService(info));
                    return 0;
                default:
                    Console.Error.WriteLine("usage: kei COUNTRY OFFICE USER MACHINEID | token-wrong | token-limit | tv-set PATH | tv-get | cache-check | encrypt | internet URL1;URL2 | webapi [INFOURL]");
                    // Bad usage returns 1, while every handled command returns 0.
                    return 1;
            }
        }
    }
}
