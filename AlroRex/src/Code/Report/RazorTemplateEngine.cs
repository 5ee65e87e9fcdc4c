/*
 * Renders a report from a Razor template that is embedded in the assembly. The constructor writes
 * the template resource into the executing assembly's folder and runs the Razor project engine
 * over it to get C# source in the ReportTemplates namespace. It compiles that source with Roslyn
 * into an in-memory assembly and runs its Template class as a ReportTemplate holding the given
 * model. ReportTemplate provides the write methods the generated code calls, and each one appends
 * its piece to the file at ReportService.REPORT_FULL_PATH. ReferenceThresholdsModel reads
 * threshold values from the app resources into read-only fields.
 */
using System;
using System.IO;
using System.Reflection;
using Microsoft.AspNetCore.Razor.Language;
using System.Threading.Tasks;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis;
using System.Collections.Immutable;

namespace AlroRex.Code.Report
{
    /// <summary>
    /// All the work happens in the constructor, so creating an instance produces the report as a
    /// side effect; if compilation fails, diagnostics go to the console and nothing is rendered.
    /// </summary>
    public class RazorTemplateEngine
    {
        /// <summary>
        /// The same name serves as the manifest resource suffix, the file written to disk and the
        /// item path asked of the Razor file system, so all three must agree.
        /// </summary>
        private static readonly string TEMPLATE_FILE_NAME = "KEIReport.cshtml";

        public RazorTemplateEngine(MacReportModel model)
        {
            // This folder is both where the extracted template is written and the root of the
            // Razor file system, which is how the engine finds the file.
            var directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            var result = string.Empty;
            var assembly = Assembly.GetExecutingAssembly();
            // This gives "AlroRex.Resources.KEIReport.cshtml"; if no resource has that name,
            // GetManifestResourceStream returns null and the StreamReader constructor throws.
            var resourceName = string.Join(".", new string[] { "AlroRex.Resources", TEMPLATE_FILE_NAME });
            using (var stream = assembly.GetManifestResourceStream(resourceName))
            using (var reader = new StreamReader(stream))
            {
                result = reader.ReadToEnd();
            }

            // Overwrites any existing copy on every run, so the engine always processes the
            // embedded version.
            File.WriteAllText(Path.Combine(directory, TEMPLATE_FILE_NAME), result);

            // Razor reads templates through this file system, which is why the template is first
            // written to disk rather than handed over as a string.
            var fileSystem = RazorProjectFileSystem.Create(directory);
            var projectEngine = RazorProjectEngine.Create(RazorConfiguration.Default, fileSystem, (builder) =>
                               {
                                   // Must match the namespace used in the type lookup after
                                   // loading, or GetType finds nothing.
                                   builder.SetNamespace("ReportTemplates");
                               });

            var item = fileSystem.GetItem(TEMPLATE_FILE_NAME, null);
            // Runs the Razor pipeline on the template; the C# document it yields holds the
            // generated class as source text.
            var codeDocument = projectEngine.Process(item);
            var cSharpDocument = codeDocument.GetCSharpDocument();
            var code = cSharpDocument.GeneratedCode;

            var syntaxTree = CSharpSyntaxTree.ParseText(code);

            // The generated code inherits ReportTemplate and uses MacReportModel, so the executing
            // assembly must be referenced; System is taken from the folder of the core library,
            // netstandard and PCLAppConfig from where their loaded assemblies lie.
            var compilation = CSharpCompilation.Create(
                "CustomRazorTemplateEngine",
                syntaxTrees: new[] { syntaxTree },
                references: new[] {
                    MetadataReference.CreateFromFile(typeof(object).Assembly.Location),
                    MetadataReference.CreateFromFile (typeof(Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemAttribute).Assembly.Location),
                    MetadataReference.CreateFromFile (Assembly.GetExecutingAssembly ().Location),
                    MetadataReference.CreateFromFile (Path.Combine(Path.GetDirectoryName(typeof(object).Assembly.Location), "System.dll")),
                    MetadataReference.CreateFromFile (Assembly.Load("netstandard").Location),
                    MetadataReference.CreateFromFile (typeof(PCLAppConfig.ConfigurationManager).Assembly.Location),},
                 options: new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary,
                                                        usings: null,
                                                        optimizationLevel: OptimizationLevel.Debug,
                                                        allowUnsafe: false));

            // Emitted to memory and loaded from there, so a second run in the same process has no
            // file of an earlier loaded copy to overwrite.
            var peStream = new MemoryStream();
            // Emit reports compile errors through the result instead of throwing, so the success
            // flag must be checked before loading.
            var emitResult = compilation.Emit(peStream);

