namespace AlroRex.Resources.Localizations {
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // via un outil comme ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis exécutez ResGen
    // avec l'option /str une nouvelle fois ou rebuildez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Localizations_it_IT {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Localizations_it_IT() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("AlroRex.Resources.Localizations.Localizations.it-IT", typeof(Localizations_it_IT).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Una verifica è già in corso..
        /// </summary>
        internal static string WindowGalrolixPerformanceMonitor_CHECKINPROGRESS {
            get {
                return ResourceManager.GetString("WindowGalrolixPerformanceMonitor_CHECKINPROGRESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Prerequisiti.
        /// </summary>
        internal static string WindowGalrolixPerformanceMonitor_PREREQUISITES {
            get {
                return ResourceManager.GetString("WindowGalrolixPerformanceMonitor_PREREQUISITES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Suggerimenti per migliorare..
        /// </summary>
        internal static string WindowGalrolixPerformanceMonitor_IMPROVEMENTS {
            get {
                return ResourceManager.GetString("WindowGalrolixPerformanceMonitor_IMPROVEMENTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Test della velocità internet.
        /// </summary>
        internal static string WindowGalrolixPerformanceMonitor_SpinnerText2 {
            get {
                return ResourceManager.GetString("WindowGalrolixPerformanceMonitor_SpinnerText2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à È stata verificata un&apos;interruzione imprevista del Test. Alcune impostazioni potrebbero non venire mostrate correttamente..
        /// </summary>
        internal static string WindowGalrolixPerformanceMonitor_UnexpectedInterruption {
            get {
                return ResourceManager.GetString("WindowGalrolixPerformanceMonitor_UnexpectedInterruption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ulteriori info visualizzabili al passaggio sull&apos;icona «i».
        /// </summary>
        internal static string WindowGalrolixPerformanceMonitor_Details {
            get {
                return ResourceManager.GetString("WindowGalrolixPerformanceMonitor_Details", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Test della velocità della connessione internet.
        /// </summary>
        internal static string WindowGalrolixPerformanceMonitor_INTERNETSPEED {
            get {
                return ResourceManager.GetString("WindowGalrolixPerformanceMonitor_INTERNETSPEED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Testa di nuovo.
        /// </summary>
        internal static string WindowGalrolixPerformanceMonitor_CheckAgain {
            get {
                return ResourceManager.GetString("WindowGalrolixPerformanceMonitor_CheckAgain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Prerequisiti richiesti.
        /// </summary>
        internal static string WindowGalrolixPrerequisites_LabelRecommendedRequi {
            get {
                return ResourceManager.GetString("WindowGalrolixPrerequisites_LabelRecommendedRequi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le tue impostazioni hardware.
        /// </summary>
        internal static string WindowGalrolixPrerequisites_LabelYourComputerSettings {
            get {
                return ResourceManager.GetString("WindowGalrolixPrerequisites_LabelYourComputerSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Sistema Operativo.
        /// </summary>
        internal static string WindowGalrolixPrerequisites_LabelOperatingSystem {
            get {
                return ResourceManager.GetString("WindowGalrolixPrerequisites_LabelOperatingSystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Browser.
        /// </summary>
        internal static string WindowGalrolixPrerequisites_LabelBrowser {
            get {
                return ResourceManager.GetString("WindowGalrolixPrerequisites_LabelBrowser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Office.
        /// </summary>
        internal static string WindowGalrolixPrerequisites_LabelOfficePrograms {
            get {
                return ResourceManager.GetString("WindowGalrolixPrerequisites_LabelOfficePrograms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Risoluzione schermo.
        /// </summary>
        internal static string WindowGalrolixPrerequisites_LabelScreenResolution {
            get {
                return ResourceManager.GetString("WindowGalrolixPrerequisites_LabelScreenResolution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Memoria.
        /// </summary>
        internal static string WindowGalrolixPrerequisites_LabelMemory {
            get {
                return ResourceManager.GetString("WindowGalrolixPrerequisites_LabelMemory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Spazio libero su disco (C:).
        /// </summary>
        internal static string WindowGalrolixPrerequisites_LabelFreeDiskSpace {
            get {
                return ResourceManager.GetString("WindowGalrolixPrerequisites_LabelFreeDiskSpace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Versione WIN64.
        /// </summary>
        internal static string WindowGalrolixPrerequisites_LabelNETVersion {
            get {
                return ResourceManager.GetString("WindowGalrolixPrerequisites_LabelNETVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Minimo richiesto.
        /// </summary>
        internal static string WindowGalrolixSpeedTest_LabelMinimum {
            get {
                return ResourceManager.GetString("WindowGalrolixSpeedTest_LabelMinimum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Testa di nuovo.
        /// </summary>
        internal static string WindowSpeedTest_BtnCheck {
            get {
                return ResourceManager.GetString("WindowSpeedTest_BtnCheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Per ottenere risultati ottimali, ti consigliamo di chiudere le applicazioni inutilizzate prima di effettuare un Test Galrolix..
        /// </summary>
        internal static string WindowGalrolixSpeedTest_LabelConsiderSimNote {
            get {
                return ResourceManager.GetString("WindowGalrolixSpeedTest_LabelConsiderSimNote", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Una verifica è già in corso..
        /// </summary>
        internal static string WindowSpeedTest_CHECKINPROGRESS {
            get {
                return ResourceManager.GetString("WindowSpeedTest_CHECKINPROGRESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Eseguire Test della Velocità di Connessione Internet.
        /// </summary>
        internal static string WindowSpeedTest_Internet {
            get {
                return ResourceManager.GetString("WindowSpeedTest_Internet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Eseguire Test della Velocità di Connessione Galrolix.
        /// </summary>
        internal static string WindowSpeedTest_Galrolix {
            get {
                return ResourceManager.GetString("WindowSpeedTest_Galrolix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Data dell&apos;ultima esecuzione:.
        /// </summary>
        internal static string WindowGalrolixChecker_SpeedTestExecutionDate {
            get {
                return ResourceManager.GetString("WindowGalrolixChecker_SpeedTestExecutionDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Liberare spazio su disco (Spazio su disco libero inferiore al 10%).
        /// </summary>
        internal static string WindowGalrolixSuggestions_ErrorMessageFREEDISKSPACEPERC {
            get {
                return ResourceManager.GetString("WindowGalrolixSuggestions_ErrorMessageFREEDISKSPACEPERC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Tieni aggiornato il tuo sistema operativo (Aggiornamento Software in Preferenze Sistema)..
        /// </summary>
        internal static string WindowGalrolixSuggestions_ErrorMessageKeepUpdatedYourMacOSSystem {
            get {
                return ResourceManager.GetString("WindowGalrolixSuggestions_ErrorMessageKeepUpdatedYourMacOSSystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Utilizza preferibilmente connessione via cavo (Velocità Wi-Fi inferiore a 7 Mb/s)..
        /// </summary>
        internal static string WindowGalrolixSuggestions_ErrorMessageConsiderWired {
            get {
                return ResourceManager.GetString("WindowGalrolixSuggestions_ErrorMessageConsiderWired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Potenzia la memoria Ram del tuo computer (Memoria inferiore a 16 GB)..
        /// </summary>
        internal static string WindowGalrolixSuggestions_ErrorMessageExpandYourMemoryRam {
            get {
                return ResourceManager.GetString("WindowGalrolixSuggestions_ErrorMessageExpandYourMemoryRam", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Installa programma office.
        /// </summary>
        internal static string WindowGalrolixSuggestions_ErrorMessageNoOfficeProgram {
            get {
                return ResourceManager.GetString("WindowGalrolixSuggestions_ErrorMessageNoOfficeProgram", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Installa Outlook office.
        /// </summary>
        internal static string WindowGalrolixSuggestions_ErrorMessageNoMSOutLook {
            get {
                return ResourceManager.GetString("WindowGalrolixSuggestions_ErrorMessageNoMSOutLook", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Installa Word office.
        /// </summary>
        internal static string WindowGalrolixSuggestions_ErrorMessageNoMSWord {
            get {
                return ResourceManager.GetString("WindowGalrolixSuggestions_ErrorMessageNoMSWord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Riavvia il tuo computer.
        /// </summary>
        internal static string WindowGalrolixSuggestions_ErrorMessageRebootYourMac {
            get {
                return ResourceManager.GetString("WindowGalrolixSuggestions_ErrorMessageRebootYourMac", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à
        ///&lt;html&gt;
        ///	&lt;body&gt;
        ///		&lt;h1&gt; Privacy Policy&lt;/h1&gt;
        ///		&lt;p style=&quot;color:black;text-align:justify&quot;&gt; 
        ///			Nell&apos;ambito di alleggerire l&apos;effetto intrigante di questo vecchio GDPR e fornire le migliori garanzie ai nostri clienti, l&apos;editore ha sviluppato un portale che succede ai suoi infocentri, persistendo nel rispetto assoluto dei dati dei nostri clienti.
        ///		&lt;/p&gt;
        ///		&lt;p style=&quot;color:black;text-align:justify&quot;&gt;
        ///			Il portale KEI è uno strumento che permette ai nostri clie [il resto della stringa è troncato]&quot;;.
        /// </summary>
        internal static string GDPR {
            get {
                return ResourceManager.GetString("GDPR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Visto e approvato.
        /// </summary>
        internal static string Accept_GDPR {
            get {
                return ResourceManager.GetString("Accept_GDPR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à C&apos;è un modo semplice per accertarsi che identifichi la soluzione dei Vostri problemi nella maggior parte dei casi.&lt;br/&gt;
        ///&lt;br/&gt;
        ///Access Galrolix Support Corner per eseguire il processo di diagnosi dell&apos;apparato.&lt;br/&gt;
        ///&lt;br/&gt;
        ///Cliccare &quot;Eseguire diagnosi Cloud Service&quot; e inquadrare con la camera del tuo cellulare il QRCode che viene visualizzato per eseguire il processo di diagnosi. [il resto della stringa è troncato]&quot;;.
        /// </summary>
        internal static string WindowKEIMain_LbIntro {
            get {
                return ResourceManager.GetString("WindowKEIMain_LbIntro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Avviare la diagnosi tecnica..
        /// </summary>
        internal static string WindowKEIMain_IntroButton1 {
            get {
                return ResourceManager.GetString("WindowKEIMain_IntroButton1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Avviare la verifica OTP..
        /// </summary>
        internal static string WindowKEIMain_IntroButton2 {
            get {
                return ResourceManager.GetString("WindowKEIMain_IntroButton2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Supporto.
        /// </summary>
        internal static string WindowKEIMain_BtnSupport {
            get {
                return ResourceManager.GetString("WindowKEIMain_BtnSupport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Di ritorno.
        /// </summary>
        internal static string WindowKEIMain_BtnCheck {
            get {
                return ResourceManager.GetString("WindowKEIMain_BtnCheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Sono necessari tra i 10 e i 30 secondi per eseguire il controllo..
        /// </summary>
        internal static string WindowKEIMain_SpinnerTextBottom {
            get {
                return ResourceManager.GetString("WindowKEIMain_SpinnerTextBottom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Inquadra il codice QrCode con l&apos;applicazione sul tuo cellulare:.
        /// </summary>
        internal static string WindowKEIMain_DescriptionProcessOTP {
            get {
                return ResourceManager.GetString("WindowKEIMain_DescriptionProcessOTP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Controlla.
        /// </summary>
        internal static string WindowKEIMain_BtnCheck2 {
            get {
                return ResourceManager.GetString("WindowKEIMain_BtnCheck2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à token.
        /// </summary>
        internal static string Token {
            get {
                return ResourceManager.GetString("Token", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Token non valido.
        /// </summary>
        internal static string InvalidToken {
            get {
                return ResourceManager.GetString("InvalidToken", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Non è stato possibile recuperare le ultime recenti note di log di Galrolix. Verifica che nessun processo sia in esecuzione da Galrolix..
        /// </summary>
        internal static string UnableToCollectGalrolixLogs {
            get {
                return ResourceManager.GetString("UnableToCollectGalrolixLogs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Note di errore inviate all&apos;assistenza Galrolix..
        /// </summary>
        internal static string SendGalrolixLogsOK {
            get {
                return ResourceManager.GetString("SendGalrolixLogsOK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Non è stato possibile creare la cartella con le ultime note di log ?.
        /// </summary>
        internal static string WindowKEIAdv_UnableToGenerateArchive {
            get {
                return ResourceManager.GetString("WindowKEIAdv_UnableToGenerateArchive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Visualizza note.
        /// </summary>
        internal static string WindowKEIAdv_ViewErrorLogsArchive {
            get {
                return ResourceManager.GetString("WindowKEIAdv_ViewErrorLogsArchive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Errore in fase di download dell&apos;aggiornamento. Si prega di prendere nota dei seguenti punti e comunicarli all&apos;assistenza:
        ///
        ///[IT] NET.Download=Errore in fase di download.
        ///[IT] NET.Upload=Errore in fase di upload dei file.
        ///[IT] NET.Delete=Errore in fase di chiamata alla routine di delete.
        ///
        ///Messaggio di errore generato:.
        /// </summary>
        internal static string ErrorInDownloading {
            get {
                return ResourceManager.GetString("ErrorInDownloading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Processo di installazione in corso. Questa pagina si chiuderà da sola quando l&apos;istallazione sarà terminata..
        /// </summary>
        internal static string MessageWaitingExecutingTV {
            get {
                return ResourceManager.GetString("MessageWaitingExecutingTV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Una nuova versione di Galrolix Experience è disponibile. Attendere qualche istante il download.
        /// </summary>
        internal static string KCNeedsUpdate {
            get {
                return ResourceManager.GetString("KCNeedsUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Download in corso.
        /// </summary>
        internal static string WindowKCUpdate_SpinnerTextBottomDownloading {
            get {
                return ResourceManager.GetString("WindowKCUpdate_SpinnerTextBottomDownloading", resourceCulture);
            }
        }
    }
}
