/*
 * Builds a PDF report about a water meter (identity, firmware, pipe geometry, plus optional
 * customer text and images) with MigraDocCore and renders it with PdfSharpCore. It then zips the
 * report together with any recording log files into the configured recording output folder. Export
 * assembles the document on a background task and reports the outcome through the supplied
 * delegate, passing false on success and true after any exception. ExportReport renders, saves and
 * zips the report, and for the Outlook export type it then hands the zip path to SendEmail on a
 * further task. CreatePropertyEntry formats each label and value line.
 */
using log4net;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.Rendering;
using Octave.WaterMeter.MeterLogic;
using PdfSharpCore.Pdf;
using PdfSharpCore.Utils;
using SixLabors.ImageSharp.PixelFormats;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using ImageSource = MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes.ImageSource;
using Paragraph = MigraDocCore.DocumentObjectModel.Paragraph;
using Path = System.IO.Path;

namespace Octave.UI.Report
{
    public static partial class ReportExporter
    {
        /// <summary>
        /// The logger is named after the declaring type, found by reflection on the running method.
        /// </summary>
        static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private const string FontFamily = "Calibri";
        private const double HeaderFontSize = 20;
        private const double TextFontSize = 16;

        /// <summary>
        /// Returns at once; all work runs on a thread-pool task, so the delegate is invoked on that
        /// background thread, not the caller's. A null or empty customer input and a null or empty
        /// image list each leave out their section.
        /// </summary>
        public static void Export(IWaterMeter pWaterMeter, ExportFinishedDelegate pExportFinishedDelegate, ExportType pExportType = ExportType.Disk, string pCustomerInput = null, List<string> pRecordingFiles = null, List<string> pImageFiles = null)
        {
            Task.Factory.StartNew(() =>
            {
                // Any exception thrown while building or exporting, such as one from a null meter
                // property, is logged at Debug level and reported as a failure instead of escaping
                // the task.
                try
                {
                    var document = new Document { Info = { Title = Properties.Resources.Report } };
                    Section section = document.AddSection();
                    Paragraph paragraph = section.AddParagraph();
                    paragraph.Format.Font.Name = FontFamily;
                    paragraph.Format.Font.Size = HeaderFontSize;
                    paragraph.AddFormattedText(Properties.Resources.Meter);
                    paragraph.AddLineBreak();
                    // Each block follows the same pattern: a header paragraph at HeaderFontSize,
                    // then a body paragraph at TextFontSize whose entries are separated by line
                    // breaks, ending with a second break that leaves a gap before the next header.
                    paragraph = section.AddParagraph();
                    paragraph.Format.Font.Name = FontFamily;
                    paragraph.Format.Font.Size = TextFontSize;
                    paragraph.AddFormattedText(CreatePropertyEntry(Properties.Resources.MeterID, pWaterMeter.DeviceID.FirstMeterID));
                    paragraph.AddLineBreak();
                    paragraph.AddFormattedText(CreatePropertyEntry(Properties.Resources.CalibrationDate, pWaterMeter.DeviceID.CalibrationDate));
                    paragraph.AddLineBreak();
                    paragraph.AddFormattedText(CreatePropertyEntry(Properties.Resources.HWID, pWaterMeter.DeviceID.PcbID));
                    paragraph.AddLineBreak();
                    paragraph.AddLineBreak();
                    paragraph = section.AddParagraph();
                    paragraph.Format.Font.Name = FontFamily;
                    paragraph.Format.Font.Size = HeaderFontSize;
                    paragraph.AddFormattedText(Properties.Resources.Software);
                    paragraph.AddLineBreak();
                    paragraph = section.AddParagraph();
                    paragraph.Format.Font.Name = FontFamily;
                    paragraph.Format.Font.Size = TextFontSize;
                    paragraph.AddFormattedText(CreatePropertyEntry(Properties.Resources.Version, pWaterMeter.FWSoftwareVersion.Device.ToString()));
                    paragraph.AddLineBreak();
                    paragraph.AddFormattedText(CreatePropertyEntry(Properties.Resources.Checksum0x, pWaterMeter.FWSoftwareVersion.Checksum));
                    paragraph.AddLineBreak();
                    paragraph.AddFormattedText(CreatePropertyEntry(Properties.Resources.AsicVersion, pWaterMeter.AsicVersion.ToString()));
                    paragraph.AddLineBreak();
                    paragraph.AddFormattedText(CreatePropertyEntry(Properties.Resources.CompilationDate, pWaterMeter.FWSoftwareVersion.CompilationDate));
                    paragraph.AddLineBreak();
                    paragraph.AddLineBreak();
                    paragraph = section.AddParagraph();
                    paragraph.Format.Font.Name = FontFamily;
                    paragraph.Format.Font.Size = HeaderFontSize;
                    paragraph.AddFormattedText(Properties.Resources.Pipe);
                    paragraph.AddLineBreak();
                    paragraph = section.AddParagraph();
                    paragraph.Format.Font.Name = FontFamily;
                    paragraph.Format.Font.Size = TextFontSize;
                    paragraph.AddFormattedText(CreatePropertyEntry(Properties.Resources.LengthMm, pWaterMeter.Geometry.Length));
                    paragraph.AddLineBreak();
                    paragraph.AddFormattedText(CreatePropertyEntry(Properties.Resources.DiameterMm, pWaterMeter.Geometry.Diameter));
                    paragraph.AddLineBreak();
                    if (!String.IsNullOrEmpty(pCustomerInput))
                    {
                        // A new section is used here, so in MigraDoc the customer input starts on
                        // a new page.
                        section = document.AddSection();
                        paragraph = section.AddParagraph();
                        paragraph.Format.Font.Name = FontFamily;
                        paragraph.Format.Font.Size = HeaderFontSize;
                        paragraph.AddFormattedText(Properties.Resources.CustomerInput);
                        paragraph.AddLineBreak();
                        paragraph = section.AddParagraph();
                        paragraph.Format.Font.Name = FontFamily;
                        paragraph.Format.Font.Size = TextFontSize;
                        paragraph.AddFormattedText(pCustomerInput);
                    }
                    if (pImageFiles != null && pImageFiles.Any())
                    {
                        // Images also get their own section and therefore their own page.
                        section = document.AddSection();
                        paragraph = section.AddParagraph();
                        paragraph.Format.Font.Name = FontFamily;
                        paragraph.Format.Font.Size = HeaderFontSize;
                        paragraph.AddFormattedText(Properties.Resources.Images);
                        paragraph.AddLineBreak();
                        paragraph = section.AddParagraph();
                        // MigraDocCore reads image files through ImageSharp.
                        ImageSource.ImageSourceImpl = ImageSource.ImageSourceImpl ?? new ImageSharpImageSource<Rgba32>();
                        foreach (string imageFilePath in pImageFiles)
                        {
                            // Each image is added directly to the section and shown at half its
                            // width and height.
                            Image image = section.AddImage(ImageSource.FromFile(imageFilePath));
                            image.ScaleWidth = 0.5;
                            image.ScaleHeight = 0.5;
                            paragraph.AddLineBreak();
                        }
                    }
                    // The file name is the current time, in the order year, day, month, hour and
                    // minute, followed by an underscore and the first meter ID; ExportReport
                    // appends the .zip extension.
                    ExportReport(document, pExportType, $"{DateTime.Now.ToString("yyyy-dd-MM-HH-mm")}_{pWaterMeter.DeviceID.FirstMeterID}", pRecordingFiles);
                    // False tells the caller that the export succeeded.
                    pExportFinishedDelegate.Invoke(false);
                }
                catch (Exception exception)
                {
                    Log.Debug(exception.Message, exception);
                    pExportFinishedDelegate.Invoke(true);
                }
            });
        }

