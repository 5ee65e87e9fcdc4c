/*
 * Keeps a cache file in XML that holds two failed-attempt counters, each with its window start
 * time. It also holds per-user KEI values keyed by office and day, the latest INTERNETSPEED and
 * KLEOSSPEED speed-test results, and a FULLPATHTEMPTV path. Every public method loads the whole
 * document through _GetDocumentXMLKCCache, which first creates and saves a default document when
 * the file is missing, then changes it in memory and writes it back whole through _SaveXmlCache.
 * The forDevNoEncrypt argument picks the storage form on each call: any non-null value means plain
 * XML, and null means the XML text is DES-encrypted and Base64-encoded, so readers and writers of
 * one file must pass the same kind of value. Most errors are logged and swallowed, so callers get
 * default results such as false, -1 or an empty string rather than exceptions.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using log4net;

namespace LanlaLin.Code
{
    /// <summary>
    /// Abstract with only static members, so it is used through the type name; every call reloads
    /// the cache file, so no cache data is kept in memory between calls.
    /// </summary>
    public abstract class ConfigurationCacheManager
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(ConfigurationCacheManager));

        //ENCRYPTION/DECRYPTION

        private static string swanstuker = "<KEY_PLACEHOLDER>";
        /// <summary>
        /// Like swanstuker, stored reversed: both crypto helpers reverse each of these strings
        /// character by character and Base64-decode the result, using swanstuker as the DES key and
        /// this one as the IV; each must decode to 8 bytes or the DES calls throw.
        /// </summary>
        private static string sfinstin = "<IV_PLACEHOLDER>";

        #region "ENCRYPTION/DECRYPTION"

        /// <summary>
        /// Encrypts text with DES, using the decoded swanstuker key and sfinstin IV under the
        /// provider's default CBC mode and PKCS7 padding, and returns the ciphertext as Base64.
        /// Null or empty input yields an empty string, and any failure, such as a key that does not
        /// decode to 8 bytes, is logged and also yields an empty string.
        /// </summary>
        private static string _EncryptString(string sInputString)
        {
            logger.Debug("starting Encrypting");

            string dbInPass = String.Empty;

            if (String.IsNullOrEmpty(sInputString))
                return dbInPass;

            try
            {

                byte[] saltvalue = null;
                byte[] passwordiv = null;

                StringBuilder _key = new StringBuilder();

                // Inserting each character at index 0 reverses the string, so "abc" becomes "cba";
                // _DecryptString repeats the same reversal and the two must stay identical or
                // decryption fails.
                foreach (char c in swanstuker)
                {
                    _key.Insert(0, c);
                }

                StringBuilder _iv = new StringBuilder();

                foreach (char c in sfinstin)
                {
                    _iv.Insert(0, c);
                }

                // Text that is not valid Base64 throws FormatException here, which the catch below
                // logs before returning the empty result.
                saltvalue = Convert.FromBase64String(_key.ToString());
                passwordiv = Convert.FromBase64String(_iv.ToString());

                DESCryptoServiceProvider provider = new DESCryptoServiceProvider();

                MemoryStream mStream = new MemoryStream();

                ICryptoTransform transform = provider.CreateEncryptor(saltvalue, passwordiv);

                CryptoStream cStream = new CryptoStream(mStream, transform, CryptoStreamMode.Write);

                StreamWriter sw = new StreamWriter(cStream);

                // WriteLine appends a line terminator after the text; _DecryptString reads back
                // with ReadLine, which drops it, so the round trip returns only the text up to the
                // first line break.
                sw.WriteLine(sInputString);

                // Closing the writer before ToArray flushes the buffered text and lets the
                // CryptoStream write its final padded block; reading the MemoryStream any earlier
                // would miss that block.
                sw.Close();
                cStream.Close();

                byte[] stringBytes = mStream.ToArray();

                mStream.Close();

                dbInPass = Convert.ToBase64String(stringBytes);

                logger.Debug("finished Encrypting");

            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
            return dbInPass;
        }

        /// <summary>
        /// Reverses _EncryptString: Base64-decodes the input, DES-decrypts it with the same key and
        /// IV, and returns the first line of the plaintext. Empty input, invalid Base64, a wrong
        /// key or bad padding all end in an empty string after logging, which makes a caller's
        /// following LoadXml throw.
        /// </summary>
        private static string _DecryptString(string sInputString)
        {
            logger.Debug("starting Decrypting");

            string s = String.Empty;

            if (String.IsNullOrEmpty(sInputString))
                return s;

            try
            {
                byte[] saltvalue = null;
                byte[] passwordiv = null;

                StringBuilder _key = new StringBuilder();

                // Must produce exactly the same key and IV bytes as the reversal in
                // _EncryptString, or the padding check fails on decryption.
                foreach (char c in swanstuker)
                {
                    _key.Insert(0, c);
                }

                StringBuilder _iv = new StringBuilder();

                foreach (char c in sfinstin)
                {
                    _iv.Insert(0, c);
                }

                saltvalue = Convert.FromBase64String(_key.ToString());
                passwordiv = Convert.FromBase64String(_iv.ToString());

                DESCryptoServiceProvider provider = new DESCryptoServiceProvider();

                // A plain XML file read in encrypted mode fails here because it is not Base64; s
                // then stays empty.
                byte[] stringBytes = Convert.FromBase64String(sInputString);

                MemoryStream mStream = new MemoryStream(stringBytes);

                ICryptoTransform transform = provider.CreateDecryptor(saltvalue, passwordiv);

                CryptoStream cStream = new CryptoStream(mStream, transform, CryptoStreamMode.Read);

                StreamReader sr = new StreamReader(cStream);

                // Only the first line is returned; anything after a line break in the decrypted
                // text is dropped.
                s = sr.ReadLine();

                sr.Close();
                cStream.Close();
                mStream.Close();

                logger.Debug("finished Decrypting");

            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }

            return s;
        }

        #endregion

        /// <summary>
        /// Verify if Maximum of attempts incorrect was incurred
        /// </summary>
        /// <param name="forDevNoEncrypt">Do not encrypt xml file in Dev</param>
        /// <returns>True: Yes is maximum tries of attempt incorrect
        /// false: Permitted</returns>
        public static bool IsMaxWrongAttemptGetKeiAchieved(string forDevNoEncrypt, int rangeNumberMinutesAttempt, int maxNumberIncorrectAttempt)
        {
            bool result = false;
            try
            {
                XmlDocument doc = _GetDocumentXMLKCCache(forDevNoEncrypt);
                // Inverts _IsPossibleAttemptGetKEI on a freshly loaded cache. That helper returns
                // false whenever the root, its attributes or their values are missing or
                // unparsable, so an unreadable cache counts as the limit reached and this returns
                // true.
                result = !_IsPossibleAttemptGetKEI(doc, rangeNumberMinutesAttempt, maxNumberIncorrectAttempt);

            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
            return result;
        }

        /// <summary>
        /// Decides from NUMBERINCORRECTATTEMPTS and the DATETIMEFIRSTINCORRECTATTEMPTS window start
        /// whether another web API call is allowed: after the window any count passes, and inside
        /// it only counts below the maximum. Example with range 10 and max 3: a count of 3 with the
        /// window opened 4 minutes ago gives 4 &lt;= 10 but 3 &lt; 3 is false, so false; the same
        /// count opened 12 minutes ago gives true.
        /// </summary>
        private static bool _IsPossibleAttemptGetKEI(XmlDocument doc, int rangeNumberMinutesAttempt, int maxNumberIncorrectAttempt)
        {
            bool result = false;
            try
            {
                XmlNode tmpXmlNode = doc.DocumentElement;

                if (tmpXmlNode != null)
                {
                    if (tmpXmlNode.Attributes != null)
                    {
                        // The stored text must match "yyyy/MM/dd HH:mm:ss" exactly; every writer
                        // formats with the invariant culture, so the slash separators stay literal
                        // whatever the machine's locale.
                        DateTime firstdateTimeAttempt = DateTime.ParseExact(tmpXmlNode.Attributes["DATETIMEFIRSTINCORRECTATTEMPTS"].Value, "yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
                        // Both times are local; if the clock has moved backwards the span is
                        // negative, which still counts as inside the window.
                        TimeSpan ts = DateTime.Now.Subtract(firstdateTimeAttempt);
                        decimal numTriesIncorrect = Convert.ToDecimal(tmpXmlNode.Attributes["NUMBERINCORRECTATTEMPTS"].Value);
                        double numberMinutes = ts.TotalMinutes;

                        // The range is whole minutes while the span is fractional, so 10.5 minutes
                        // against a range of 10 already falls outside the window.
                        if (numberMinutes <= rangeNumberMinutesAttempt)
                        {
                            if (numTriesIncorrect < maxNumberIncorrectAttempt)
                            {
                                result = true;
                            }
                        }
                        else if (numberMinutes > rangeNumberMinutesAttempt)
                        {
                            result = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
            return result;
        }

        /// <summary>
        /// Records one failed web API call and saves the cache. A count of "0" opens a new window
        /// at now with a count of 1. Otherwise the count grows by one, and when it would pass the
        /// maximum it wraps to 1 and the window restarts. Example with max 3: a stored 3 becomes 4,
        /// and since 4 &gt; 3 it is stored as 1 with a fresh timestamp. While the count stays
        /// within the maximum, the window start is not moved.
        /// </summary>
        private static void _SetNumberIncorrectAttemptKEI(XmlDocument doc, int maxNumberIncorrectAttempts, string forDevNoEncrypt)
        {

            try
            {
                XmlNode tmpXmlNode = doc.DocumentElement;

                // Compares text, so only the exact string "0", as written by the default document
                // and by a successful fetch, opens a new window.
                if (tmpXmlNode.Attributes["NUMBERINCORRECTATTEMPTS"].Value.Equals("0"))
                {
                    tmpXmlNode.Attributes["NUMBERINCORRECTATTEMPTS"].Value = "1";
                    tmpXmlNode.Attributes["DATETIMEFIRSTINCORRECTATTEMPTS"].Value = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
                }
                else
                {
                    decimal tries = Convert.ToDecimal(tmpXmlNode.Attributes["NUMBERINCORRECTATTEMPTS"].Value) + 1;

                    if (tries > maxNumberIncorrectAttempts)
                    {
                        tries = 1;
                        tmpXmlNode.Attributes["DATETIMEFIRSTINCORRECTATTEMPTS"].Value = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
                    }

                    tmpXmlNode.Attributes["NUMBERINCORRECTATTEMPTS"].Value = Convert.ToString(tries);
                }

                _SaveXmlCache(doc, forDevNoEncrypt);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }

        }

        /// <summary>
        /// Returns the cache document, first building and saving the default layout when the file
        /// does not exist. Load errors are logged inside _OpenXmlCache and leave an empty document
        /// whose DocumentElement is null, which callers either check for or hit inside their own
        /// try blocks.
        /// </summary>
        private static XmlDocument _GetDocumentXMLKCCache(string forDevNoEncrypt)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                if (!File.Exists(_FULLPATHCACHEFILENAME))
                {
                    // The declaration is appended to the document before the root element, since
                    // an XML declaration must come first.
                    XmlDeclaration xmlDeclaration = doc.CreateXmlDeclaration("1.0", "utf-8", "yes");

                    // Both counters start at "0" and both window starts at now, so a new cache
                    // allows attempts at once as long as the maximum is above zero.
                    XmlNode rootNode = doc.CreateElement("KC");
                    XmlAttribute rootAttribute = doc.CreateAttribute("NUMBERINCORRECTATTEMPTS");
                    rootAttribute.Value = "0";

                    XmlAttribute rootAttribute2 = doc.CreateAttribute("DATETIMEFIRSTINCORRECTATTEMPTS");
                    rootAttribute2.Value = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);

                    // The attributes ending in 2 form a second, independent counter, used only by
                    // SetOneWrongAttemptTokenInCache and _IsPossibleAttemptValidToken.
                    XmlAttribute rootAttribute3 = doc.CreateAttribute("NUMBERINCORRECTATTEMPTS2");
                    rootAttribute3.Value = "0";

                    XmlAttribute rootAttribute4 = doc.CreateAttribute("DATETIMEFIRSTINCORRECTATTEMPTS2");
                    rootAttribute4.Value = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);

                    if (rootNode.Attributes != null)
                    {
                        rootNode.Attributes.Append(rootAttribute);
                        rootNode.Attributes.Append(rootAttribute2);
                        rootNode.Attributes.Append(rootAttribute3);
                        rootNode.Attributes.Append(rootAttribute4);
                    }

                    // USERSKEI must stay the first child of KC: GetKeiValuebyUserNameOfficeToday
                    // reaches it through rootNode.FirstChild rather than by name, so any element
                    // placed before it would redirect user lookups and inserts.
                    XmlNode userKeiNode = doc.CreateElement("USERSKEI");

                    doc.AppendChild(xmlDeclaration);
                    // AppendChild returns the node it appended, so USERSKEI is added under KC, not
                    // under the document.
                    doc.AppendChild(rootNode).AppendChild(userKeiNode);

                    //INTERNET SPEED
                    XmlNode internetSpeedNode = doc.CreateElement("INTERNETSPEED");
                    if (doc.DocumentElement != null)
                        doc.DocumentElement.AppendChild(internetSpeedNode);

                    // An empty TESTDATETIME marks that no speed test is cached;
                    // CacheNotObsoleteInfoSpeedTest treats it as not fresh.
                    XmlAttribute internetSpeedAttr = doc.CreateAttribute("TESTDATETIME");
                    internetSpeedAttr.Value = "";

                    if (internetSpeedNode.Attributes != null)
                        internetSpeedNode.Attributes.Append(internetSpeedAttr);

                    XmlNode ipNode = doc.CreateElement("IP");
                    internetSpeedNode.AppendChild(ipNode);

                    XmlNode ispNode = doc.CreateElement("ISP");
                    internetSpeedNode.AppendChild(ispNode);

                    XmlNode ispRatingNode = doc.CreateElement("ISPRATING");
                    internetSpeedNode.AppendChild(ispRatingNode);

                    XmlNode defaultCountryNode = doc.CreateElement("DEFAULTCOUNTRY");
                    internetSpeedNode.AppendChild(defaultCountryNode);

                    XmlNode serverNode = doc.CreateElement("SERVER");
                    internetSpeedNode.AppendChild(serverNode);

                    XmlNode sponsorNode = doc.CreateElement("SPONSOR");
                    internetSpeedNode.AppendChild(sponsorNode);

                    XmlNode latencyNode = doc.CreateElement("LATENCY");
                    internetSpeedNode.AppendChild(latencyNode);

                    XmlNode downLoadSpeedNode = doc.CreateElement("DOWNLOADSPEED");
                    internetSpeedNode.AppendChild(downLoadSpeedNode);

                    XmlNode uploadSpeedNode = doc.CreateElement("UPLOADSPEED");
                    internetSpeedNode.AppendChild(uploadSpeedNode);

                    //GALROLIX SPEED
                    XmlNode GalrolixSpeedNode = doc.CreateElement("KLEOSSPEED");
                    if (doc.DocumentElement != null)
                        doc.DocumentElement.AppendChild(GalrolixSpeedNode);

                    // KLEOSSPEED carries only download and upload values and its own TESTDATETIME,
                    // read and written by the Galrolix methods.
                    XmlAttribute GalrolixSpeedAttr = doc.CreateAttribute("TESTDATETIME");
                    GalrolixSpeedAttr.Value = "";

                    if (GalrolixSpeedNode.Attributes != null)
                        GalrolixSpeedNode.Attributes.Append(GalrolixSpeedAttr);

                    XmlNode GalrolixDownLoadSpeedNode = doc.CreateElement("DOWNLOADSPEED");
                    GalrolixSpeedNode.AppendChild(GalrolixDownLoadSpeedNode);

                    XmlNode GalrolixUploadSpeedNode = doc.CreateElement("UPLOADSPEED");
                    GalrolixSpeedNode.AppendChild(GalrolixUploadSpeedNode);

                    //Cacheing the FULL Path where is the Catalog Field into Temp TV
                    XmlNode fullPathTempTV = doc.CreateElement("FULLPATHTEMPTV");
                    // Appended last, after the speed nodes, which keeps USERSKEI the first child.
                    rootNode.AppendChild(fullPathTempTV);

                    // Saving at once means the file exists for later calls, which then take the
                    // load branch.
                    _SaveXmlCache(doc, forDevNoEncrypt);
                }
                else
                {
                    // Loads in place; the file's form must match forDevNoEncrypt, otherwise the
                    // document stays empty.
                    _OpenXmlCache(doc, forDevNoEncrypt);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
            return doc;
        }

        /// <summary>
        /// Quotes a value as an XPath string literal, which has no escape syntax. It uses single
        /// quotes when the value has none, double quotes when the value has only single quotes, and
        /// otherwise a concat() of pieces. Example: a'b"c becomes concat('a', "'", 'b"c'), with
        /// each apostrophe emitted as its own double-quoted piece.
        /// </summary>
        private static string _XPathLiteral(string value)
        {
            if (!value.Contains("'"))
                return "'" + value + "'";
            if (!value.Contains("\""))
                return "\"" + value + "\"";
            return "concat('" + value.Replace("'", "', \"'\", '") + "')";
        }

        /// <summary>
        /// Get the KEI value by UserName
        /// </summary>
        /// <param name="maxNumberIncorrectAttempt">Max number of tries apply to Call the Webapi to generate Currency keyboard</param>
        /// <returns>
        /// -1: did NOT connect to the Server to get the Keyboard, then use the last available from the machine.
        /// -3: user NOT exist
        /// -1: Incorrect Input Parameters
        /// 5|10|15: user exist and have kei value</returns>
        public static int GetKeiValuebyUserNameOfficeToday(string countryCode, string officeName, string userName, string machineId, int rangeNumberMinutesAttempt, int maxNumberIncorrectAttempt, string urlGetKeyWebApi, string urlHostKei, string machineName, string forDevNoEncrypt)
        {
            // Returns today's KEI value for a user at an office. It takes the value from the cache
            // when an entry for today exists, otherwise from
            // KCWebAPIManager.GetKeiValueByCredentials. A -1 from the API counts one failed
            // attempt; zero or more is stored as a USER entry and resets the failure count; any
            // other negative value is returned without touching the cache. Missing arguments, a
            // reached attempt limit, or an exception before a value is set all return -1.
            int result = -1;

            try
            {
                // urlGetKeyWebApi, urlHostKei and machineName are not checked here and are passed
                // on unchanged.
                if (string.IsNullOrEmpty(countryCode) || string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(officeName) || string.IsNullOrEmpty(machineId))
                    return result;

                // This check reads the cache file on its own; the document used below is loaded
                // again afterwards.
                if (ConfigurationCacheManager.IsMaxWrongAttemptGetKeiAchieved(forDevNoEncrypt, rangeNumberMinutesAttempt, maxNumberIncorrectAttempt))
                    return result;

                XmlDocument doc = _GetDocumentXMLKCCache(forDevNoEncrypt);
                XmlNode rootNode = doc.DocumentElement;

                if (rootNode != null)
                {
                    XmlNodeList xlist = null;
                    // Entries match on upper-cased USERNAME and OFFICE and on DAY equal to today's
                    // date as yyyy/MM/dd, so a cached value serves only the day it was fetched.
                    // The insert below uses the same casing and format, and the two must change
                    // together. With no USERSKEI children, xlist stays null and control goes
                    // straight to the fetch.
                    if (rootNode.FirstChild != null && rootNode.FirstChild.HasChildNodes)
                        xlist = rootNode.FirstChild.SelectNodes("USER[USERNAME = " + _XPathLiteral(userName.ToUpper()) + " and OFFICE = " + _XPathLiteral(officeName.ToUpper()) + "  and DAY='" + DateTime.Now.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture) + "']");

                    //User of the Office exist and already have a Kei's Currency Day Techinition - getting from local Cache for better Performance
                    if (xlist != null)
                    {
                        // Only the first match is used; later duplicates for the same user, office
                        // and day are ignored.
                        XmlNode node = xlist.Item(0);
                        if (node != null)
                        {
                            XmlNode keiValueNode = node.SelectSingleNode("KEIVALUE");
                            // KEIVALUE must parse as Int32; non-numeric text throws before result
                            // changes, so the outer catch returns -1.
                            if (keiValueNode != null)
                                result = Convert.ToInt32(keiValueNode.InnerText);
                        }
                    }

                    //No User neither for this Date was saved - Attemping to get
                    if (result == -1)
                    {
                        // Reached only when the cache gave no value for today.
                        int tempResult = -1;


                        // Same window and count rule as the earlier check, now applied to the
                        // freshly loaded document; when blocked, -1 is returned and the API is not
                        // called.
                        if (!_IsPossibleAttemptGetKEI(doc, rangeNumberMinutesAttempt, maxNumberIncorrectAttempt))
                        {
                            return result;
                        }

                        // Values are lower-cased for the API call, while the cache stores names
                        // upper-cased.
                        tempResult = KCWebAPIManager.GetKeiValueByCredentials(countryCode.ToLower(), officeName.ToLower(), userName.ToLower(), machineId.ToLower(), urlGetKeyWebApi, urlHostKei, machineName);

                        // Only exactly -1 counts as a failed attempt; the counter update saves the
                        // cache itself.
                        if (tempResult == -1)
                        {
                            //COULD NOT CONNET TO THE HOST TO GET THE KEY - Get the last Keyboard saved in this machine
                            _SetNumberIncorrectAttemptKEI(doc, maxNumberIncorrectAttempt, forDevNoEncrypt);
                            result = tempResult;
                        }
                        else if (tempResult >= 0)
                        {
                            //Adding user to the Cache
                            result = tempResult;

                            // The new entry is USER with USERNAME, OFFICE, DAY and KEIVALUE
                            // children, the shape the XPath lookup above reads.
                            XmlNode userNode = doc.CreateElement("USER");

                            XmlNode userNameNode = doc.CreateElement("USERNAME");
                            userNameNode.InnerText = userName.ToUpper();

                            XmlNode officeNameNode = doc.CreateElement("OFFICE");
                            officeNameNode.InnerText = officeName.ToUpper();

                            XmlNode dayNode = doc.CreateElement("DAY");
                            dayNode.InnerText = DateTime.Now.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);

                            XmlNode keiValue = doc.CreateElement("KEIVALUE");
                            keiValue.InnerText = Convert.ToString(result);

                            userNode.AppendChild(userNameNode);
                            userNode.AppendChild(officeNameNode);
                            userNode.AppendChild(dayNode);
                            userNode.AppendChild(keiValue);

                            if (rootNode.FirstChild != null)
                                rootNode.FirstChild.AppendChild(userNode);

                            // A success resets the count to "0" but leaves
                            // DATETIMEFIRSTINCORRECTATTEMPTS unchanged; the next failure sees "0"
                            // and opens a new window.
                            if (rootNode.Attributes != null)
                                rootNode.Attributes["NUMBERINCORRECTATTEMPTS"].Value = "0"; //Restart tries - It was getting to it we can abandon the control - 

                            // One save writes both the new entry and the reset counter.
                            _SaveXmlCache(doc, forDevNoEncrypt);

                        }
                        else if (tempResult <= -1)
                        {
                            //An error has occured up the API KC Host webapi, expected values for this control -1,-5,-7,-10,-15,-20
                            result = tempResult;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
            return result;
        }

        /// <summary>
        /// Builds the cache path inside ProgramPath.SystemLogDir from the executing assembly's
        /// version, giving a name of the form KCCache_v&lt;major.minor.build.revision&gt;.xml. A
        /// build with a different version number therefore reads and writes a different file and
        /// starts from the default document.
        /// </summary>
        private static string _FULLPATHCACHEFILENAME
        {
            get
            {
                string _assemblyVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                string _fileCacheName = $"KCCache_v{_assemblyVersion}.xml";
                return Path.Combine(ProgramPath.SystemLogDir, _fileCacheName);

            }
        }

        /// <param name="obj">If the object is null so is going to be created</param>
        /// <returns>
        /// True: Using Fast Speed Test Cached - Is under defined minutes from Last one
        /// False: Not valid for use Fast Speed Test</returns>
        public static bool CacheNotObsoleteInfoSpeedTest(InfoResultSpeedTestInternet obj, int numberMinutes, string forDevNoEncrypt)
        {
            // Returns true when INTERNETSPEED has a TESTDATETIME no older than numberMinutes, and
            // then copies the cached fields into obj. Example: with numberMinutes 30 and a test
            // saved 20 minutes ago, 20 <= 30 gives true; an empty TESTDATETIME, as in a new cache,
            // gives false.
            bool resultado = false;

            try
            {
                // Checking for the file first keeps this read from creating a default cache file
                // when none exists.
                if (File.Exists(_FULLPATHCACHEFILENAME))
                {
                    XmlDocument doc = _GetDocumentXMLKCCache(forDevNoEncrypt);

                    if (doc.DocumentElement != null)
                    {
                        XmlNode speedTestNode = doc.DocumentElement.SelectSingleNode("INTERNETSPEED");
                        if (speedTestNode != null && speedTestNode.Attributes != null)
                        {
                            if (!string.IsNullOrEmpty(speedTestNode.Attributes["TESTDATETIME"].Value))
                            {
                                DateTime timeSpeedTest = DateTime.ParseExact(speedTestNode.Attributes["TESTDATETIME"].Value, "yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
                                TimeSpan ts = DateTime.Now.Subtract(timeSpeedTest);
                                // Exactly numberMinutes old still counts as fresh, because the
                                // comparison is <=.
                                resultado = ts.TotalMinutes <= numberMinutes;

                                if (resultado)
                                {
                                    if (obj == null) obj = new InfoResultSpeedTestInternet();

                                    XmlNode ipNode = speedTestNode.SelectSingleNode("IP");
                                    if (ipNode != null) obj.IP = ipNode.InnerText;

                                    XmlNode ispNode = speedTestNode.SelectSingleNode("ISP");
                                    if (ispNode != null) obj.ISP = ispNode.InnerText;

                                    XmlNode ispRatingNode = speedTestNode.SelectSingleNode("ISPRATING");
                                    if (ispRatingNode != null) obj.IspRating = ispRatingNode.InnerText;

                                    XmlNode defaultCountryNode = speedTestNode.SelectSingleNode("DEFAULTCOUNTRY");
                                    if (defaultCountryNode != null) obj.DefaultCountry = defaultCountryNode.InnerText;

                                    XmlNode serverNode = speedTestNode.SelectSingleNode("SERVER");
                                    if (serverNode != null) obj.Server = serverNode.InnerText;

                                    XmlNode sponsorNode = speedTestNode.SelectSingleNode("SPONSOR");
                                    if (sponsorNode != null) obj.Sponsor = sponsorNode.InnerText;

                                    XmlNode latencyNode = speedTestNode.SelectSingleNode("LATENCY");
                                    if (latencyNode != null) obj.Latency = latencyNode.InnerText;

                                    XmlNode downLoadSpeedNode = speedTestNode.SelectSingleNode("DOWNLOADSPEED");
                                    if (downLoadSpeedNode != null)
                                    {
                                        // Empty text is skipped, so the property keeps its
                                        // previous value; numbers are parsed with the invariant
                                        // culture to match how SetCacheInfoResultSpeedTestInternet
                                        // writes them.
                                        if (!string.IsNullOrEmpty(downLoadSpeedNode.InnerText)) obj.DownloadSpeed = Convert.ToDouble(downLoadSpeedNode.InnerText, CultureInfo.InvariantCulture);
                                    }

                                    XmlNode uploadSpeedNode = speedTestNode.SelectSingleNode("UPLOADSPEED");
                                    if (uploadSpeedNode != null)
                                    {
                                        if (!string.IsNullOrEmpty(uploadSpeedNode.InnerText)) obj.UploadSpeed = Convert.ToDouble(uploadSpeedNode.InnerText, CultureInfo.InvariantCulture);
                                    }

                                    // DateTimeCached receives the time the test was saved, not the
                                    // time of this read.
                                    obj.DateTimeCached = timeSpeedTest;

                                    logger.Info("Used Cached Info Collected on: " + timeSpeedTest);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }

            return resultado;
        }

        /// <summary>
        /// Stamps INTERNETSPEED with the current time, overwrites its children from obj and saves
        /// the whole document. Each child is looked up by name, so a child missing from the file is
        /// not written. obj is read without a null check, so a null obj ends in the catch with
        /// nothing saved.
        /// </summary>
        public static void SetCacheInfoResultSpeedTestInternet(InfoResultSpeedTestInternet obj, string forDevNoEncrypt)
        {
            try
            {
                XmlDocument doc = _GetDocumentXMLKCCache(forDevNoEncrypt);

                if (doc.DocumentElement != null)
                {
                    XmlNode speedTestNode = doc.DocumentElement.SelectSingleNode("INTERNETSPEED");
                    if (speedTestNode != null && speedTestNode.Attributes != null)
                    {
                        // Same "yyyy/MM/dd HH:mm:ss" invariant format that
                        // CacheNotObsoleteInfoSpeedTest parses exactly.
                        speedTestNode.Attributes["TESTDATETIME"].Value = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
                    }

                    XmlNode ipNode = speedTestNode.SelectSingleNode("IP");
                    if (ipNode != null) ipNode.InnerText = obj.IP;

                    XmlNode ispNode = speedTestNode.SelectSingleNode("ISP");
                    if (ispNode != null) ispNode.InnerText = obj.ISP;

                    XmlNode ispRatingNode = speedTestNode.SelectSingleNode("ISPRATING");
                    if (ispRatingNode != null) ispRatingNode.InnerText = obj.IspRating;

                    XmlNode defaultCountryNode = speedTestNode.SelectSingleNode("DEFAULTCOUNTRY");
                    if (defaultCountryNode != null) defaultCountryNode.InnerText = obj.DefaultCountry;

                    XmlNode serverNode = speedTestNode.SelectSingleNode("SERVER");
                    if (serverNode != null) serverNode.InnerText = obj.Server;

                    XmlNode sponsorNode = speedTestNode.SelectSingleNode("SPONSOR");
                    if (sponsorNode != null) sponsorNode.InnerText = obj.Sponsor;

                    XmlNode latencyNode = speedTestNode.SelectSingleNode("LATENCY");
                    if (latencyNode != null) latencyNode.InnerText = obj.Latency;

                    XmlNode downLoadSpeedNode = speedTestNode.SelectSingleNode("DOWNLOADSPEED");
                    // The invariant culture keeps a dot as the decimal separator, so 12.5 is
                    // stored as "12.5" under any system locale and parses back the same way.
                    if (downLoadSpeedNode != null) downLoadSpeedNode.InnerText = Convert.ToString(obj.DownloadSpeed, CultureInfo.InvariantCulture);

                    XmlNode uploadSpeedNode = speedTestNode.SelectSingleNode("UPLOADSPEED");
                    if (uploadSpeedNode != null) uploadSpeedNode.InnerText = Convert.ToString(obj.UploadSpeed, CultureInfo.InvariantCulture);

                    _SaveXmlCache(doc, forDevNoEncrypt);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
        }

        /// <summary>
        /// Replaces the cache file with the whole document. With a non-null forDevNoEncrypt it is
        /// saved as readable XML; with null, InnerXml, declaration included, is passed through
        /// _EncryptString and the Base64 text is written. A null doc writes nothing, and write
        /// errors are only logged.
        /// </summary>
        private static void _SaveXmlCache(XmlDocument doc, string forDevNoEncrypt)
        {
            try
            {
                if (doc != null)
                {
                    if (forDevNoEncrypt != null)
                    {
                        // Only whether forDevNoEncrypt is null matters; its content is never read.
                        doc.Save(_FULLPATHCACHEFILENAME);
                    }
                    else
                    {
                        // InnerXml carries no added indentation, which keeps the text on one line
                        // for the ReadLine in _DecryptString as long as no node text contains a
                        // line break.
                        string docencrypted = _EncryptString(doc.InnerXml);
                        File.WriteAllText(_FULLPATHCACHEFILENAME, docencrypted);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }

        }

        /// <summary>
        /// Fills the given document in place from the cache file, as plain XML when forDevNoEncrypt
        /// is non-null and as encrypted text otherwise. A file written in the other form fails to
        /// parse; the error is logged and doc stays empty for the caller to detect.
        /// </summary>
        private static void _OpenXmlCache(XmlDocument doc, string forDevNoEncrypt)
        {
            try
            {
                if (doc != null)
                {
                    if (forDevNoEncrypt != null)
                    {
                        doc.Load(_FULLPATHCACHEFILENAME);
                    }
                    else
                    {
                        // If decryption fails, docdecrypted is empty and LoadXml throws, landing
                        // in the catch below.
                        string docdecrypted = _DecryptString(File.ReadAllText(_FULLPATHCACHEFILENAME));
                        doc.LoadXml(docdecrypted);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }

        }

        /// <param name="obj">If the object is null so is going to be created</param>
        /// <returns>
        /// True: Using Fast Speed Test Cached - Is under defined minutes from Last one
        /// False: Not valid for use Fast Speed Test</returns>
        public static bool CacheNotObsoleteInfoSpeedTestGalrolix(InfoResultSpeedTest obj, string forDevNoEncrypt, int numberMinutes)
        {
            // Same freshness rule as CacheNotObsoleteInfoSpeedTest, applied to KLEOSSPEED and
            // copying only download and upload speeds; the parameter order differs, with
            // forDevNoEncrypt before numberMinutes.
            bool resultado = false;

            try
            {
                if (File.Exists(_FULLPATHCACHEFILENAME))
                {
                    XmlDocument doc = _GetDocumentXMLKCCache(forDevNoEncrypt);

                    if (doc.DocumentElement != null)
                    {
                        XmlNode speedTestNode = doc.DocumentElement.SelectSingleNode("KLEOSSPEED");
                        if (speedTestNode != null && speedTestNode.Attributes != null)
                        {
                            if (!string.IsNullOrEmpty(speedTestNode.Attributes["TESTDATETIME"].Value))
                            {
                                DateTime timeSpeedTest = DateTime.ParseExact(speedTestNode.Attributes["TESTDATETIME"].Value, "yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
                                TimeSpan ts = DateTime.Now.Subtract(timeSpeedTest);
                                // Example: numberMinutes 15 and a test stamped 16 minutes ago
                                // gives 16 <= 15 false, so nothing is copied.
                                resultado = ts.TotalMinutes <= numberMinutes;

                                if (resultado)
                                {
                                    if (obj == null) obj = new InfoResultSpeedTest("Speed Test Services Galrolix");

                                    XmlNode downLoadSpeedNode = speedTestNode.SelectSingleNode("DOWNLOADSPEED");
                                    if (downLoadSpeedNode != null)
                                        obj.DownloadSpeed = Convert.ToDouble(downLoadSpeedNode.InnerText, CultureInfo.InvariantCulture);

                                    XmlNode uploadSpeedNode = speedTestNode.SelectSingleNode("UPLOADSPEED");
                                    if (uploadSpeedNode != null)
                                        obj.UploadSpeed = Convert.ToDouble(uploadSpeedNode.InnerText, CultureInfo.InvariantCulture);

                                    obj.DateTimeCached = timeSpeedTest;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }

            return resultado;
        }

        /// <summary>
        /// Counterpart of CacheNotObsoleteInfoSpeedTestGalrolix: stamps KLEOSSPEED with now, stores
        /// obj's download and upload speeds in invariant format, then saves.
        /// </summary>
        public static void SetCacheInfoResultSpeedTestGalrolix(InfoResultSpeedTest obj, string forDevNoEncrypt)
        {
            try
            {
                XmlDocument doc = _GetDocumentXMLKCCache(forDevNoEncrypt);

                if (doc.DocumentElement != null)
                {
                    XmlNode speedTestNode = doc.DocumentElement.SelectSingleNode("KLEOSSPEED");
                    if (speedTestNode != null && speedTestNode.Attributes != null)
                    {
                        speedTestNode.Attributes["TESTDATETIME"].Value = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
                    }

                    XmlNode downLoadSpeedNode = speedTestNode.SelectSingleNode("DOWNLOADSPEED");
                    if (downLoadSpeedNode != null) downLoadSpeedNode.InnerText = Convert.ToString(obj.DownloadSpeed, CultureInfo.InvariantCulture);

                    XmlNode uploadSpeedNode = speedTestNode.SelectSingleNode("UPLOADSPEED");
                    if (uploadSpeedNode != null) uploadSpeedNode.InnerText = Convert.ToString(obj.UploadSpeed, CultureInfo.InvariantCulture);

                    _SaveXmlCache(doc, forDevNoEncrypt);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }


        }

        /// <summary>
        /// Same counting rule as _SetNumberIncorrectAttemptKEI, applied to NUMBERINCORRECTATTEMPTS2
        /// and DATETIMEFIRSTINCORRECTATTEMPTS2 and saved at once. Example with max 5: from "0" the
        /// count goes 1, 2, 3, 4, 5, and the sixth failure wraps to 1 with a new window start. An
        /// unreadable cache gives a null root, which ends in the catch without saving.
        /// </summary>
        public static void SetOneWrongAttemptTokenInCache(string forDevNoEncrypt, int maxNumberIncorrectAttempt2)
        {
            try
            {
                XmlDocument doc = _GetDocumentXMLKCCache(forDevNoEncrypt);
                XmlNode tmpXmlNode = doc.DocumentElement;

                if (tmpXmlNode.Attributes["NUMBERINCORRECTATTEMPTS2"].Value.Equals("0"))
                {
                    tmpXmlNode.Attributes["NUMBERINCORRECTATTEMPTS2"].Value = "1";
                    tmpXmlNode.Attributes["DATETIMEFIRSTINCORRECTATTEMPTS2"].Value = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
                }
                else
                {
                    decimal tries = Convert.ToDecimal(tmpXmlNode.Attributes["NUMBERINCORRECTATTEMPTS2"].Value) + 1;

                    if (tries > maxNumberIncorrectAttempt2)
                    {
                        tries = 1;
                        tmpXmlNode.Attributes["DATETIMEFIRSTINCORRECTATTEMPTS2"].Value = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
                    }

                    tmpXmlNode.Attributes["NUMBERINCORRECTATTEMPTS2"].Value = Convert.ToString(tries);
                }

                _SaveXmlCache(doc, forDevNoEncrypt);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }

        }

        /// <summary>
        /// Inverse of _IsPossibleAttemptValidToken on a freshly loaded cache; true means no more
        /// token attempts are allowed now. Both helpers catch their own errors, so an unreadable
        /// cache returns true rather than throwing.
        /// </summary>
        public static bool IsMaxAttemptValidToken(string forDevNoEncrypt, int rangeMinutesAttempt2, int maxNumberIncorrectAttempt2)
        {
            XmlDocument doc = _GetDocumentXMLKCCache(forDevNoEncrypt);
            return !_IsPossibleAttemptValidToken(doc, rangeMinutesAttempt2, maxNumberIncorrectAttempt2);
        }

        /// <summary>
        /// Same window rule as _IsPossibleAttemptGetKEI over the second counter: after
        /// rangeMinutesAttempt2 minutes from the window start any count passes, and within it only
        /// counts below maxNumberIncorrectAttempt2. Example with range 5 and max 2: a count of 1
        /// two minutes in gives true, and a count of 2 gives false.
        /// </summary>
        private static bool _IsPossibleAttemptValidToken(XmlDocument doc, int rangeMinutesAttempt2, int maxNumberIncorrectAttempt2)
        {
            bool result = false;
            try
            {
                XmlNode tmpXmlNode = doc.DocumentElement;

                if (tmpXmlNode != null)
                {
                    if (tmpXmlNode.Attributes != null)
                    {
                        DateTime firstdateTimeAttempt = DateTime.ParseExact(tmpXmlNode.Attributes["DATETIMEFIRSTINCORRECTATTEMPTS2"].Value, "yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
                        TimeSpan ts = DateTime.Now.Subtract(firstdateTimeAttempt);
                        decimal numTriesIncorrect = Convert.ToDecimal(tmpXmlNode.Attributes["NUMBERINCORRECTATTEMPTS2"].Value);
                        double numberMinutes = ts.TotalMinutes;

                        if (numberMinutes <= rangeMinutesAttempt2)
                        {
                            if (numTriesIncorrect < maxNumberIncorrectAttempt2)
                            {
                                result = true;
                            }
                        }
                        else if (numberMinutes > rangeMinutesAttempt2)
                        {
                            result = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
            return result;
        }

        /// <summary>
        /// Turns an existing plain XML cache file into the encrypted form in place. It parses the
        /// file as XML first, so a file that is already encrypted fails to parse, is logged and
        /// stays untouched. Afterwards readers must pass a null forDevNoEncrypt. It does nothing
        /// when the file is absent.
        /// </summary>
        public static void EncryptFileXml()
        {
            try
            {
                if (File.Exists(_FULLPATHCACHEFILENAME))
                {
                    XmlDocument doc = new XmlDocument();
                    string docdecrypted = File.ReadAllText(_FULLPATHCACHEFILENAME);
                    doc.LoadXml(docdecrypted);

                    string docencrypted = _EncryptString(doc.InnerXml);
                    File.WriteAllText(_FULLPATHCACHEFILENAME, docencrypted);
                }

            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
        }

        //TEMP TV
        public static void SetCacheFullPathTempTV(string fullPathTempTv, string forDevNoEncrypt)
        {
            // Stores the path in FULLPATHTEMPTV and saves; if that element is absent from the
            // loaded document, nothing is written.
            try
            {
                XmlDocument doc = _GetDocumentXMLKCCache(forDevNoEncrypt);

                if (doc.DocumentElement != null)
                {
                    XmlNode fullPathTempTvNode = doc.DocumentElement.SelectSingleNode("FULLPATHTEMPTV");
                    if (fullPathTempTvNode != null)
                    {
                        fullPathTempTvNode.InnerText = fullPathTempTv;
                        _SaveXmlCache(doc, forDevNoEncrypt);
                    }


                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
        }

        /// <summary>
        /// Returns the FULLPATHTEMPTV text, or an empty string when nothing was stored or the cache
        /// cannot be read; loading creates a default cache file if none exists.
        /// </summary>
        public static string GetCacheFullPathTempTV(string forDevNoEncrypt)
        {
            string resultado = string.Empty;
            try
            {
                XmlDocument doc = _GetDocumentXMLKCCache(forDevNoEncrypt);

                if (doc.DocumentElement != null)
                {
                    XmlNode fullPathTempTvNode = doc.DocumentElement.SelectSingleNode("FULLPATHTEMPTV");
                    if (fullPathTempTvNode != null)
                        resultado = fullPathTempTvNode.InnerText;


                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
            return resultado;
        }

        /// <summary>
        /// Checking intregrity of Cache and if it is correct
        /// in case to not to be correct the file Cache will be
        /// removed and a new one will be recreated
        /// </summary>
        public static void CheckintegrityCache(string forDevNoEncrypt)
        {
            // Parses the cache in the form chosen by forDevNoEncrypt. On any failure, including a
            // file written in the other form, it deletes the file and rebuilds the default
            // document, which clears both attempt counters, cached users and speed tests. A
            // missing file is left alone and gets created on the next load.
            if (File.Exists(_FULLPATHCACHEFILENAME))
            {
                logger.Debug(@"Starting Cache file Checks");
                XmlDocument doc = new XmlDocument();

                try
                {
                    if (forDevNoEncrypt != null)
                    {
                        doc.Load(_FULLPATHCACHEFILENAME);
                        logger.Debug(@"Cache file OK and not Encrypted (DEV)");
                    }
                    else
                    {
                        // _DecryptString does not throw; it returns an empty string on failure,
                        // and LoadXml of that empty text raises the exception handled below.
                        string docdecrypted = _DecryptString(File.ReadAllText(_FULLPATHCACHEFILENAME));
                        doc.LoadXml(docdecrypted);
                        logger.Debug(@"Cache file OK");
                    }





                }
                catch (Exception ex)
                {
                    // The delete and rebuild run inside this catch, so an error they raise is not
                    // caught here and reaches the caller.
                    logger.Error(ex);
                    //Delete the File Cache permantentily
                    File.Delete(_FULLPATHCACHEFILENAME);

                    //Recreate the file - because deleted the file Cache
                    _GetDocumentXMLKCCache(forDevNoEncrypt);

                    logger.Debug(@"CheckIntegratyCache() - File CACHE RECREATED : " + _FULLPATHCACHEFILENAME + " " + (forDevNoEncrypt != null ? "NOENCRYPT" : "ENCRYPT"));
                }
            }
        }
    }
}
