/*
 * Starts the app by loading the embedded PROD configuration, pointing log4net at a log file under
 * the user's application data folder, and asking UpdateService whether a newer version exists. It
 * then picks the first page: the update page if an update is required, otherwise a navigation page
 * whose root depends on systemChecker.
 */
using System;
using System.IO;
using System.Reflection;
using LanlaLin.Code;
using log4net;
using PCLAppConfig;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlroRex {
	
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class App : Application {
		public App( bool systemChecker ) {
			InitializeComponent();			

			var assembly = typeof(App).GetTypeInfo().Assembly;
			// Must run before any AppSettings lookup below, since every setting read here comes
			// from this embedded stream.
			ConfigurationManager.Initialise( assembly.GetManifestResourceStream( "AlroRex.App.PROD.config" ) );

			var log4netFolderName = Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData );
			log4netFolderName = Path.Combine( log4netFolderName, "Application Support", "Solritia Dalnovik", "Galrolix Remote Support Agent" );
			var log4netName = ConfigurationManager.AppSettings[ "PRODUCTNAME" ];
			var log4netLogName = Path.Combine( log4netFolderName, log4netName + ".log" );
			// Set before Configure so the log4net configuration can pick up the computed log path
			// when it is applied.
			log4net.GlobalContext.Properties[ "LogName" ] = log4netLogName;
			log4net.Config.XmlConfigurator.Configure( assembly.GetManifestResourceStream( "AlroRex.log4net.config" ) ); //embedded en el proyecto xamarin.

			//Busqueda de actualizaciones.
			bool autoupdate;
			// If AutoUpdate is missing or not a boolean, TryParse leaves autoupdate false.
			bool.TryParse( ConfigurationManager.AppSettings[ "AutoUpdate" ], out autoupdate );
			var urlRoot = ConfigurationManager.AppSettings[ "URLROOT" ];
			var webApiName = ConfigurationManager.AppSettings[ "WEBAPI_APPLICATIONNAME" ];
			UpdateService updateService = new UpdateService( autoupdate, urlRoot, webApiName );

			var infoStatus = ConfigurationManager.AppSettings[ "URLINFOSTATUSWAPI" ];
			var actualVersionAvailable = updateService.GetActualVersionAvailable( infoStatus );
			var urlUpdate = ConfigurationManager.AppSettings[ "URLDOWNLOADUPDATE" ];
			var installerUrl = updateService.GetInstallerUrl( urlUpdate, log4netName, actualVersionAvailable );

			// If PRODUCTVERSION does not parse, currentVersion is null when passed to
			// UpdateRequired.
			System.Version.TryParse( ConfigurationManager.AppSettings[ "PRODUCTVERSION" ], out var currentVersion );
			var appNeedUpdate = updateService.UpdateRequired( currentVersion, actualVersionAvailable, installerUrl );

			if( appNeedUpdate ) {
				string type = systemChecker ? "Galrolix Web System Checker" : "Galrolix Remote Support Agent";
				MainPage = new KCAutoUpdate( type, installerUrl );
			} else {
				if( systemChecker ) {
					MainPage = new NavigationPage( new GalrolixBrowserPerformanceMonitor() );
				} else {
					MainPage = new NavigationPage( new GDPR() );
				}
			}

		}

		protected override void OnStart() {
		}

		protected override void OnSleep() {
		}

		protected override void OnResume() {
		}
	}
}
