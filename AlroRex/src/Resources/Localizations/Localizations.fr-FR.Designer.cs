namespace AlroRex.Resources.Localizations {
    using System;
    
    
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
    internal class Localizations_fr_FR {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Localizations_fr_FR() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("AlroRex.Resources.Localizations.Localizations.fr-FR", typeof(Localizations_fr_FR).Assembly);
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
        ///   Recherche une chaîne localisée semblable à Une vérification est déjà en cours.
        /// </summary>
        internal static string WindowGalrolixPerformanceMonitor_CHECKINPROGRESS {
            get {
                return ResourceManager.GetString("WindowGalrolixPerformanceMonitor_CHECKINPROGRESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Prérequis.
        /// </summary>
        internal static string WindowGalrolixPerformanceMonitor_PREREQUISITES {
            get {
                return ResourceManager.GetString("WindowGalrolixPerformanceMonitor_PREREQUISITES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Suggestions d&apos;amélioration.
        /// </summary>
        internal static string WindowGalrolixPerformanceMonitor_IMPROVEMENTS {
            get {
                return ResourceManager.GetString("WindowGalrolixPerformanceMonitor_IMPROVEMENTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Test de vitesse internet.
        /// </summary>
        internal static string WindowGalrolixPerformanceMonitor_SpinnerText2 {
            get {
                return ResourceManager.GetString("WindowGalrolixPerformanceMonitor_SpinnerText2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Une interruption inattendue du Test a eu lieu. Les paramètres suivants pourraient ne pas être affichés correctement..
        /// </summary>
        internal static string WindowGalrolixPerformanceMonitor_UnexpectedInterruption {
            get {
                return ResourceManager.GetString("WindowGalrolixPerformanceMonitor_UnexpectedInterruption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à D&apos;autres informations sont disponibles en passant le curseur sur l&apos;icône « i ».
        /// </summary>
        internal static string WindowGalrolixPerformanceMonitor_Details {
            get {
                return ResourceManager.GetString("WindowGalrolixPerformanceMonitor_Details", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Test de vitesse de connexion internet.
        /// </summary>
        internal static string WindowGalrolixPerformanceMonitor_INTERNETSPEED {
            get {
                return ResourceManager.GetString("WindowGalrolixPerformanceMonitor_INTERNETSPEED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Retester.
        /// </summary>
        internal static string WindowGalrolixPerformanceMonitor_CheckAgain {
            get {
                return ResourceManager.GetString("WindowGalrolixPerformanceMonitor_CheckAgain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Prérequis requis.
        /// </summary>
        internal static string WindowGalrolixPrerequisites_LabelRecommendedRequi {
            get {
                return ResourceManager.GetString("WindowGalrolixPrerequisites_LabelRecommendedRequi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vos paramètres informatique.
        /// </summary>
        internal static string WindowGalrolixPrerequisites_LabelYourComputerSettings {
            get {
                return ResourceManager.GetString("WindowGalrolixPrerequisites_LabelYourComputerSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Système d&apos;exploitation.
        /// </summary>
        internal static string WindowGalrolixPrerequisites_LabelOperatingSystem {
            get {
                return ResourceManager.GetString("WindowGalrolixPrerequisites_LabelOperatingSystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Navigateur.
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
        ///   Recherche une chaîne localisée semblable à Résolution écran.
        /// </summary>
        internal static string WindowGalrolixPrerequisites_LabelScreenResolution {
            get {
                return ResourceManager.GetString("WindowGalrolixPrerequisites_LabelScreenResolution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Mémoire.
        /// </summary>
        internal static string WindowGalrolixPrerequisites_LabelMemory {
            get {
                return ResourceManager.GetString("WindowGalrolixPrerequisites_LabelMemory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Espace disque libre (C:).
        /// </summary>
        internal static string WindowGalrolixPrerequisites_LabelFreeDiskSpace {
            get {
                return ResourceManager.GetString("WindowGalrolixPrerequisites_LabelFreeDiskSpace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Version WIN64.
        /// </summary>
        internal static string WindowGalrolixPrerequisites_LabelNETVersion {
            get {
                return ResourceManager.GetString("WindowGalrolixPrerequisites_LabelNETVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Minimum requis.
        /// </summary>
        internal static string WindowGalrolixSpeedTest_LabelMinimum {
            get {
                return ResourceManager.GetString("WindowGalrolixSpeedTest_LabelMinimum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Retester.
        /// </summary>
        internal static string WindowSpeedTest_BtnCheck {
            get {
                return ResourceManager.GetString("WindowSpeedTest_BtnCheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pour obtenir les meilleurs résultats, vous pourriez envisager de cesser d&apos;utiliser d&apos;autres applications lors du Test GALROLIX Sim..
        /// </summary>
        internal static string WindowGalrolixSpeedTest_LabelConsiderSimNote {
            get {
                return ResourceManager.GetString("WindowGalrolixSpeedTest_LabelConsiderSimNote", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Une vérification est déjà en cours.
        /// </summary>
        internal static string WindowSpeedTest_CHECKINPROGRESS {
            get {
                return ResourceManager.GetString("WindowSpeedTest_CHECKINPROGRESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Lancer le test de connectivité internet.
        /// </summary>
        internal static string WindowSpeedTest_Internet {
            get {
                return ResourceManager.GetString("WindowSpeedTest_Internet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Lancer le test vitesse connexion GALROLIX.
        /// </summary>
        internal static string WindowSpeedTest_Galrolix {
            get {
                return ResourceManager.GetString("WindowSpeedTest_Galrolix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Date d&apos;exécution du test précédent :.
        /// </summary>
        internal static string WindowGalrolixChecker_SpeedTestExecutionDate {
            get {
                return ResourceManager.GetString("WindowGalrolixChecker_SpeedTestExecutionDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Libérer la place disque (Espace disque inférieur à 10%).
        /// </summary>
        internal static string WindowGalrolixSuggestions_ErrorMessageFREEDISKSPACEPERC {
            get {
                return ResourceManager.GetString("WindowGalrolixSuggestions_ErrorMessageFREEDISKSPACEPERC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Tenez à jour votre système MacOS (Dans System Preferences -&gt; Software Update). .
        /// </summary>
        internal static string WindowGalrolixSuggestions_ErrorMessageKeepUpdatedYourMacOSSystem {
            get {
                return ResourceManager.GetString("WindowGalrolixSuggestions_ErrorMessageKeepUpdatedYourMacOSSystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Utilisez plutôt une connexion internet par câble (Wi-Fi débit inférieur à 7 Mb/s)..
        /// </summary>
        internal static string WindowGalrolixSuggestions_ErrorMessageConsiderWired {
            get {
                return ResourceManager.GetString("WindowGalrolixSuggestions_ErrorMessageConsiderWired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Augmentez la mémoire Ram de votre ordinateur (Mémoire inférieure à 16 GB)..
        /// </summary>
        internal static string WindowGalrolixSuggestions_ErrorMessageExpandYourMemoryRam {
            get {
                return ResourceManager.GetString("WindowGalrolixSuggestions_ErrorMessageExpandYourMemoryRam", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Installez les bons programmes office.
        /// </summary>
        internal static string WindowGalrolixSuggestions_ErrorMessageNoOfficeProgram {
            get {
                return ResourceManager.GetString("WindowGalrolixSuggestions_ErrorMessageNoOfficeProgram", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Installez Outlook office.
        /// </summary>
        internal static string WindowGalrolixSuggestions_ErrorMessageNoMSOutLook {
            get {
                return ResourceManager.GetString("WindowGalrolixSuggestions_ErrorMessageNoMSOutLook", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Installez Word office.
        /// </summary>
        internal static string WindowGalrolixSuggestions_ErrorMessageNoMSWord {
            get {
                return ResourceManager.GetString("WindowGalrolixSuggestions_ErrorMessageNoMSWord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Redémarrez votre machine.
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
        ///			Dans le cadre de histoire d&apos;adoucir le ressenti intrigant de ce vieux GDPR et d&apos;apporter les meilleures garanties à nos clients, l&apos;éditeur a développé un portail qui succède à ses infocentres, persistant dans le respect absolu des données de nos clients..
        ///		&lt;/p&gt;
        ///		&lt;p style=&quot;color:black;text-align:justify&quot;&gt;
        ///			Le portail KEI est un outil permettant à nos clie [le reste de la chaîne a été tronqué]&quot;;.
        /// </summary>
        internal static string GDPR {
            get {
                return ResourceManager.GetString("GDPR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vu et approuvé.
        /// </summary>
        internal static string Accept_GDPR {
            get {
                return ResourceManager.GetString("Accept_GDPR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à &lt;s&gt;&lt;span style=&quot;font-size:26.0pt;font-family:&amp;quot;Gill Sans MT&amp;quot;,&amp;quot;sans-serif&amp;quot;&gt;...&lt;/span&gt;&lt;/s&gt;
        ///
        ///Bienvenue sur l&apos;outil Galrolix_Support. 
        ///Pour toute difficulté rencontrée sur votre outil Galrolix, il faut commencer par vérifier votre propre environnement.
        ///Depuis ce portail vous pouvez lancer la vérification en cliquant sur le bouton ci-dessous..
        /// </summary>
        internal static string WindowKEIMain_LbIntro {
            get {
                return ResourceManager.GetString("WindowKEIMain_LbIntro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Lancer le diagnostic technique..
        /// </summary>
        internal static string WindowKEIMain_IntroButton1 {
            get {
                return ResourceManager.GetString("WindowKEIMain_IntroButton1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Lancer la vérification OTP..
        /// </summary>
        internal static string WindowKEIMain_IntroButton2 {
            get {
                return ResourceManager.GetString("WindowKEIMain_IntroButton2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Support.
        /// </summary>
        internal static string WindowKEIMain_BtnSupport {
            get {
                return ResourceManager.GetString("WindowKEIMain_BtnSupport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Retour.
        /// </summary>
        internal static string WindowKEIMain_BtnCheck {
            get {
                return ResourceManager.GetString("WindowKEIMain_BtnCheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le test prend entre 10 et 30 secondes pour s&apos;exécuter..
        /// </summary>
        internal static string WindowKEIMain_SpinnerTextBottom {
            get {
                return ResourceManager.GetString("WindowKEIMain_SpinnerTextBottom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Scannez le code QrCode dans votre Application :.
        /// </summary>
        internal static string WindowKEIMain_DescriptionProcessOTP {
            get {
                return ResourceManager.GetString("WindowKEIMain_DescriptionProcessOTP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vérifier.
        /// </summary>
        internal static string WindowKEIMain_BtnCheck2 {
            get {
                return ResourceManager.GetString("WindowKEIMain_BtnCheck2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Token.
        /// </summary>
        internal static string Token {
            get {
                return ResourceManager.GetString("Token", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Invalid Token.
        /// </summary>
        internal static string InvalidToken {
            get {
                return ResourceManager.GetString("InvalidToken", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Impossible de récupérer les derniers journaux galrolix. Vérifiez qu&apos;aucun processus est en cours de Galrolix..
        /// </summary>
        internal static string UnableToCollectGalrolixLogs {
            get {
                return ResourceManager.GetString("UnableToCollectGalrolixLogs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Journaux d&apos;erreurs envoyés au Support Galrolix.
        /// </summary>
        internal static string SendGalrolixLogsOK {
            get {
                return ResourceManager.GetString("SendGalrolixLogsOK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Impossible de générer l&apos;archive des fichiers journaux ?.
        /// </summary>
        internal static string WindowKEIAdv_UnableToGenerateArchive {
            get {
                return ResourceManager.GetString("WindowKEIAdv_UnableToGenerateArchive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Voir les journaux.
        /// </summary>
        internal static string WindowKEIAdv_ViewErrorLogsArchive {
            get {
                return ResourceManager.GetString("WindowKEIAdv_ViewErrorLogsArchive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur de téléchargement de la mise à jour. Veuillez noter les point suivants à communiquer au support :
        ///
        ///[FR] NET.Download=Erreur lors du téléchargement.
        ///[FR] NET.Upload=Erreur lors de l&apos;envoi des fichiers.
        ///[FR] NET.Delete=Erreur lors de l&apos;appel Delete.
        ///
        ///Message d&apos;erreur généré:.
        /// </summary>
        internal static string ErrorInDownloading {
            get {
                return ResourceManager.GetString("ErrorInDownloading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Emballage en cours. Cette page se fermera d&apos;elle même dès que l&apos;installation sera terminée..
        /// </summary>
        internal static string MessageWaitingExecutingTV {
            get {
                return ResourceManager.GetString("MessageWaitingExecutingTV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Une nouvelle version de Galrolix Experience est disponible. Veuillez patienter quelques instants le temps du téléchargement..
        /// </summary>
        internal static string KCNeedsUpdate {
            get {
                return ResourceManager.GetString("KCNeedsUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement en cours.
        /// </summary>
        internal static string WindowKCUpdate_SpinnerTextBottomDownloading {
            get {
                return ResourceManager.GetString("WindowKCUpdate_SpinnerTextBottomDownloading", resourceCulture);
            }
        }
    }
}
