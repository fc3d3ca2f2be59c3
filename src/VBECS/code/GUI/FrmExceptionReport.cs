/*
 * Shows a date-range exception report in a Windows Forms dialog. It loads a main RDLC layout and
 * its subreport layouts from a separate reports assembly and feeds them DataTables taken from a
 * Hashtable of DataSets supplied by the caller. The constructor stores that Hashtable, and
 * LoadExceptionReport then binds the main, header and footer data sources, loads every layout,
 * sets the preliminary flag and requests a render. During each render the viewer raises
 * SubreportProcessing for every subreport it processes, and LoadSubreportsEventHandler looks up
 * the matching DataSet in the stored Hashtable. The viewer's rendering events turn the Print
 * button off while a render runs and back on when it ends.
 */
#region

using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using gov.va.med.vbecs.BOL;
using gov.va.med.vbecs.Common;
using gov.va.med.vbecs.GUI.controls;
using Microsoft.Reporting.WinForms;

#endregion

namespace gov.va.med.vbecs.GUI
{
    /// <summary>
    /// Displays the Exception Report
    /// </summary>
    public class FrmExceptionReport : VbecsBaseForm
    {
        #region Controls

        /// <summary>
        /// Print button. Its Enabled state is driven only by the viewer's RenderingBegin and
        /// RenderingComplete handlers. As the form's AcceptButton it also responds to Enter.
        /// </summary>
        private Button btnPrint;
        private GroupBox grpImage;
        /// <summary>
        /// Holds an image read from the form's resource file; it auto-sizes to that image inside
        /// grpImage.
        /// </summary>
        private PictureBox picImage;
        /// <summary>
        /// Close button. As the form's CancelButton it also responds to Escape.
        /// </summary>
        private Button btnClose;
        private PrintDialog printDialog1;
        /// <summary>
        /// Report viewer that owns the LocalReport. LoadExceptionReport fills its data sources and
        /// layouts, and its rendering events decide whether btnPrint can be used.
        /// </summary>
        private VbecsReportViewer rvExceptionReport;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        #endregion

        /// <summary>
        /// The caller's Hashtable, keyed by ExceptionReportType with DataSet values. It is held by
        /// reference, so it is the caller's own object and not a copy. LoadSubreportsEventHandler
        /// reads it on every render, including renders well after construction, so its entries must
        /// stay valid for the life of the form. A missing key reads back as null, and the handler
        /// treats that as no data.
        /// </summary>
        private Hashtable _exceptionReports;