            if (!emitResult.Success)
            {
                // Prints every diagnostic, one per line, and ends the constructor without writing
                // any report content.
                Console.WriteLine(string.Join(Environment.NewLine, emitResult.Diagnostics));
            }
            else
            {
                var templateAssembly = Assembly.Load(peStream.ToArray());
                // GetType returns null if the generated class has another name, and CreateInstance
                // then throws.
                var type = templateAssembly.GetType("ReportTemplates.Template");

                // The cast holds only if the template declares ReportTemplate as its base, as the
                // comment on the references notes.
                var template = (ReportTemplate)Activator.CreateInstance(type);
                // Model has to be set before ExecuteAsync, because the generated body reads it
                // while rendering.
                template.Model = model;
                // Blocks until rendering finishes; an exception thrown inside the template comes
                // out wrapped in an AggregateException.
                template.ExecuteAsync().Wait();
            }
        }
    }

    /// <summary>
    /// Base class for the generated template, whose ExecuteAsync override calls the write methods
    /// below in document order.
    /// </summary>
    public abstract class ReportTemplate
    {
        public MacReportModel Model
        {
            get;
            set;
        }

        /// <summary>
        /// Each call opens the report file, creating it if needed, appends one piece and closes it,
        /// so text from earlier runs stays in the file ahead of the new output.
        /// </summary>
        public void WriteLiteral(string literal)
        {
            using (StreamWriter sw = File.AppendText(ReportService.REPORT_FULL_PATH))
                sw.Write(literal);
        }

        /// <summary>
        /// Writes the value's text form as it is; a null writes nothing.
        /// </summary>
        public void Write(object obj)
        {
            using (StreamWriter sw = File.AppendText(ReportService.REPORT_FULL_PATH))
                sw.Write(obj);
        }

        /// <summary>
        /// Writes only the value of one attribute part, placed directly after whatever was appended
        /// before it.
        /// </summary>
        public void WriteAttributeValue(string prefix, int prefixOffset, object value, int valueOffset, int valueLength, bool isLiteral)
        {
            using (StreamWriter sw = File.AppendText(ReportService.REPORT_FULL_PATH))
                sw.Write(value);
        }

        /// <summary>
        /// Razor passes the leading space, attribute name, equals sign and opening quote as the
        /// prefix, and only that is written here.
        /// </summary>
        public void BeginWriteAttribute(string name, string prefix, int prefixOffset, string suffix, int suffixOffset, int attributeValuesCount)
        {
            using (StreamWriter sw = File.AppendText(ReportService.REPORT_FULL_PATH))
                sw.Write(prefix);
        }

        /// <summary>
        /// Closes every attribute with a double quote, whatever suffix was passed to
        /// BeginWriteAttribute.
        /// </summary>
        public void EndWriteAttribute()
        {
            using (StreamWriter sw = File.AppendText(ReportService.REPORT_FULL_PATH))
                sw.Write("\"");
        }

        /// <summary>
        /// The default body only yields; the generated subclass overrides it with the rendering
        /// code.
        /// </summary>
        public virtual async Task ExecuteAsync()
        {
            await Task.Yield();
        }
    }

    /// <summary>
    /// Each field is read from the resources when an instance is created; most keep the resource
    /// string unchanged.
    /// </summary>
    public class ReferenceThresholdsModel
    {
        public readonly string NDAYSUPDATES = Resources.AppResources.NDAYSUPDATES;
        public readonly string PRE_CURRENTHORIZONTALRESOLUTIONMIN = Resources.AppResources.PRE_HORIZONTAL_VIDEO_RESOLUTION_MIN;
        public readonly string PRE_CURRENTVERTICALRESOLUTIONMIN = Resources.AppResources.PRE_VERTICAL_VIDEO_RESOLUTION_MIN;
        public readonly string PRE_CURRENTHORIZONTALRESOLUTIONRECOMM = Resources.AppResources.PRE_HORIZONTAL_VIDEO_RESOLUTION_RECOMM;
        public readonly string PRE_CURRENTVERTICALRESOLUTIONRECOMM = Resources.AppResources.PRE_VERTICAL_VIDEO_RESOLUTION_RECOMM;
        /// <summary>
        /// Parsed with the current culture and divided by 1000; for example, a resource of "5000"
        /// gives 5.0. A non-numeric value throws and the object is never constructed.
        /// </summary>
        public readonly double PRE_FREEDISKSPACE = Convert.ToDouble(Resources.AppResources.PRE_KLEOSBROWSER_FREE_DISK_SPACE_MB_MIN) / 1000;
        public readonly string PRE_MEMORYFREEMIN = Resources.AppResources.SUGG_MEMORYFREEMIN;
        public readonly string PRE_MEMORYMIN = Resources.AppResources.PRE_KLEOSBROWSER_MEMORY_GB_MIN;
        public readonly string PRE_MEMORYRECOMM = Resources.AppResources.PRE_KLEOSBROWSER_MEMORY_GB_RECOMM;
        public readonly string PRE_OSBUILDNUMBER = Resources.AppResources.PRE_MACOS_VERSION;
        /// <summary>
        /// Reads the same resource as the field above, so the two always hold the same value.
        /// </summary>
        public readonly string PRE_OSBUILDNUMBERMIN = Resources.AppResources.PRE_MACOS_VERSION;
        public readonly string PRE_DISKTYPE = Resources.AppResources.PRE_DISKTYPE;
        public readonly string PRE_OSBITSNUMBER = Resources.AppResources.PRE_OSBITSNUMBER;
        public readonly string PRE_OSSP = Resources.AppResources.PRE_OSSP;
        public readonly string PRE_VIDEODEDICATEDMEMORY = Resources.AppResources.PRE_VIDEODEDICATEDMEMORY;
        public readonly string PRE_VIDEODISPLAYMEMORY = Resources.AppResources.PRE_VIDEODISPLAYMEMORY;
        public readonly string PRE_VIDEOADAPTERRAM = Resources.AppResources.PRE_VIDEOADAPTERRAM;

        public readonly string SUGG_FREEDISKSPACEPERC = Resources.AppResources.SUGG_FREEDISKSPACEPERC;
        public readonly string RECOMM_OUTLOOKVERSION = Resources.AppResources.RECOMM_OUTLOOK_VERSION;
        public readonly string RECOMM_WORDVERSION = Resources.AppResources.RECOMM_WORD_VERSION;
        public readonly string MIN_WORDVERSION = Resources.AppResources.PRE_WORD_VERSION;
        public readonly string MIN_OUTLOOKVERSION = Resources.AppResources.PRE_OUTLOOK_VERSION;
        public readonly string SUGG_OFFICEBITSNUMBER = Resources.AppResources.SUGG_OFFICEBITSNUMBER;
        public readonly string SUGG_MAXDAYSFROMLASTREBOOT = Resources.AppResources.SUGG_MAXDAYSFROMLASTREBOOT;
        /// <summary>
        /// Turns a pipe-separated list into HTML lines; for example, "a|b" becomes "a&lt;br
        /// /&gt;b".
        /// </summary>
        public readonly string URLKLEOSSERVICES = Resources.AppResources.URLGalrolixServices.Replace("|", "<br />");
        public readonly string DOTNETRELEASEKLEOS = Resources.AppResources.DOTNETRELEASEKLEOS;
        public readonly string DOTNETVERSIONKLEOS = Resources.AppResources.DOTNETVERSIONKLEOS;
        public readonly string VISUALCPPKLEOS = Resources.AppResources.VCPP2015VERSION;
        public readonly string IEVERSIONKLEOS = Resources.AppResources.PRE_IEVERSION;
        public readonly string PRE_KLEOSMINDOWNLOAD = Resources.AppResources.PRE_KLEOSMINDOWNLOAD;
        public readonly string PRE_KLEOSMINUPLOAD = Resources.AppResources.PRE_KLEOSMINUPLOAD;

        public readonly string PRE_SPEEDTESTMINDOWNLOAD = Resources.AppResources.PRE_SPEEDTESTMINDOWNLOAD;
        public readonly string PRE_SPEEDTESTMINUPLOAD = Resources.AppResources.PRE_SPEEDTESTMINUPLOAD;
        public readonly string TEAMVIEWER_FILEVERSION = Resources.AppResources.TEAMVIEWER_FILEVERSION;
        public readonly string PRE_DOTNET_CORE_VERSION_FRIENDLY_NAME = Resources.AppResources.PRE_DOTNET_CORE_VERSION_FRIENDLY_NAME;
        public readonly string PRE_BROWSERCHROME_VERSION = Resources.AppResources.PRE_BROWSERCHROME_VERSION;
        public readonly string PRE_BROWSERSAFARI_VERSION = Resources.AppResources.PRE_BROWSERSAFARI_VERSION;
    }
}