        private static void ExportReport(Document pDocument, ExportType pExportType, string pFileName, List<string> pRecordingFiles)
        {
            // Colours are output in CMYK when the document is rendered.
            pDocument.UseCmykColor = true;
            // Create a renderer for PDF that uses Unicode.
            var pdfRenderer = new PdfDocumentRenderer(true) { Document = pDocument };
            pdfRenderer.RenderDocument();
            // The output folder comes from user settings and is created if missing, so the zip
            // save does not fail on a fresh install.
            string zipFilePath = Path.Combine(Properties.Settings.Default.RecordingOutputFolderPath, $"{pFileName}.zip");
            if (!Directory.Exists(Properties.Settings.Default.RecordingOutputFolderPath))
            {
                Directory.CreateDirectory(Properties.Settings.Default.RecordingOutputFolderPath);
            }
            // Save the document...
            using (MemoryStream pdfStream = new MemoryStream())
            {
                using (var zip = new Ionic.Zip.ZipFile())
                {
                    // The false argument keeps pdfStream open after saving, and the position is
                    // reset to 0 so the zip entry reads the PDF from its start. The stream must
                    // stay open until zip.Save, which is why its using block encloses the zip's.
                    pdfRenderer.PdfDocument.Save(pdfStream, false);
                    pdfStream.Position = 0;
                    zip.AddEntry("Report.pdf", pdfStream);
                    if (pRecordingFiles != null && pRecordingFiles.Any())
                    {
                        foreach (string recordingFile in pRecordingFiles)
                        {
                            // Recording files are placed under a "Recording Logs" folder inside
                            // the archive, beside Report.pdf at the root.
                            zip.AddFile(recordingFile, "Recording Logs");
                        }
                    }
                    zip.Save(zipFilePath);
                }
            }
            if (pExportType == ExportType.Outlook)
            {
                // Mailing runs on its own task, so Export's completion delegate may fire before
                // the mail is sent, and exceptions thrown in SendEmail are not caught by Export.
                Task.Factory.StartNew(() => { SendEmail(zipFilePath); });
            }
        }

        /// <summary>
        /// Produces a line such as "X : 42" for label "X" and value 42; a null value gives "X : "
        /// because interpolation renders null as empty.
        /// </summary>
        private static string CreatePropertyEntry(string pProperty, object pValue)
        {
            return $"{pProperty} : {pValue}";
        }
    }
}