        /// <summary>
        /// Displays the Exception Report
        /// </summary>
        public FrmExceptionReport(DateTime startDate, DateTime endDate, Hashtable exceptionReports)
        {
            // Must run first, because it creates rvExceptionReport and btnPrint, which every later
            // step uses. The Hashtable must also be stored before LoadExceptionReport runs: that
            // method requests a render, the render calls LoadSubreportsEventHandler, and the
            // handler reads _exceptionReports.
            InitializeComponent();

            // Both help providers build their path from Environment.CurrentDirectory at
            // construction time. The help file is therefore looked for in the process's current
            // directory, not next to the executable.
            hlpHelp.HelpNamespace = Environment.CurrentDirectory + @"\VBECS.chm";
            hlphelpChm.HelpNamespace = Environment.CurrentDirectory + @"\VBECS.chm";

            SetThisHelpFile(this, Common.StrRes.HelpFiles.UC082.FrmExceptionReport());

            //Set the standard buttons (print, zoom, page nav)
            VbecsReport.SetUpReportButtons(this.rvExceptionReport);

            //Save the Exception datatables for the subreports to use
            this._exceptionReports = exceptionReports;

            //Buidl the overall exception report dataset
            LoadExceptionReport(startDate, endDate, exceptionReports);
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components holds designer-created parts that need disposal. It is released only when
            // disposing is true, which is the explicit Dispose path.
            if (disposing)
                if (components != null)
                    components.Dispose();

            // The base form's disposal runs whether or not disposing is true, so the controls it
            // owns are released along the normal pattern.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(FrmExceptionReport));
            this.btnClose = new Button();
            this.btnPrint = new Button();
            this.grpImage = new GroupBox();
            this.picImage = new PictureBox();
            this.printDialog1 = new PrintDialog();
            this.rvExceptionReport = new VbecsReportViewer();
            ((ISupportInitialize) (this.errError)).BeginInit();
            this.grpImage.SuspendLayout();
            ((ISupportInitialize) (this.picImage)).BeginInit();
            this.SuspendLayout();
            // 
            // vbecsLogo1
            // 
            this.vbecsLogo1.Size = new Size(742, 30);
            this.vbecsLogo1.TabIndex = 3;
            this.vbecsLogo1.Title = "Exception Report";
            // 
            // lblRequiredField
            // 
            this.lblRequiredField.Location = new Point(0, 509);
            this.lblRequiredField.TabIndex = 5;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Location = new Point(664, 500);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(75, 23);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "&Close";
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnPrint.DialogResult = DialogResult.OK;
            this.btnPrint.Image = (Image) resources.GetObject("btnPrint.Image");
            this.btnPrint.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnPrint.Location = new Point(584, 500);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new Size(75, 23);
            this.btnPrint.TabIndex = 1;
            this.btnPrint.Text = "&Print";
            this.btnPrint.Click += new EventHandler(this.btnPrint_Click);
            // 
            // grpImage
            // 
            this.grpImage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.grpImage.Controls.Add(this.picImage);
            this.grpImage.Font = new Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, (byte) 0);
            this.grpImage.Location = new Point(4, 32);
            this.grpImage.Name = "grpImage";
            this.grpImage.Size = new Size(52, 464);
            this.grpImage.TabIndex = 4;
            this.grpImage.TabStop = false;
            // 
            // picImage
            // 
            this.picImage.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point,
                (byte) 0);
            this.picImage.Image = (Image) resources.GetObject("picImage.Image");
            this.picImage.Location = new Point(4, 12);
            this.picImage.Name = "picImage";
            this.picImage.Size = new Size(45, 45);
            this.picImage.SizeMode = PictureBoxSizeMode.AutoSize;
            this.picImage.TabIndex = 0;
            this.picImage.TabStop = false;
            // 
            // printDialog1
            // 
            this.printDialog1.AllowPrintToFile = false;
            // 
            // rvExceptionReport
            // 
            this.rvExceptionReport.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left |
                                            AnchorStyles.Right;
            this.rvExceptionReport.Location = new Point(59, 37);
            this.rvExceptionReport.Name = "rvExceptionReport";
            this.rvExceptionReport.Size = new Size(680, 457);
            this.rvExceptionReport.TabIndex = 6;
            this.rvExceptionReport.RenderingComplete +=
                new RenderingCompleteEventHandler(this.rvExceptionReport_RenderingComplete);
            this.rvExceptionReport.RenderingBegin += new CancelEventHandler(this.rvExceptionReport_RenderingBegin);
            // 
            // FrmExceptionReport
            // 
            this.AcceptButton = this.btnPrint;
            this.AutoScaleBaseSize = new Size(5, 13);
            this.CancelButton = this.btnClose;
            this.ClientSize = new Size(742, 523);
            this.Controls.Add(this.rvExceptionReport);
            this.Controls.Add(this.grpImage);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnPrint);
            this.hlphelpChm.SetHelpKeyword(this, "Exception_Report.htm");
            this.hlphelpChm.SetHelpNavigator(this, HelpNavigator.Topic);
            this.Name = "FrmExceptionReport";
            this.RequiredFieldsLabel = true;
            this.hlphelpChm.SetShowHelp(this, true);
            this.Text = "VBECS - Exception Report";
            this.Load += new EventHandler(this.FrmExceptionReport_Load);
            this.Controls.SetChildIndex(this.vbecsLogo1, 0);
            this.Controls.SetChildIndex(this.lblRequiredField, 0);
            this.Controls.SetChildIndex(this.btnPrint, 0);
            this.Controls.SetChildIndex(this.btnClose, 0);
            this.Controls.SetChildIndex(this.grpImage, 0);
            this.Controls.SetChildIndex(this.rvExceptionReport, 0);
            ((ISupportInitialize) (this.errError)).EndInit();
            this.grpImage.ResumeLayout(false);
            this.grpImage.PerformLayout();
            ((ISupportInitialize) (this.picImage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Report handling

        /// <summary>
        /// Main load method for displaying the Exception Report
        /// </summary>
        private void LoadExceptionReport(DateTime startDate, DateTime endDate, Hashtable exceptionReports)
        {
            // Builds the header, footer and main data sources, and loads every layout from
            // Reports.dll. It then marks the report preliminary when endDate falls on the same
            // calendar day as the division's current date, comparing only the Date parts. For
            // example, an end time of 23:59 compared against a division clock reading 08:15 on
            // that same day gives "true", and an end date on the previous day gives "false". Last,
            // it requests a render.
            try
            {
                //Load report header data
                var reportHeaderData = VbecsReport.GetReportHeader(ThisUser.UserName);

                //Load report footer (excluded) data
                var reportFooterData = VbecsReport.GetReportFooter("Date Range: " +
                                                                   Common.VBECSDateTime.FormatDateString(startDate) +
                                                                   " - " + Common.VBECSDateTime.FormatDateString(endDate));

                #region Load data for the main report

                //Build up the main report
                var exceptionReportData = new ReportDataSource();
                // The main source gets a name and value only when the ExceptionMain entry exists
                // and its DataSet has at least one table, and only its first table is used. A
                // missing key returns null and skips the block. The source is still added below,
                // but with no name and no value. A value of any other type would throw
                // InvalidCastException at the cast.
                if (exceptionReports[ExceptionReportType.ExceptionMain] != null &&
                    ((DataSet) exceptionReports[ExceptionReportType.ExceptionMain]).Tables.Count > 0)
                {
                    // This name must equal the data set name declared in the main RDLC, because
                    // the viewer binds tables to a layout by name.
                    exceptionReportData.Name = "ExceptionMainDataSet";
                    exceptionReportData.Value =
                        ((DataSet) exceptionReports[ExceptionReportType.ExceptionMain]).Tables[0];
                }

                // Header rows come from VbecsReport.GetReportHeader for the current user's name.
                // The same at-least-one-table guard applies, and the source is added even when the
                // guard fails.
                var exceptionHeaderData = new ReportDataSource();
                if (reportHeaderData.Tables.Count > 0)
                {
                    // Named to match the header data set that the main layout expects, and filled
                    // with the first table only.
                    exceptionHeaderData.Name = "ReportHeaderDataSet";
                    exceptionHeaderData.Value = reportHeaderData.Tables[0];
                }

                // The footer text is "Date Range: " followed by the start and end dates, each
                // formatted by Common.VBECSDateTime.FormatDateString and joined by " - ".
                var exceptionFooterData = new ReportDataSource();
                if (reportFooterData.Tables.Count > 0)
                {
                    // Named to match the footer data set in the main layout. When the footer
                    // DataSet has no tables, this source stays unnamed.
                    exceptionFooterData.Name = "ReportFooterDataSet";
                    exceptionFooterData.Value = reportFooterData.Tables[0];
                }

                #endregion

                #region Load the main subreports

                //Build the subreports for this assembly 
                var reportAssembly = Assembly.LoadFrom("Reports.dll");

                //Main Report
                using var exceptionDataStream =
                    reportAssembly.GetManifestResourceStream(
                        "gov.va.med.vbecs.reports.ExceptionReport.ExceptionReport.rdlc");

                //Main Subreports
                using var qcSubReportDataStream =
                    reportAssembly.GetManifestResourceStream(
                        "gov.va.med.vbecs.reports.ExceptionReport.ExceptionQC.rdlc");
                // Each layout is read from an embedded resource whose full name must match
                // exactly. GetManifestResourceStream returns null when no resource has that name.
                // The using declarations keep every stream open until the method returns, which is
                // after the LoadSubreportDefinition calls below have consumed them and the render
                // has been requested.
                using var qcInactivateSubReportDataStream =
                    reportAssembly.GetManifestResourceStream(
                        "gov.va.med.vbecs.reports.ExceptionReport.ExceptionQCInactivated.rdlc");
                // The QC-not-performed layout. Its subreport name "ExceptionQCNotPerformed" is the
                // string passed to LoadSubreportDefinition and tested in the handler.
                using var qcNotPerformedSubReportDataStream =
                    reportAssembly.GetManifestResourceStream(
                        "gov.va.med.vbecs.reports.ExceptionReport.ExceptionQCNotPerformed.rdlc");
                using var emergencyIssueOrderSubReportDataStream =
                    reportAssembly.GetManifestResourceStream(
                        "gov.va.med.vbecs.reports.ExceptionReport.ExceptionEmergencyIssueOrder.rdlc");
                // The quarantine layout, paired below with the subreport name
                // "ExceptionQuarantine".
                using var quarantineSubReportDataStream =
                    reportAssembly.GetManifestResourceStream(
                        "gov.va.med.vbecs.reports.ExceptionReport.ExceptionQuarantine.rdlc");
                using var reflexTestSubReportDataStream =
                    reportAssembly.GetManifestResourceStream(
                        "gov.va.med.vbecs.reports.ExceptionReport.ExceptionReflexTest.rdlc");
                using var specimenSubReportDataStream =
                    reportAssembly.GetManifestResourceStream(
                        "gov.va.med.vbecs.reports.ExceptionReport.ExceptionSpecimen.rdlc");
                using var patientAboRhSubReportDataStream =
                    reportAssembly.GetManifestResourceStream(
                        "gov.va.med.vbecs.reports.ExceptionReport.ExceptionPatientAboRh.rdlc");
                // The ABO/Rh discrepancy layout is separate from the plain patient ABO/Rh layout
                // above. Each has its own subreport name and its own Hashtable key.
                using var patientAboRhDiscrepancySubReportDataStream =
                    reportAssembly.GetManifestResourceStream(
                        "gov.va.med.vbecs.reports.ExceptionReport.ExceptionPatientAboRhDiscrepancy.rdlc");
                using var patientAntigenDiscrepancySubReportDataStream =
                    reportAssembly.GetManifestResourceStream(
                        "gov.va.med.vbecs.reports.ExceptionReport.ExceptionPatientAntigenDiscrepancy.rdlc");
                using var patientTestSubReportDataStream =
                    reportAssembly.GetManifestResourceStream(
                        "gov.va.med.vbecs.reports.ExceptionReport.ExceptionPatientTest.rdlc");
                // The inactivated patient test layout is distinct from ExceptionPatientTest. The
                // handler compares names for equality, not by prefix, so the two never match each
                // other.
                using var patientTestInactivatedSubReportDataStream =
                    reportAssembly.GetManifestResourceStream(
                        "gov.va.med.vbecs.reports.ExceptionReport.ExceptionPatientTestInactivated.rdlc");
                using var unitAboRhSubReportDataStream =
                    reportAssembly.GetManifestResourceStream(
                        "gov.va.med.vbecs.reports.ExceptionReport.ExceptionUnitAboRh.rdlc");
                using var unitModificationSubReportDataStream =
                    reportAssembly.GetManifestResourceStream(
                        "gov.va.med.vbecs.reports.ExceptionReport.ExceptionUnitModification.rdlc");
                using var unitSelectionSubReportDataStream =
                    reportAssembly.GetManifestResourceStream(
                        "gov.va.med.vbecs.reports.ExceptionReport.ExceptionUnitSelection.rdlc");
                // The label mismatch layout is kept in a variable named for unit mismatch. Its
                // data later comes from the UnitMismatch key.
                using var unitMismatchSubReportDataStream =
                    reportAssembly.GetManifestResourceStream(
                        "gov.va.med.vbecs.reports.ExceptionReport.ExceptionLabelMismatch.rdlc");
                using var cautionTagPrintingSubReportDataStream =
                    reportAssembly.GetManifestResourceStream(
                        "gov.va.med.vbecs.reports.ExceptionReport.ExceptionCautionTagBTRFPrinting.rdlc");
                using var trwSpecimenSubReportDataStream =
                    reportAssembly.GetManifestResourceStream(
                        "gov.va.med.vbecs.reports.ExceptionReport.ExceptionTrwSpecimen.rdlc");
                // The transfusion reaction workup layout. ExceptionTrwSpecimen just above is a
                // different subreport with its own key.
                using var trwSubReportDataStream =
                    reportAssembly.GetManifestResourceStream(
                        "gov.va.med.vbecs.reports.ExceptionReport.ExceptionTransfusionReactionWorkup.rdlc");
                using var antigenTestSubReportDataStream =
                    reportAssembly.GetManifestResourceStream(
                        "gov.va.med.vbecs.reports.ExceptionReport.ExceptionAntigenTest.rdlc");
                using var unitTestSubReportDataStream =
                    reportAssembly.GetManifestResourceStream(
                        "gov.va.med.vbecs.reports.ExceptionReport.ExceptionUnitTest.rdlc");
                using var returnIssuedUnitSubReportDataStream =
                    reportAssembly.GetManifestResourceStream(
                        "gov.va.med.vbecs.reports.ExceptionReport.ExceptionReturnIssuedUnit.rdlc");
                // The transfusion layout. Its name is a prefix of
                // ExceptionTransfusionReactionWorkup, but exact string equality keeps the two
                // apart in the handler.
                using var transfusionSubReportDataStream =
                    reportAssembly.GetManifestResourceStream(
                        "gov.va.med.vbecs.reports.ExceptionReport.ExceptionTransfusion.rdlc");
                using var unitSupplySubReportDataStream =
                    reportAssembly.GetManifestResourceStream(
                        "gov.va.med.vbecs.reports.ExceptionReport.ExceptionUnitSupply.rdlc");
                using var expiredUnitSubReportDataStream =
                    reportAssembly.GetManifestResourceStream(
                        "gov.va.med.vbecs.reports.ExceptionReport.ExceptionExpiredUnit.rdlc");
                using var unitIssueSubReportDataStream =
                    reportAssembly.GetManifestResourceStream(
                        "gov.va.med.vbecs.reports.ExceptionReport.ExceptionUnitIssue.rdlc");
                using var patientRestrictionSubReportDataStream =
                    reportAssembly.GetManifestResourceStream(
                        "gov.va.med.vbecs.reports.ExceptionReport.ExceptionPatientRestriction.rdlc");
                // The ER-issued testing problem layout. Its name uses "ER" in capitals, and that
                // exact casing must be kept in all three places the name appears.
                using var unitERIssuedTestingSubReportDataStream =
                    reportAssembly.GetManifestResourceStream(
                        "gov.va.med.vbecs.reports.ExceptionReport.ExceptionUnitERIssuedTestingProblem.rdlc");
                using var expiredOrderSubReportDataStream =
                    reportAssembly.GetManifestResourceStream(
                        "gov.va.med.vbecs.reports.ExceptionReport.ExceptionExpiredOrder.rdlc");
                using var removeFinalUnitStatusSubReportDataStream =
                    reportAssembly.GetManifestResourceStream(
                        "gov.va.med.vbecs.reports.ExceptionReport.ExceptionRemoveFinalUnitStatus.rdlc");
                using var inconclusiveCrossmatchSubReportDataStream =
                    reportAssembly.GetManifestResourceStream(
                        "gov.va.med.vbecs.reports.ExceptionReport.ExceptionInconclusiveCrossmatch.rdlc");
                // Last of the subreport streams. Adding a subreport takes a stream here, a
                // LoadSubreportDefinition call below and a branch in LoadSubreportsEventHandler,
                // all spelled identically.
                using var electronicTransfusionSubReportDataStream =
                    reportAssembly.GetManifestResourceStream(
                        "gov.va.med.vbecs.reports.ExceptionReport.ExceptionElectronicTransfusion.rdlc");

                #endregion

                // Subscribed before any render is requested, because the viewer raises
                // SubreportProcessing for each subreport instance it processes, and without a
                // handler the subreports get no data. LoadExceptionReport is called only from the
                // constructor, so the handler is attached once.
                this.rvExceptionReport.LocalReport.SubreportProcessing +=
                    this.LoadSubreportsEventHandler;
                // Main, header and footer sources are added together. The viewer matches them to
                // the layout by name, so only their names matter, not their order.
                this.rvExceptionReport.LocalReport.DataSources.Add(exceptionReportData);
                this.rvExceptionReport.LocalReport.DataSources.Add(exceptionHeaderData);
                this.rvExceptionReport.LocalReport.DataSources.Add(exceptionFooterData);

                #region Bind rdlc files to vbecs.

                // Loads the main layout. Each name passed to LoadSubreportDefinition below must be
                // the subreport name the main layout refers to. That same name reaches
                // LoadSubreportsEventHandler as ReportPath.
                rvExceptionReport.LocalReport.LoadReportDefinition(exceptionDataStream);
                // The QC subreport name here must match the "ExceptionQC" string tested first in
                // the handler.
                this.rvExceptionReport.LocalReport.LoadSubreportDefinition("ExceptionQC", qcSubReportDataStream);
                this.rvExceptionReport.LocalReport.LoadSubreportDefinition("ExceptionQCInactivated",
                    qcInactivateSubReportDataStream);
                this.rvExceptionReport.LocalReport.LoadSubreportDefinition("ExceptionQCNotPerformed",
                    qcNotPerformedSubReportDataStream);
                this.rvExceptionReport.LocalReport.LoadSubreportDefinition("ExceptionEmergencyIssueOrder",
                    emergencyIssueOrderSubReportDataStream);
                this.rvExceptionReport.LocalReport.LoadSubreportDefinition("ExceptionQuarantine",
                    quarantineSubReportDataStream);
                this.rvExceptionReport.LocalReport.LoadSubreportDefinition("ExceptionReflexTest",
                    reflexTestSubReportDataStream);
                this.rvExceptionReport.LocalReport.LoadSubreportDefinition("ExceptionSpecimen",
                    specimenSubReportDataStream);
                this.rvExceptionReport.LocalReport.LoadSubreportDefinition("ExceptionPatientAboRh",
                    patientAboRhSubReportDataStream);
                this.rvExceptionReport.LocalReport.LoadSubreportDefinition("ExceptionPatientAboRhDiscrepancy",
                    patientAboRhDiscrepancySubReportDataStream);
                this.rvExceptionReport.LocalReport.LoadSubreportDefinition("ExceptionPatientAntigenDiscrepancy",
                    patientAntigenDiscrepancySubReportDataStream);
                this.rvExceptionReport.LocalReport.LoadSubreportDefinition("ExceptionPatientTest",
                    patientTestSubReportDataStream);
                this.rvExceptionReport.LocalReport.LoadSubreportDefinition("ExceptionPatientTestInactivated",
                    patientTestInactivatedSubReportDataStream);
                this.rvExceptionReport.LocalReport.LoadSubreportDefinition("ExceptionUnitAboRh",
                    unitAboRhSubReportDataStream);
                this.rvExceptionReport.LocalReport.LoadSubreportDefinition("ExceptionUnitModification",
                    unitModificationSubReportDataStream);
                this.rvExceptionReport.LocalReport.LoadSubreportDefinition("ExceptionUnitSelection",
                    unitSelectionSubReportDataStream);
                // The label mismatch layout is bound under "ExceptionLabelMismatch". That name
                // matches the handler branch even though the stream variable is named for unit
                // mismatch.
                this.rvExceptionReport.LocalReport.LoadSubreportDefinition("ExceptionLabelMismatch",
                    unitMismatchSubReportDataStream);
                this.rvExceptionReport.LocalReport.LoadSubreportDefinition("ExceptionCautionTagBTRFPrinting",
                    cautionTagPrintingSubReportDataStream);
                this.rvExceptionReport.LocalReport.LoadSubreportDefinition("ExceptionTrwSpecimen",
                    trwSpecimenSubReportDataStream);
                this.rvExceptionReport.LocalReport.LoadSubreportDefinition("ExceptionTransfusionReactionWorkup",
                    trwSubReportDataStream);
                this.rvExceptionReport.LocalReport.LoadSubreportDefinition("ExceptionAntigenTest",
                    antigenTestSubReportDataStream);
                this.rvExceptionReport.LocalReport.LoadSubreportDefinition("ExceptionUnitTest",
                    unitTestSubReportDataStream);
                this.rvExceptionReport.LocalReport.LoadSubreportDefinition("ExceptionReturnIssuedUnit",
                    returnIssuedUnitSubReportDataStream);
                this.rvExceptionReport.LocalReport.LoadSubreportDefinition("ExceptionTransfusion",
                    transfusionSubReportDataStream);
                this.rvExceptionReport.LocalReport.LoadSubreportDefinition("ExceptionUnitSupply",
                    unitSupplySubReportDataStream);
                this.rvExceptionReport.LocalReport.LoadSubreportDefinition("ExceptionExpiredUnit",
                    expiredUnitSubReportDataStream);
                this.rvExceptionReport.LocalReport.LoadSubreportDefinition("ExceptionUnitIssue",
                    unitIssueSubReportDataStream);
                this.rvExceptionReport.LocalReport.LoadSubreportDefinition("ExceptionPatientRestriction",
                    patientRestrictionSubReportDataStream);
                this.rvExceptionReport.LocalReport.LoadSubreportDefinition("ExceptionUnitERIssuedTestingProblem",
                    unitERIssuedTestingSubReportDataStream);
                this.rvExceptionReport.LocalReport.LoadSubreportDefinition("ExceptionExpiredOrder",
                    expiredOrderSubReportDataStream);
                this.rvExceptionReport.LocalReport.LoadSubreportDefinition("ExceptionRemoveFinalUnitStatus",
                    removeFinalUnitStatusSubReportDataStream);
                this.rvExceptionReport.LocalReport.LoadSubreportDefinition("ExceptionInconclusiveCrossmatch",
                    inconclusiveCrossmatchSubReportDataStream);
                // Each stream declared above is passed to exactly one call in this block, and each
                // name used here has a matching branch in LoadSubreportsEventHandler.
                this.rvExceptionReport.LocalReport.LoadSubreportDefinition("ExceptionElectronicTransfusion",
                    electronicTransfusionSubReportDataStream);

                #endregion

                // Check if report is preliminary report
                rvExceptionReport.LocalReport.SetParameters(
                    endDate.Date.Equals(BOL.VBECSDateTime.GetDivisionCurrentDateTime().Date)
                        ? new ReportParameter("PreliminaryReport", "true")
                        : new ReportParameter("PreliminaryReport", "false"));

                //Render the pages
                this.rvExceptionReport.RefreshReport();
            }
            catch (Exception)
            {
                // Rethrows with the original stack trace intact, so any failure surfaces from the
                // constructor and no form object reaches the caller.
                throw;
            }
        }

        /// <summary>
        /// Handles loading all the data for the subreports as they are requested by the main DataSource 
        /// </summary>
        private void LoadSubreportsEventHandler(object sender, SubreportProcessingEventArgs e)
        {
            //Main Subreports
            if (e.ReportPath == "ExceptionQC" ||
                e.DataSourceNames[0] == "ExceptionQCDataSet")
            {
                // Every branch follows one pattern. It matches on ReportPath or on the first data
                // set name the subreport declares, then builds a ReportDataSource. That source is
                // filled from the stored Hashtable only when the entry is a DataSet with tables,
                // and it is added to e.DataSources either way. Branches are tested top to bottom
                // and the first match wins. String == is ordinal and case-sensitive, so every name
                // must match exactly.
                var qcData = new ReportDataSource();
                // The null check comes first, so a missing key short-circuits before the cast.
                // With no usable table the data source is still added, but with no name and no
                // value.
                if (this._exceptionReports[ExceptionReportType.Qc] != null &&
                    ((DataSet) this._exceptionReports[ExceptionReportType.Qc]).Tables.Count > 0)
                {
                    // Only table 0 of the QC DataSet is passed. If the DataSet held two tables,
                    // the second would never reach the subreport.
                    qcData.Name = "ExceptionQCDataSet";
                    qcData.Value = ((DataSet) this._exceptionReports[ExceptionReportType.Qc]).Tables[0];
                }
                // Added in every case, so each processing event that lands in this branch gives
                // the subreport exactly one data source.
                e.DataSources.Add(qcData);
            }
            else if (e.ReportPath == "ExceptionQCInactivated" ||
                     e.DataSourceNames[0] == "ExceptionQCInactivatedDataSet")
            {
                var qcInactivatedData = new ReportDataSource();
                if (this._exceptionReports[ExceptionReportType.QcInactivated] != null &&
                    ((DataSet) this._exceptionReports[ExceptionReportType.QcInactivated]).Tables.Count > 0)
                {
                    qcInactivatedData.Name = "ExceptionQCInactivatedDataSet";
                    qcInactivatedData.Value =
                        ((DataSet) this._exceptionReports[ExceptionReportType.QcInactivated]).Tables[0];
                }
                // As with QC, the inactivated QC subreport gets its source even when the
                // QcInactivated entry is missing.
                e.DataSources.Add(qcInactivatedData);
            }

            else if (e.ReportPath == "ExceptionQCNotPerformed" ||
                     e.DataSourceNames[0] == "ExceptionQCNotPerformedDataSet")
            {
                // Only the first declared data set name, DataSourceNames[0], is examined. A
                // subreport declaring several data sets is matched on its first one alone.
                var qcNotPerformedData = new ReportDataSource();
                if (this._exceptionReports[ExceptionReportType.QcNotPerformed] != null &&
                    ((DataSet) this._exceptionReports[ExceptionReportType.QcNotPerformed]).Tables.Count > 0)
                {
                    qcNotPerformedData.Name = "ExceptionQCNotPerformedDataSet";
                    qcNotPerformedData.Value =
                        ((DataSet) this._exceptionReports[ExceptionReportType.QcNotPerformed]).Tables[0];
                }
                e.DataSources.Add(qcNotPerformedData);
            }

            else if (e.ReportPath == "ExceptionEmergencyIssueOrder" ||
                     e.DataSourceNames[0] == "ExceptionEmergencyIssueOrderDataSet")
            {
                // Example: if the EmergencyIssueOrder entry is a DataSet with zero tables,
                // Tables.Count is 0 and the guard fails. The subreport then receives the unnamed,
                // empty source.
                var emergencyIssueOrderData = new ReportDataSource();
                if (this._exceptionReports[ExceptionReportType.EmergencyIssueOrder] != null &&
                    ((DataSet) this._exceptionReports[ExceptionReportType.EmergencyIssueOrder]).Tables.Count > 0)
                {
                    emergencyIssueOrderData.Name = "ExceptionEmergencyIssueOrderDataSet";
                    emergencyIssueOrderData.Value =
                        ((DataSet) this._exceptionReports[ExceptionReportType.EmergencyIssueOrder]).Tables[0];
                }
                e.DataSources.Add(emergencyIssueOrderData);
            }

            else if (e.ReportPath == "ExceptionQuarantine" ||
                     e.DataSourceNames[0] == "ExceptionQuarantineDataSet")
            {
                // Either test is enough. A subreport referenced under another path still lands
                // here when its first data set is named "ExceptionQuarantineDataSet".
                var quarantineData = new ReportDataSource();
                if (this._exceptionReports[ExceptionReportType.Quarantine] != null &&
                    ((DataSet) this._exceptionReports[ExceptionReportType.Quarantine]).Tables.Count > 0)
                {
                    quarantineData.Name = "ExceptionQuarantineDataSet";
                    quarantineData.Value = ((DataSet) this._exceptionReports[ExceptionReportType.Quarantine]).Tables[0];
                }
                e.DataSources.Add(quarantineData);
            }

            else if (e.ReportPath == "ExceptionReflexTest" ||
                     e.DataSourceNames[0] == "ExceptionReflexTestDataSet")
            {
                var reflexTestData = new ReportDataSource();
                if (this._exceptionReports[ExceptionReportType.ReflexTest] != null &&
                    ((DataSet) this._exceptionReports[ExceptionReportType.ReflexTest]).Tables.Count > 0)
                {
                    reflexTestData.Name = "ExceptionReflexTestDataSet";
                    reflexTestData.Value =
                        ((DataSet) this._exceptionReports[ExceptionReportType.ReflexTest]).Tables[0];
                }
                e.DataSources.Add(reflexTestData);
            }

            else if (e.ReportPath == "ExceptionSpecimen" ||
                     e.DataSourceNames[0] == "ExceptionSpecimenDataSet")
            {
                var specimenData = new ReportDataSource();
                // Example: if the Specimen entry holds something other than a DataSet, the null
                // test passes and the cast throws InvalidCastException inside the viewer's
                // processing event.
                if (this._exceptionReports[ExceptionReportType.Specimen] != null &&
                    ((DataSet) this._exceptionReports[ExceptionReportType.Specimen]).Tables.Count > 0)
                {
                    specimenData.Name = "ExceptionSpecimenDataSet";
                    specimenData.Value =
                        ((DataSet) this._exceptionReports[ExceptionReportType.Specimen]).Tables[0];
                }
                e.DataSources.Add(specimenData);
            }

            else if (e.ReportPath == "ExceptionPatientAboRh" ||
                     e.DataSourceNames[0] == "ExceptionPatientAboRhDataSet")
            {
                var patientAboRhData = new ReportDataSource();
                if (this._exceptionReports[ExceptionReportType.PatientAboRh] != null &&
                    ((DataSet) this._exceptionReports[ExceptionReportType.PatientAboRh]).Tables.Count > 0)
                {
                    patientAboRhData.Name = "ExceptionPatientAboRhDataSet";
                    patientAboRhData.Value =
                        ((DataSet) this._exceptionReports[ExceptionReportType.PatientAboRh]).Tables[0];
                }
                e.DataSources.Add(patientAboRhData);
            }

            else if (e.ReportPath == "ExceptionPatientAboRhDiscrepancy" ||
                     e.DataSourceNames[0] == "ExceptionPatientAboRhDiscrepancyDataSet")
            {
                var patientAboRhDiscrepancyData = new ReportDataSource();
                if (this._exceptionReports[ExceptionReportType.PatientAboRhDiscrepancy] != null &&
                    ((DataSet) this._exceptionReports[ExceptionReportType.PatientAboRhDiscrepancy]).Tables.Count > 0)
                {
                    patientAboRhDiscrepancyData.Name = "ExceptionPatientAboRhDiscrepancyDataSet";
                    patientAboRhDiscrepancyData.Value =
                        ((DataSet) this._exceptionReports[ExceptionReportType.PatientAboRhDiscrepancy]).Tables[
                            0];
                }
                e.DataSources.Add(patientAboRhDiscrepancyData);
            }

            else if (e.ReportPath == "ExceptionPatientAntigenDiscrepancy" ||
                     e.DataSourceNames[0] == "ExceptionPatientAntigenDiscrepancyDataSet")
            {
                var patientAntigenData = new ReportDataSource();
                if (this._exceptionReports[ExceptionReportType.PatientAntigenDiscrepancy] != null &&
                    ((DataSet) this._exceptionReports[ExceptionReportType.PatientAntigenDiscrepancy]).Tables
                        .Count > 0)
                {
                    patientAntigenData.Name = "ExceptionPatientAntigenDiscrepancyDataSet";
                    patientAntigenData.Value =
                        ((DataSet) this._exceptionReports[ExceptionReportType.PatientAntigenDiscrepancy])
                            .Tables[0];
                }
                e.DataSources.Add(patientAntigenData);
            }

            else if (e.ReportPath == "ExceptionPatientTest" ||
                     e.DataSourceNames[0] == "ExceptionPatientTestDataSet")
            {
                // "ExceptionPatientTest" is checked before the inactivated variant. Because
                // equality is exact, "ExceptionPatientTestInactivated" falls through to its own
                // branch below.
                var patientTestData = new ReportDataSource();
                if (this._exceptionReports[ExceptionReportType.PatientTest] != null &&
                    ((DataSet) this._exceptionReports[ExceptionReportType.PatientTest]).Tables.Count > 0)
                {
                    patientTestData.Name = "ExceptionPatientTestDataSet";
                    patientTestData.Value =
                        ((DataSet) this._exceptionReports[ExceptionReportType.PatientTest]).Tables[0];
                }
                e.DataSources.Add(patientTestData);
            }

            else if (e.ReportPath == "ExceptionPatientTestInactivated" ||
                     e.DataSourceNames[0] == "ExceptionPatientTestInactivatedDataSet")
            {
                var patientTestInactivatedData = new ReportDataSource();
                if (this._exceptionReports[ExceptionReportType.PatientTestInactivated] != null &&
                    ((DataSet) this._exceptionReports[ExceptionReportType.PatientTestInactivated]).Tables.Count >
                    0)
                {
                    patientTestInactivatedData.Name = "ExceptionPatientTestInactivatedDataSet";
                    patientTestInactivatedData.Value =
                        ((DataSet) this._exceptionReports[ExceptionReportType.PatientTestInactivated])
                            .Tables[0];
                }
                e.DataSources.Add(patientTestInactivatedData);
            }

            else if (e.ReportPath == "ExceptionUnitAboRh" ||
                     e.DataSourceNames[0] == "ExceptionUnitAboRhDataSet")
            {
                var unitAboRhData = new ReportDataSource();
                // The unit ABO/Rh data comes from the UnitAboRh key, separate from the patient
                // ABO/Rh key above.
                if (this._exceptionReports[ExceptionReportType.UnitAboRh] != null &&
                    ((DataSet) this._exceptionReports[ExceptionReportType.UnitAboRh]).Tables.Count > 0)
                {
                    unitAboRhData.Name = "ExceptionUnitAboRhDataSet";
                    unitAboRhData.Value =
                        ((DataSet) this._exceptionReports[ExceptionReportType.UnitAboRh]).Tables[0];
                }
                e.DataSources.Add(unitAboRhData);
            }

            else if (e.ReportPath == "ExceptionUnitModification" ||
                     e.DataSourceNames[0] == "ExceptionUnitModificationDataSet")
            {
                var unitModificationData = new ReportDataSource();
                if (this._exceptionReports[ExceptionReportType.UnitModification] != null &&
                    ((DataSet) this._exceptionReports[ExceptionReportType.UnitModification]).Tables.Count > 0)
                {
                    unitModificationData.Name = "ExceptionUnitModificationDataSet";
                    unitModificationData.Value =
                        ((DataSet) this._exceptionReports[ExceptionReportType.UnitModification]).Tables[0];
                }
                e.DataSources.Add(unitModificationData);
            }

            else if (e.ReportPath == "ExceptionUnitSelection" ||
                     e.DataSourceNames[0] == "ExceptionUnitSelectionDataSet")
            {
                var unitSelectionData = new ReportDataSource();
                if (this._exceptionReports[ExceptionReportType.UnitSelection] != null &&
                    ((DataSet) this._exceptionReports[ExceptionReportType.UnitSelection]).Tables.Count > 0)
                {
                    unitSelectionData.Name = "ExceptionUnitSelectionDataSet";
                    unitSelectionData.Value =
                        ((DataSet) this._exceptionReports[ExceptionReportType.UnitSelection]).Tables[0];
                }
                e.DataSources.Add(unitSelectionData);
            }

            else if (e.ReportPath == "ExceptionLabelMismatch" ||
                     e.DataSourceNames[0] == "ExceptionLabelMismatchDataSet")
            {
                var unitMismatchData = new ReportDataSource();
                // The LabelMismatch subreport is filled from the UnitMismatch key. The Hashtable
                // key and the report strings differ here, so renaming one does not rename the
                // other.
                if (this._exceptionReports[ExceptionReportType.UnitMismatch] != null &&
                    ((DataSet) this._exceptionReports[ExceptionReportType.UnitMismatch]).Tables.Count > 0)
                {
                    unitMismatchData.Name = "ExceptionLabelMismatchDataSet";
                    unitMismatchData.Value =
                        ((DataSet) this._exceptionReports[ExceptionReportType.UnitMismatch]).Tables[0];
                }
                e.DataSources.Add(unitMismatchData);
            }

            else if (e.ReportPath == "ExceptionCautionTagBTRFPrinting" ||
                     e.DataSourceNames[0] == "ExceptionCautionTagBTRFPrintingDataSet")
            {
                var cautionTagPrintingData = new ReportDataSource();
                // The CautionTagBTRFPrinting key and both strings must stay in step with the
                // "ExceptionCautionTagBTRFPrinting" name bound in LoadExceptionReport.
                if (this._exceptionReports[ExceptionReportType.CautionTagBTRFPrinting] != null &&
                    ((DataSet) this._exceptionReports[ExceptionReportType.CautionTagBTRFPrinting]).Tables.Count >
                    0)
                {
                    cautionTagPrintingData.Name = "ExceptionCautionTagBTRFPrintingDataSet";
                    cautionTagPrintingData.Value =
                        ((DataSet) this._exceptionReports[ExceptionReportType.CautionTagBTRFPrinting])
                            .Tables[0];
                }
                e.DataSources.Add(cautionTagPrintingData);
            }

            else if (e.ReportPath == "ExceptionTrwSpecimen" ||
                     e.DataSourceNames[0] == "ExceptionTrwSpecimenDataSet")
            {
                var trwSpecimenData = new ReportDataSource();
                if (this._exceptionReports[ExceptionReportType.TrwSpecimen] != null &&
                    ((DataSet) this._exceptionReports[ExceptionReportType.TrwSpecimen]).Tables.Count > 0)
                {
                    trwSpecimenData.Name = "ExceptionTrwSpecimenDataSet";
                    trwSpecimenData.Value =
                        ((DataSet) this._exceptionReports[ExceptionReportType.TrwSpecimen]).Tables[0];
                }
                e.DataSources.Add(trwSpecimenData);
            }

            else if (e.ReportPath == "ExceptionTransfusionReactionWorkup" ||
                     e.DataSourceNames[0] == "ExceptionTransfusionReactionWorkupDataSet")
            {
                var trwData = new ReportDataSource();
                if (this._exceptionReports[ExceptionReportType.TransfusionReactionWorkup] != null &&
                    ((DataSet) this._exceptionReports[ExceptionReportType.TransfusionReactionWorkup]).Tables
                        .Count > 0)
                {
                    // The TransfusionReactionWorkup key feeds this subreport, while
                    // ExceptionTrwSpecimen above draws on the separate TrwSpecimen key.
                    trwData.Name = "ExceptionTransfusionReactionWorkupDataSet";
                    trwData.Value =
                        ((DataSet) this._exceptionReports[ExceptionReportType.TransfusionReactionWorkup])
                            .Tables[0];
                }
                e.DataSources.Add(trwData);
            }

            else if (e.ReportPath == "ExceptionAntigenTest" ||
                     e.DataSourceNames[0] == "ExceptionAntigenTestDataSet")
            {
                var antigenTestData = new ReportDataSource();
                if (this._exceptionReports[ExceptionReportType.AntigenTest] != null &&
                    ((DataSet) this._exceptionReports[ExceptionReportType.AntigenTest]).Tables.Count > 0)
                {
                    antigenTestData.Name = "ExceptionAntigenTestDataSet";
                    antigenTestData.Value =
                        ((DataSet) this._exceptionReports[ExceptionReportType.AntigenTest]).Tables[0];
                }
                e.DataSources.Add(antigenTestData);
            }

            else if (e.ReportPath == "ExceptionUnitTest" ||
                     e.DataSourceNames[0] == "ExceptionUnitTestDataSet")
            {
                var unitTestData = new ReportDataSource();
                if (this._exceptionReports[ExceptionReportType.UnitTest] != null &&
                    ((DataSet) this._exceptionReports[ExceptionReportType.UnitTest]).Tables.Count > 0)
                {
                    unitTestData.Name = "ExceptionUnitTestDataSet";
                    unitTestData.Value =
                        ((DataSet) this._exceptionReports[ExceptionReportType.UnitTest]).Tables[0];
                }
                e.DataSources.Add(unitTestData);
            }

            else if (e.ReportPath == "ExceptionReturnIssuedUnit" ||
                     e.DataSourceNames[0] == "ExceptionReturnIssuedUnitDataSet")
            {
                var returnIssuedUnitData = new ReportDataSource();
                if (this._exceptionReports[ExceptionReportType.ReturnIssuedUnit] != null &&
                    ((DataSet) this._exceptionReports[ExceptionReportType.ReturnIssuedUnit]).Tables.Count > 0)
                {
                    returnIssuedUnitData.Name = "ExceptionReturnIssuedUnitDataSet";
                    returnIssuedUnitData.Value =
                        ((DataSet) this._exceptionReports[ExceptionReportType.ReturnIssuedUnit]).Tables[0];
                }
                e.DataSources.Add(returnIssuedUnitData);
            }

            else if (e.ReportPath == "ExceptionTransfusion" ||
                     e.DataSourceNames[0] == "ExceptionTransfusionDataSet")
            {
                // Exact equality means "ExceptionTransfusion" matches only itself; the reaction
                // workup branch earlier has already claimed its own longer name.
                var transfusionData = new ReportDataSource();
                if (this._exceptionReports[ExceptionReportType.Transfusion] != null &&
                    ((DataSet) this._exceptionReports[ExceptionReportType.Transfusion]).Tables.Count > 0)
                {
                    transfusionData.Name = "ExceptionTransfusionDataSet";
                    transfusionData.Value =
                        ((DataSet) this._exceptionReports[ExceptionReportType.Transfusion]).Tables[0];
                }
                e.DataSources.Add(transfusionData);
            }

            else if (e.ReportPath == "ExceptionUnitSupply" ||
                     e.DataSourceNames[0] == "ExceptionUnitSupplyDataSet")
            {
                var unitSupplyData = new ReportDataSource();
                if (this._exceptionReports[ExceptionReportType.UnitSupply] != null &&
                    ((DataSet) this._exceptionReports[ExceptionReportType.UnitSupply]).Tables.Count > 0)
                {
                    unitSupplyData.Name = "ExceptionUnitSupplyDataSet";
                    unitSupplyData.Value =
                        ((DataSet) this._exceptionReports[ExceptionReportType.UnitSupply]).Tables[0];
                }
                e.DataSources.Add(unitSupplyData);
            }

            else if (e.ReportPath == "ExceptionExpiredUnit" ||
                     e.DataSourceNames[0] == "ExceptionExpiredUnitDataSet")
            {
                var expiredUnitData = new ReportDataSource();
                if (this._exceptionReports[ExceptionReportType.ExpiredUnit] != null &&
                    ((DataSet) this._exceptionReports[ExceptionReportType.ExpiredUnit]).Tables.Count > 0)
                {
                    expiredUnitData.Name = "ExceptionExpiredUnitDataSet";
                    expiredUnitData.Value =
                        ((DataSet) this._exceptionReports[ExceptionReportType.ExpiredUnit]).Tables[0];
                }
                e.DataSources.Add(expiredUnitData);
            }

            else if (e.ReportPath == "ExceptionUnitIssue" ||
                     e.DataSourceNames[0] == "ExceptionUnitIssueDataSet")
            {
                var unitIssueData = new ReportDataSource();
                // Unit issue rows come from the UnitIssue key, and like every branch only the
                // first table of that DataSet is used.
                if (this._exceptionReports[ExceptionReportType.UnitIssue] != null &&
                    ((DataSet) this._exceptionReports[ExceptionReportType.UnitIssue]).Tables.Count > 0)
                {
                    unitIssueData.Name = "ExceptionUnitIssueDataSet";
                    unitIssueData.Value =
                        ((DataSet) this._exceptionReports[ExceptionReportType.UnitIssue]).Tables[0];
                }
                e.DataSources.Add(unitIssueData);
            }

            else if (e.ReportPath == "ExceptionPatientRestriction" ||
                     e.DataSourceNames[0] == "ExceptionPatientRestrictionDataSet")
            {
                var patientRestrictionData = new ReportDataSource();
                if (this._exceptionReports[ExceptionReportType.PatientRestriction] != null &&
                    ((DataSet) this._exceptionReports[ExceptionReportType.PatientRestriction]).Tables.Count >
                    0)
                {
                    patientRestrictionData.Name = "ExceptionPatientRestrictionDataSet";
                    patientRestrictionData.Value =
                        ((DataSet) this._exceptionReports[ExceptionReportType.PatientRestriction]).Tables[0];
                }
                e.DataSources.Add(patientRestrictionData);
            }

            else if (e.ReportPath == "ExceptionUnitERIssuedTestingProblem" ||
                     e.DataSourceNames[0] == "ExceptionUnitERIssuedTestingProblemDataSet")
            {
                var unitErIssuedTestingData = new ReportDataSource();
                // The key is written UnitErIssuedTestingProblem while the report strings use "ER".
                // Only the strings are compared, so their exact casing is what must match the
                // layout.
                if (this._exceptionReports[ExceptionReportType.UnitErIssuedTestingProblem] != null &&
                    ((DataSet) this._exceptionReports[ExceptionReportType.UnitErIssuedTestingProblem]).Tables.Count >
                    0)
                {
                    unitErIssuedTestingData.Name = "ExceptionUnitERIssuedTestingProblemDataSet";
                    unitErIssuedTestingData.Value =
                        ((DataSet) this._exceptionReports[ExceptionReportType.UnitErIssuedTestingProblem])
                            .Tables[0];
                }
                e.DataSources.Add(unitErIssuedTestingData);
            }

            else if (e.ReportPath == "ExceptionExpiredOrder" ||
                     e.DataSourceNames[0] == "ExceptionExpiredOrderDataSet")
            {
                var expiredOrderData = new ReportDataSource();
                // Data for the expired order subreport comes from the ExpireOrder key, whose
                // spelling differs from the report and data set names.
                if (this._exceptionReports[ExceptionReportType.ExpireOrder] != null &&
                    ((DataSet) this._exceptionReports[ExceptionReportType.ExpireOrder]).Tables.Count > 0)
                {
                    expiredOrderData.Name = "ExceptionExpiredOrderDataSet";
                    expiredOrderData.Value =
                        ((DataSet) this._exceptionReports[ExceptionReportType.ExpireOrder]).Tables[0];
                }
                e.DataSources.Add(expiredOrderData);
            }

            else if (e.ReportPath == "ExceptionRemoveFinalUnitStatus" ||
                     e.DataSourceNames[0] == "ExceptionRemoveFinalUnitStatusDataSet")
            {
                var removeFinalUnitStatusData = new ReportDataSource();
                if (this._exceptionReports[ExceptionReportType.RemoveFinalUnitStatus] != null &&
                    ((DataSet) this._exceptionReports[ExceptionReportType.RemoveFinalUnitStatus]).Tables.Count >
                    0)
                {
                    removeFinalUnitStatusData.Name = "ExceptionRemoveFinalUnitStatusDataSet";
                    removeFinalUnitStatusData.Value =
                        ((DataSet) this._exceptionReports[ExceptionReportType.RemoveFinalUnitStatus]).Tables[
                            0];
                }
                e.DataSources.Add(removeFinalUnitStatusData);
            }

            else if (e.ReportPath == "ExceptionInconclusiveCrossmatch" ||
                     e.DataSourceNames[0] == "ExceptionInconclusiveCrossmatchDataSet")
            {
                var inconclusiveCrossmatchData = new ReportDataSource();
                // Example: an InconclusiveCrossmatch DataSet with one table passes the guard, and
                // that table becomes the subreport's "ExceptionInconclusiveCrossmatchDataSet".
                if (this._exceptionReports[ExceptionReportType.InconclusiveCrossmatch] != null &&
                    ((DataSet) this._exceptionReports[ExceptionReportType.InconclusiveCrossmatch]).Tables.Count >
                    0)
                {
                    inconclusiveCrossmatchData.Name = "ExceptionInconclusiveCrossmatchDataSet";
                    inconclusiveCrossmatchData.Value =
                        ((DataSet) this._exceptionReports[ExceptionReportType.InconclusiveCrossmatch])
                            .Tables[0];
                }
                e.DataSources.Add(inconclusiveCrossmatchData);
            }

            else if (e.ReportPath == "ExceptionElectronicTransfusion" ||
                     e.DataSourceNames[0] == "ExceptionElectronicTransfusionDataSet")
            {
                var electronicTransfusionData = new ReportDataSource();
                if (this._exceptionReports[ExceptionReportType.ElectronicTransfusion] != null &&
                    ((DataSet) this._exceptionReports[ExceptionReportType.ElectronicTransfusion]).Tables.Count >
                    0)
                {
                    electronicTransfusionData.Name = "ExceptionElectronicTransfusionDataSet";
                    electronicTransfusionData.Value =
                        ((DataSet) this._exceptionReports[ExceptionReportType.ElectronicTransfusion]).Tables[
                            0];
                }
                // This is the last branch. If none of the branches match, the handler adds nothing
                // and the subreport is processed without a data source from here.
                e.DataSources.Add(electronicTransfusionData);
            }
        }

        #endregion

        #region Form events

        /// <summary>
        /// Send the report to the application report viewer
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            // Calls the viewer's own PrintDialog for the rendered report. An
            // InvalidOperationException is swallowed, so a click that arrives before a render has
            // finished does nothing visible.
            try
            {
                this.rvExceptionReport.PrintDialog();
            }
            catch (InvalidOperationException)
            {
                // The report has not been rendered yet
            }
        }

        /// <summary>
        /// Close the report screen
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            // Closes the form. Because the button's DialogResult is Cancel, a modal caller sees
            // Cancel.
            this.Close();
        }

        /// <summary>
        /// Loads the report viewer when the form loads, keeps the report layout if fresh from resize
        /// </summary>
        private void FrmExceptionReport_Load(object sender, EventArgs e)
        {
            // Requests another render once the form has loaded; the render from
            // LoadExceptionReport was requested during construction. Each render raises
            // SubreportProcessing again, so the stored Hashtable is read again.
            this.rvExceptionReport.RefreshReport();
        }

        /// <summary>
        /// Handles the issue of the print button. If the report takes too long to refresh, 
        /// then the button is disabled until the RenderingComplete event is triggered
        /// in the report viewer control.
        /// </summary>
        private void rvExceptionReport_RenderingBegin(object sender, CancelEventArgs e)
        {
            // Turns Print off as each render starts, including the one requested from the Load
            // handler, so PrintDialog is not reached during rendering. The event itself is not
            // cancelled.
            this.btnPrint.Enabled = false;
        }


        /// <summary>
        /// Handles the issue of the print button. If the report takes too long to refresh, 
        /// then the button is disabled until the RenderingComplete event is triggered
        /// in the report viewer control.
        /// </summary>
        private void rvExceptionReport_RenderingComplete(object sender, RenderingCompleteEventArgs e)
        {
            // Turns Print back on when a render finishes. This handler and the one above are the
            // only code in the form that changes btnPrint.Enabled.
            this.btnPrint.Enabled = true;
        }

        #endregion
    }
}
