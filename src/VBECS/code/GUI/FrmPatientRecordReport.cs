/*
 * Shows a patient history report in an embedded report viewer and lets the user print it or close
 * the form. The constructor receives a PatientRecordReport, which both supplies the report data
 * and carries one include flag per report section. CreateReport fetches that data plus a header
 * and footer, attaches them as named data sources, and loads the main definition and every
 * subreport definition from resources embedded in Reports.dll. When the form loads, RefreshReport
 * renders the report. Each subreport the renderer reaches raises SubreportProcessing, and
 * LoadSubreportsEventHandler answers it with the matching table, or with an unnamed, empty source
 * when that section is excluded.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using gov.va.med.vbecs.Common;
using gov.va.med.vbecs.BOL;
using Microsoft.Reporting.WinForms;

namespace gov.va.med.vbecs.GUI    
{
	/// <summary>
	/// Dialog form built on the shared VbecsBaseForm. It relies on inherited members such as
	/// vbecsLogo1, lblRequiredField, errError, hlpHelp, hlphelpChm and ThisUser, which the base
	/// form provides. All report work is done once, in the constructor. Rendering is left to the
	/// Load event, so the data sources and definitions are already in place when the viewer first
	/// draws.
	/// </summary>
	public class FrmPatientRecordReport : VbecsBaseForm
    {
        /// <summary>
        /// Holds the data set returned by the report object. It must outlive CreateReport because
        /// LoadSubreportsEventHandler reads its tables later, during rendering. The empty DataSet
        /// assigned here is replaced in CreateReport before any handler can run.
        /// </summary>
        private DataSet _dsReportData = new DataSet();
        /// <summary>
        /// Source of both the report data and the per-section include flags. The subreport handler
        /// checks these flags every time it supplies data.
        /// </summary>
        private PatientRecordReport _report;
        /// <summary>
        /// Container disposed in Dispose when it is non-null.
        /// </summary>
        private IContainer components;

        private Button btnPrint;
        private Button btnCancel;
        private PictureBox pictureBox1;
        private PrintDialog printDialog1;
        private PictureBox pictureBox2;
        private GroupBox grpImage1;
        /// <summary>
        /// Report viewer that hosts the local report. Its LocalReport collects the data sources,
        /// the main definition and the subreport definitions added in CreateReport.
        /// </summary>
        private controls.VbecsReportViewer rvPatientHistoryReport;
        #region Constructors

        /// <summary>
        /// Construction order matters here. The controls must exist before SetComponentProperties
        /// touches them, and _report must be assigned before CreateReport calls
        /// GetPatientRecordReport on it. A null report argument would fail at that call.
        /// </summary>
        public FrmPatientRecordReport(PatientRecordReport report)
        {
            // Creates the viewer and buttons that the following calls configure.
            InitializeComponent();
            this._report = report;
            // Sets titles, help and tooltips, and configures the report buttons before the report
            // content is attached.
            SetComponentProperties();

            // Shows a wait cursor while the data is fetched and the definitions are loaded.
            // Disposing the WaitCursor at the end of the using block ends that wait state.
            using (new WaitCursor())
            {
                // Runs only once per form instance. Each call would add another set of data
                // sources and another SubreportProcessing subscription to the same LocalReport.
                CreateReport();
            }
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Disposes the designer container only during an explicit dispose, not during
        /// finalization. It then hands off to the base form, which disposes the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing); //must be last
        }
        #endregion
        #region VS Generated Code

        /// <summary>
        /// Designer layout. Print is the AcceptButton, so Enter triggers it. Close is the
        /// CancelButton, so Escape triggers it. Both buttons are anchored bottom-right, and the
        /// viewer is anchored on all four sides, so it grows with the form. MinimumSize keeps the
        /// form from shrinking below its designed size.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmPatientRecordReport));
            this.btnPrint = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.printDialog1 = new System.Windows.Forms.PrintDialog();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.grpImage1 = new System.Windows.Forms.GroupBox();
            this.rvPatientHistoryReport = new gov.va.med.vbecs.GUI.controls.VbecsReportViewer();
            ((System.ComponentModel.ISupportInitialize)(this.errError)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.grpImage1.SuspendLayout();
            this.SuspendLayout();
            // 
            // vbecsLogo1
            // 
            this.vbecsLogo1.TabIndex = 3;
            this.vbecsLogo1.Title = "Patient History Report";
            // 
            // lblRequiredField
            // 
            this.lblRequiredField.Location = new System.Drawing.Point(0, 466);
            this.lblRequiredField.TabIndex = 5;
            // 
            // btnPrint
            // 
            this.btnPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPrint.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnPrint.Image = ((System.Drawing.Image)(resources.GetObject("btnPrint.Image")));
            this.btnPrint.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnPrint.Location = new System.Drawing.Point(484, 448);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(75, 23);
            this.btnPrint.TabIndex = 1;
            this.btnPrint.Text = "&Print";
            this.btnPrint.Click += new System.EventHandler(this.PrintClick);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(564, 448);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "&Close";
            this.btnCancel.Click += new System.EventHandler(this.CloseClick);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(100, 50);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // printDialog1
            // 
            this.printDialog1.AllowPrintToFile = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(4, 8);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(45, 45);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox2.TabIndex = 1;
            this.pictureBox2.TabStop = false;
            // 
            // grpImage1
            // 
            this.grpImage1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.grpImage1.Controls.Add(this.pictureBox2);
            this.grpImage1.Location = new System.Drawing.Point(4, 32);
            this.grpImage1.Name = "grpImage1";
            this.grpImage1.Size = new System.Drawing.Size(52, 412);
            this.grpImage1.TabIndex = 4;
            this.grpImage1.TabStop = false;
            // 
            // rvPatientHistoryReport
            // 
            this.rvPatientHistoryReport.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rvPatientHistoryReport.Location = new System.Drawing.Point(60, 37);
            this.rvPatientHistoryReport.Name = "rvPatientHistoryReport";
            this.rvPatientHistoryReport.Size = new System.Drawing.Size(579, 405);
            this.rvPatientHistoryReport.TabIndex = 6;
            // 
            // FrmPatientRecordReport
            // 
            this.AcceptButton = this.btnPrint;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(642, 480);
            this.Controls.Add(this.rvPatientHistoryReport);
            this.Controls.Add(this.grpImage1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnPrint);
            this.hlphelpChm.SetHelpKeyword(this, "Patient_History_Report.htm");
            this.hlphelpChm.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.MinimumSize = new System.Drawing.Size(650, 507);
            this.Name = "FrmPatientRecordReport";
            this.RequiredFieldsLabel = true;
            this.hlphelpChm.SetShowHelp(this, true);
            this.Text = "VBECS - Patient History Report";
            this.Load += new System.EventHandler(this.FrmPatientRecordReport_Load);
            this.Controls.SetChildIndex(this.btnPrint, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.grpImage1, 0);
            this.Controls.SetChildIndex(this.rvPatientHistoryReport, 0);
            this.Controls.SetChildIndex(this.vbecsLogo1, 0);
            this.Controls.SetChildIndex(this.lblRequiredField, 0);
            ((System.ComponentModel.ISupportInitialize)(this.errError)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.grpImage1.ResumeLayout(false);
            this.grpImage1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Private Voids
        /// <summary>
        /// Applies runtime settings that the designer code does not cover: the logo title, the help
        /// file location and topic, the Print tooltip, and the viewer's toolbar buttons.
        /// </summary>
        private void SetComponentProperties()
        {
            // Set VBECS logo title
            this.vbecsLogo1.Title = this.Text.Replace("VBECS - ", "");

            // Set help files
            hlpHelp.HelpNamespace = Environment.CurrentDirectory + "\\VBECS.chm";
            // The help file path is built from the process's current directory, not from the
            // application folder. The help file is found only when the working directory contains
            // VBECS.chm.
            hlphelpChm.HelpNamespace = Environment.CurrentDirectory + "\\VBECS.chm";
            // Associates this form with its help topic through the base-form helper. The topic
            // name comes from the string resources.
            base.SetThisHelpFile(this, StrRes.HelpFiles.UC101.FrmPatientRecordReport());

            //tooltips
            base.SetThisToolTip(btnPrint,                   StrRes.Tooltips.Common.Print());
            
            // Set report buttons
            VbecsReport.SetUpReportButtons(rvPatientHistoryReport);
        }
        /// <summary>
        /// Builds the whole local report before it is shown. It fetches the data, header and
        /// footer, and wraps each in a ReportDataSource. It opens the main definition and the
        /// subreport definitions as resource streams, subscribes the subreport handler, attaches
        /// the data sources, and then loads the main definition before the subreports. The using
        /// declarations keep every stream open until this method returns, which is after every Load
        /// call below has consumed it.
        /// </summary>
        private void CreateReport()
        {
            // Replaces the placeholder data set with the full report data. The subreport handler
            // later indexes this result by table names such as "ReportSections", "Patient",
            // "PatientAboRh" and the exception report type names.
            _dsReportData = _report.GetPatientRecordReport();
            // The header is built for the current user's name.
            DataSet dsReportHeader = VbecsReport.GetReportHeader(ThisUser.UserName);
            // The footer is built from the report's criteria, so it reflects the selections the
            // report was run with.
            DataSet dsReportFooter = VbecsReport.GetReportFooter(_report.ReportCriteria);


            //main
            ReportDataSource report_data_source = new ReportDataSource();
            // The main data source receives a name and a table only when "ReportSections" has at
            // least one row. With zero rows, the source is still added below, but with no name and
            // no value.
            if (_dsReportData.Tables["ReportSections"].Rows.Count > 0)
            {
                // This name must match the dataset name declared in the main definition. The same
                // name is reused for the reactions subreport in the handler.
                report_data_source.Name = "PatientHistoryReportDataSet";
                // The main report reads this same table of sections.
                report_data_source.Value = _dsReportData.Tables["ReportSections"];
            }

            //header
            ReportDataSource report_header_source = new ReportDataSource();
            // Only the first table of the header data set is used. A data set with no tables
            // leaves this source unnamed.
            if (dsReportHeader.Tables.Count > 0)
            {
                // Name expected by the main definition for its header data.
                report_header_source.Name = "ReportHeaderDataSet";
                report_header_source.Value = dsReportHeader.Tables[0];
            }

            //footer
            ReportDataSource report_footer_source = new ReportDataSource();
            // Same rule as the header: only the first table is used, and an empty data set leaves
            // the source unnamed.
            if (dsReportFooter.Tables.Count > 0)
            {
                // Name expected by the main definition for its footer data.
                report_footer_source.Name = "ReportFooterDataSet";
                report_footer_source.Value = dsReportFooter.Tables[0];
            }

            //assign report dll
            Assembly reports = Assembly.LoadFrom("Reports.dll");

            //get the rdlc files from the dll
            using Stream report_source_main = reports.GetManifestResourceStream("gov.va.med.vbecs.reports.PatientHistoryReport.PatientHistoryReportMain.rdlc");
            using Stream demographics = reports.GetManifestResourceStream("gov.va.med.vbecs.reports.PatientHistoryReport.PatientDemographicHistory.rdlc");
            using Stream aborh = reports.GetManifestResourceStream("gov.va.med.vbecs.reports.PatientHistoryReport.PatientAboRHHistory.rdlc");
            using Stream specimens = reports.GetManifestResourceStream("gov.va.med.vbecs.reports.PatientHistoryReport.PatientSpecimenHistory.rdlc");
            using Stream testing = reports.GetManifestResourceStream("gov.va.med.vbecs.reports.PatientHistoryReport.PatientTestingHistory.rdlc");
            using Stream units = reports.GetManifestResourceStream("gov.va.med.vbecs.reports.PatientHistoryReport.PatientUnitAssignmentHistory.rdlc");
            using Stream trans = reports.GetManifestResourceStream("gov.va.med.vbecs.reports.PatientHistoryReport.PatientTransfusionHistory.rdlc");
            using Stream reactions = reports.GetManifestResourceStream("gov.va.med.vbecs.reports.PatientHistoryReport.PatientTransfusionReactionHistory.rdlc");
            using Stream requirements = reports.GetManifestResourceStream("gov.va.med.vbecs.reports.PatientHistoryReport.PatientTransfusionRequirementsHistory.rdlc");
            using Stream siarequirements = reports.GetManifestResourceStream("gov.va.med.vbecs.reports.PatientHistoryReport.PatientSpecialInstructionsHistory.rdlc");

            using Stream ExceptionPatientAboRh = reports.GetManifestResourceStream("gov.va.med.vbecs.reports.ExceptionReport.ExceptionPatientAboRh.rdlc");
            using Stream ExceptionPatientAboRhDiscrepancy = reports.GetManifestResourceStream("gov.va.med.vbecs.reports.ExceptionReport.ExceptionPatientAboRhDiscrepancy.rdlc");
            using Stream ExceptionPatientAntigenDiscrepancy = reports.GetManifestResourceStream("gov.va.med.vbecs.reports.ExceptionReport.ExceptionPatientAntigenDiscrepancy.rdlc");
            using Stream ExceptionPatientTest = reports.GetManifestResourceStream("gov.va.med.vbecs.reports.ExceptionReport.ExceptionPatientTest.rdlc");
            using Stream ExceptionPatientTestInactivated = reports.GetManifestResourceStream("gov.va.med.vbecs.reports.ExceptionReport.ExceptionPatientTestInactivated.rdlc");
            using Stream ExceptionQCNotPerformed = reports.GetManifestResourceStream("gov.va.med.vbecs.reports.ExceptionReport.ExceptionQCNotPerformed.rdlc");
            using Stream ExceptionQC = reports.GetManifestResourceStream("gov.va.med.vbecs.reports.ExceptionReport.ExceptionQC.rdlc");
            using Stream ExceptionReflexTest = reports.GetManifestResourceStream("gov.va.med.vbecs.reports.ExceptionReport.ExceptionReflexTest.rdlc");
            using Stream ExceptionSpecimen = reports.GetManifestResourceStream("gov.va.med.vbecs.reports.ExceptionReport.ExceptionSpecimen.rdlc");
            using Stream ExceptionUnitSelection = reports.GetManifestResourceStream("gov.va.med.vbecs.reports.ExceptionReport.ExceptionUnitSelection.rdlc");
            using Stream ExceptionTrwSpecimen = reports.GetManifestResourceStream("gov.va.med.vbecs.reports.ExceptionReport.ExceptionTrwSpecimen.rdlc");
            using Stream ExceptionTransfusionReactionWorkup = reports.GetManifestResourceStream("gov.va.med.vbecs.reports.ExceptionReport.ExceptionTransfusionReactionWorkup.rdlc");
            using Stream ExceptionCautionTagBTRFPrinting = reports.GetManifestResourceStream("gov.va.med.vbecs.reports.ExceptionReport.ExceptionCautionTagBTRFPrinting.rdlc");
            using Stream ExceptionReturnIssuedUnit = reports.GetManifestResourceStream("gov.va.med.vbecs.reports.ExceptionReport.ExceptionReturnIssuedUnit.rdlc");
            using Stream ExceptionTransfusion = reports.GetManifestResourceStream("gov.va.med.vbecs.reports.ExceptionReport.ExceptionTransfusion.rdlc");
            using Stream ExceptionUnitIssue = reports.GetManifestResourceStream("gov.va.med.vbecs.reports.ExceptionReport.ExceptionUnitIssue.rdlc");
            using Stream ExceptionEmergencyIssueOrder = reports.GetManifestResourceStream("gov.va.med.vbecs.reports.ExceptionReport.ExceptionEmergencyIssueOrder.rdlc");
            using Stream ExceptionUnitERIssuedTestingProblem = reports.GetManifestResourceStream("gov.va.med.vbecs.reports.ExceptionReport.ExceptionUnitERIssuedTestingProblem.rdlc");
            using Stream ExceptionPatientRestriction = reports.GetManifestResourceStream("gov.va.med.vbecs.reports.ExceptionReport.ExceptionPatientRestriction.rdlc");

            //load subreports
            rvPatientHistoryReport.LocalReport.SubreportProcessing += new SubreportProcessingEventHandler(this.LoadSubreportsEventHandler);

            //report_data_source and header and footer source to the report
            rvPatientHistoryReport.LocalReport.DataSources.Add(report_data_source);
            // All three sources are added in every case, even when a guard above left one unnamed
            // and without a value.
            rvPatientHistoryReport.LocalReport.DataSources.Add(report_header_source);
            // The footer source is added last, but order has no effect here because the report
            // binds each source by name.
            rvPatientHistoryReport.LocalReport.DataSources.Add(report_footer_source);

            //load the main report defenition before the subreports
            rvPatientHistoryReport.LocalReport.LoadReportDefinition(report_source_main);

            //load the subreport defenition at run time for localreport
            rvPatientHistoryReport.LocalReport.LoadSubreportDefinition("PatientDemographicHistory", demographics);
            // Each name passed here is what the renderer later reports as e.ReportPath. The
            // handler's string comparisons must stay equal to these names, or the subreport
            // receives no data.
            rvPatientHistoryReport.LocalReport.LoadSubreportDefinition("PatientAboRHHistory", aborh);
            // Paired in the handler with the "PatientSpecimen" table, under the specimens flag.
            rvPatientHistoryReport.LocalReport.LoadSubreportDefinition("PatientSpecimenHistory", specimens);
            // Paired in the handler with the "SpecimenTest" table, under the testing flag.
            rvPatientHistoryReport.LocalReport.LoadSubreportDefinition("PatientTestingHistory", testing);
            // Paired in the handler with the "OrderedUnit" table, under the unit assignments flag.
            rvPatientHistoryReport.LocalReport.LoadSubreportDefinition("PatientUnitAssignmentHistory", units);
            // Paired in the handler with the "PatientTransfusion" table, under the transfusions
            // flag.
            rvPatientHistoryReport.LocalReport.LoadSubreportDefinition("PatientTransfusionHistory", trans);
            // In the handler, this subreport is the only one that receives two sources: its
            // reactions table plus the main "ReportSections" table.
            rvPatientHistoryReport.LocalReport.LoadSubreportDefinition("PatientTransfusionReactionHistory", reactions);
            // Paired in the handler with the "PatientTransfusionRequirement" table.
            rvPatientHistoryReport.LocalReport.LoadSubreportDefinition("PatientTransfusionRequirementsHistory", requirements);
            // Paired in the handler with the "PatientSpecialInstruction" table, under the special
            // instructions flag.
            rvPatientHistoryReport.LocalReport.LoadSubreportDefinition("PatientSpecialInstructionsHistory", siarequirements);
            // From here on, each exception subreport name is spelled the same as an
            // ExceptionReportType member. For example,
            // ExceptionReportType.ExceptionPatientAboRh.ToString() yields "ExceptionPatientAboRh",
            // which matches both this name and the table key the handler uses.
            rvPatientHistoryReport.LocalReport.LoadSubreportDefinition("ExceptionPatientAboRh", ExceptionPatientAboRh);
            // Renaming the enum member, this string, or the table in the data set breaks the match
            // for this subreport. The same holds for each exception subreport that follows.
            rvPatientHistoryReport.LocalReport.LoadSubreportDefinition("ExceptionPatientAboRhDiscrepancy", ExceptionPatientAboRhDiscrepancy);
            rvPatientHistoryReport.LocalReport.LoadSubreportDefinition("ExceptionPatientAntigenDiscrepancy", ExceptionPatientAntigenDiscrepancy);
            rvPatientHistoryReport.LocalReport.LoadSubreportDefinition("ExceptionPatientTest", ExceptionPatientTest);
            rvPatientHistoryReport.LocalReport.LoadSubreportDefinition("ExceptionPatientTestInactivated", ExceptionPatientTestInactivated);
            rvPatientHistoryReport.LocalReport.LoadSubreportDefinition("ExceptionQCNotPerformed", ExceptionQCNotPerformed);
            rvPatientHistoryReport.LocalReport.LoadSubreportDefinition("ExceptionQC", ExceptionQC);
            rvPatientHistoryReport.LocalReport.LoadSubreportDefinition("ExceptionReflexTest", ExceptionReflexTest);
            rvPatientHistoryReport.LocalReport.LoadSubreportDefinition("ExceptionSpecimen", ExceptionSpecimen);
            rvPatientHistoryReport.LocalReport.LoadSubreportDefinition("ExceptionUnitSelection", ExceptionUnitSelection);
            rvPatientHistoryReport.LocalReport.LoadSubreportDefinition("ExceptionTrwSpecimen", ExceptionTrwSpecimen);
            rvPatientHistoryReport.LocalReport.LoadSubreportDefinition("ExceptionTransfusionReactionWorkup", ExceptionTransfusionReactionWorkup);
            rvPatientHistoryReport.LocalReport.LoadSubreportDefinition("ExceptionCautionTagBTRFPrinting", ExceptionCautionTagBTRFPrinting);
            rvPatientHistoryReport.LocalReport.LoadSubreportDefinition("ExceptionReturnIssuedUnit", ExceptionReturnIssuedUnit);
            rvPatientHistoryReport.LocalReport.LoadSubreportDefinition("ExceptionTransfusion", ExceptionTransfusion);
            rvPatientHistoryReport.LocalReport.LoadSubreportDefinition("ExceptionUnitIssue", ExceptionUnitIssue);
            rvPatientHistoryReport.LocalReport.LoadSubreportDefinition("ExceptionEmergencyIssueOrder", ExceptionEmergencyIssueOrder);
            rvPatientHistoryReport.LocalReport.LoadSubreportDefinition("ExceptionUnitERIssuedTestingProblem", ExceptionUnitERIssuedTestingProblem);
            // This is the last subreport registered. Its handler branch is the final else-if, and
            // that branch has no banner comment.
            rvPatientHistoryReport.LocalReport.LoadSubreportDefinition("ExceptionPatientRestriction", ExceptionPatientRestriction);
        }
        /// <summary>
        /// When the report is loaded on the form -- it calls this event to 
        /// give it its Data Sources.  This is where we assign the data to the
        /// Datasets - by setting the data sources using the assigned reportdatasource.
        /// </summary>
        /// <param name="sender">Object that called this procedure</param>
        /// <param name="e">Arguments of subreport processing event</param>
        private void LoadSubreportsEventHandler(object sender, SubreportProcessingEventArgs e)
        {
            //********************   Report Demographics ********************
            if (e.ReportPath.ToString() == "PatientDemographicHistory" || e.DataSourceNames[0].ToString() == "PatientDemographicHistoryDataSet")
            {
                // A source with no name or value is added when demographics are excluded, so the
                // subreport still receives a data source, just an empty one.
                ReportDataSource demographics = new ReportDataSource();
                // Returns demographic rows only when the report was asked to include them.
                if (_report.IncludePatientDemographics)
                {
                    demographics.Name = "PatientDemographicHistoryDataSet";
                    // Demographics are read from the "Patient" table of the fetched data set.
                    demographics.Value = _dsReportData.Tables["Patient"];
                }
                e.DataSources.Add(demographics);
            }
            //********************   Report ABO/Rh ********************
            else if (e.ReportPath.ToString() == "PatientAboRHHistory" || e.DataSourceNames[0].ToString() == "PatientAboRHHistoryDataSet")
            {
                // Follows the same pattern as the other branches: an empty source unless its flag
                // is set.
                ReportDataSource aborh = new ReportDataSource();
                // ABO/Rh history is supplied only when demographics are included, the same flag
                // the demographics branch checks.
                if (_report.IncludePatientDemographics)
                {
                    aborh.Name = "PatientAboRHHistoryDataSet";
                    // ABO/Rh history is read from the "PatientAboRh" table.
                    aborh.Value = _dsReportData.Tables["PatientAboRh"];
                }
                e.DataSources.Add(aborh);
            }
            //********************   Report Specimen ********************
            else if (e.ReportPath.ToString() == "PatientSpecimenHistory" || e.DataSourceNames[0].ToString() == "PatientSpecimenHistoryDataSet")
            {
                // Specimen subreport source. It stays empty unless specimens are included.
                ReportDataSource specimens = new ReportDataSource();
                if (_report.IncludePatientSpecimens)
                {
                    specimens.Name = "PatientSpecimenHistoryDataSet";
                    // Specimen history is read from the "PatientSpecimen" table.
                    specimens.Value = _dsReportData.Tables["PatientSpecimen"];
                }
                e.DataSources.Add(specimens);
            }
                //********************   Report Testing ********************
            else if (e.ReportPath.ToString() == "PatientTestingHistory" || e.DataSourceNames[0].ToString() == "PatientTestingHistoryDataSet")
            {
                // Testing subreport source. It stays empty unless testing is included.
                ReportDataSource testing = new ReportDataSource();
                if (_report.IncludePatientTesting)
                {
                    testing.Name = "PatientTestingHistoryDataSet";
                    // Testing history is read from the "SpecimenTest" table, not from a table
                    // named after the subreport.
                    testing.Value = _dsReportData.Tables["SpecimenTest"];
                }
                e.DataSources.Add(testing);
            }
                //********************   Report Unit Assignment ********************
            else if (e.ReportPath.ToString() == "PatientUnitAssignmentHistory" || e.DataSourceNames[0].ToString() == "PatientUnitAssignmentHistoryDataSet")
            {
                // Unit assignment subreport source. It stays empty unless unit assignments are
                // included.
                ReportDataSource units = new ReportDataSource();
                if (_report.IncludePatientUnitAssignments)
                {
                    units.Name = "PatientUnitAssignmentHistoryDataSet";
                    // Unit assignments are read from the "OrderedUnit" table.
                    units.Value = _dsReportData.Tables["OrderedUnit"];
                }
                e.DataSources.Add(units);
            }
                //********************   Report Transfusions ********************
            else if (e.ReportPath.ToString() == "PatientTransfusionHistory" || e.DataSourceNames[0].ToString() == "PatientTransfusionHistoryDataSet")
            {
                // Transfusion subreport source. It stays empty unless transfusions are included.
                ReportDataSource trans = new ReportDataSource();
                if (_report.IncludePatientTransfusions)
                {
                    trans.Name = "PatientTransfusionHistoryDataSet";
                    // Transfusions are read from the "PatientTransfusion" table.
                    trans.Value = _dsReportData.Tables["PatientTransfusion"];
                }
                e.DataSources.Add(trans);
            }
                //********************   Report Reactions ********************
            else if (e.ReportPath.ToString() == "PatientTransfusionReactionHistory" || e.DataSourceNames[0].ToString() == "PatientTransfusionReactionHistoryDataSet")
            {
                // The reactions subreport needs two sources. The reactions table is one of them.
                ReportDataSource reactions = new ReportDataSource();
                // The second source hands this subreport the main "ReportSections" table under the
                // main report's dataset name.
                ReportDataSource reportheader = new ReportDataSource();
                // When reactions are excluded, both sources are added empty, not just the
                // reactions source.
                if (_report.IncludePatientTransfusionReactions)
                {
                    reactions.Name = "PatientTransfusionReactionHistoryDataSet";
                    // Reactions are read from the "PatientTransfusionReaction" table.
                    reactions.Value = _dsReportData.Tables["PatientTransfusionReaction"];

                    reportheader.Name = "PatientHistoryReportDataSet";
                    // This is the same table the main report is bound to in CreateReport.
                    reportheader.Value = _dsReportData.Tables["ReportSections"];
                }
                e.DataSources.Add(reactions);
                // Both sources are added, so the subreport receives two entries in every case,
                // filled or empty.
                e.DataSources.Add(reportheader);
            }
                //********************   Report Requirements ********************
            else if (e.ReportPath.ToString() == "PatientTransfusionRequirementsHistory" || e.DataSourceNames[0].ToString() == "PatientTransfusionRequirementsHistoryDataSet")
            {
                // Requirements subreport source. It stays empty unless transfusion requirements
                // are included.
                ReportDataSource requirements = new ReportDataSource();
                if (_report.IncludePatientTransfusionRequirements)
                {
                    requirements.Name = "PatientTransfusionRequirementsHistoryDataSet";
                    // Requirements are read from the "PatientTransfusionRequirement" table.
                    requirements.Value = _dsReportData.Tables["PatientTransfusionRequirement"];
                }
                e.DataSources.Add(requirements);
            }
                //********************   Report SIA Requirements ********************
            else if (e.ReportPath.ToString() == "PatientSpecialInstructionsHistory" || e.DataSourceNames[0].ToString() == "PatientSpecialInstructionsHistoryDataSet")
            {
                // Special instructions subreport source. It stays empty unless special
                // instructions are included.
                ReportDataSource siarequirements = new ReportDataSource();
                if (_report.IncludePatientSpecialInstructions)
                {
                    siarequirements.Name = "PatientSpecialInstructionsHistoryDataSet";
                    // Special instructions are read from the "PatientSpecialInstruction" table.
                    siarequirements.Value = _dsReportData.Tables["PatientSpecialInstruction"];
                }
                e.DataSources.Add(siarequirements);
            }

                //********************   Exception Report ABO/Rh Subreport ********************
            else if (e.ReportPath.ToString() == ExceptionReportType.ExceptionPatientAboRh.ToString() || e.DataSourceNames[0].ToString() == "ExceptionPatientAboRhDataSet")
            {
                // Every exception subreport below follows one rule. A single flag,
                // IncludePatientExceptionReports, switches all of them on or off together.
                ReportDataSource dsExceptionPatientAboRh = new ReportDataSource();
                if (_report.IncludePatientExceptionReports)
                {
                    dsExceptionPatientAboRh.Name = "ExceptionPatientAboRhDataSet";
                    // The table key is the enum member's name, so the fetched data set must
                    // contain a table with exactly that name.
                    dsExceptionPatientAboRh.Value = _dsReportData.Tables[ExceptionReportType.ExceptionPatientAboRh.ToString()];
                }
                e.DataSources.Add(dsExceptionPatientAboRh);
            }
                //********************   Exception Report ABO/Rh Discrepancy Subreport ********************
            else if (e.ReportPath.ToString() == ExceptionReportType.ExceptionPatientAboRhDiscrepancy.ToString() || e.DataSourceNames[0].ToString() == "ExceptionPatientAboRhDiscrepancyDataSet")
            {
                // Same single exception flag and same naming rule as the ABO/Rh exception branch.
                ReportDataSource dsExceptionPatientAboRhDiscrepancy = new ReportDataSource();
                if (_report.IncludePatientExceptionReports)
                {
                    dsExceptionPatientAboRhDiscrepancy.Name = "ExceptionPatientAboRhDiscrepancyDataSet";
                    // The table is looked up by the enum name "ExceptionPatientAboRhDiscrepancy".
                    dsExceptionPatientAboRhDiscrepancy.Value = _dsReportData.Tables[ExceptionReportType.ExceptionPatientAboRhDiscrepancy.ToString()];
                }
                e.DataSources.Add(dsExceptionPatientAboRhDiscrepancy);
            }
                //********************   Exception Report ANTIGEN discrepancy Subreport ********************
            else if (e.ReportPath.ToString() == ExceptionReportType.ExceptionPatientAntigenDiscrepancy.ToString() || e.DataSourceNames[0].ToString() == "ExceptionPatientAntigenDiscrepancyDataSet")
            {
                // Antigen discrepancy exceptions are gated by the shared exception flag.
                ReportDataSource dsExceptionPatientAntigenDiscrepancy = new ReportDataSource();
                if (_report.IncludePatientExceptionReports)
                {
                    dsExceptionPatientAntigenDiscrepancy.Name = "ExceptionPatientAntigenDiscrepancyDataSet";
                    dsExceptionPatientAntigenDiscrepancy.Value = _dsReportData.Tables[ExceptionReportType.ExceptionPatientAntigenDiscrepancy.ToString()];
                }
                e.DataSources.Add(dsExceptionPatientAntigenDiscrepancy);
            }
                //********************   Exception Report Patient Test Subreport ********************
            else if (e.ReportPath.ToString() == ExceptionReportType.ExceptionPatientTest.ToString() || e.DataSourceNames[0].ToString() == "ExceptionPatientTestDataSet")
            {
                // Patient test exceptions are gated by the shared exception flag.
                ReportDataSource dsExceptionPatientTest = new ReportDataSource();
                if (_report.IncludePatientExceptionReports)
                {
                    dsExceptionPatientTest.Name = "ExceptionPatientTestDataSet";
                    dsExceptionPatientTest.Value = _dsReportData.Tables[ExceptionReportType.ExceptionPatientTest.ToString()];
                }
                e.DataSources.Add(dsExceptionPatientTest);
            }
                //********************   Exception Report Testing Inactivated Subreport ********************
            else if (e.ReportPath.ToString() == ExceptionReportType.ExceptionPatientTestInactivated.ToString() || e.DataSourceNames[0].ToString() == "ExceptionPatientTestInactivatedDataSet")
            {
                // Inactivated-test exceptions are gated by the shared exception flag.
                ReportDataSource dsExceptionPatientTestInactivated = new ReportDataSource();
                if (_report.IncludePatientExceptionReports)
                {
                    dsExceptionPatientTestInactivated.Name = "ExceptionPatientTestInactivatedDataSet";
                    dsExceptionPatientTestInactivated.Value = _dsReportData.Tables[ExceptionReportType.ExceptionPatientTestInactivated.ToString()];
                }
                e.DataSources.Add(dsExceptionPatientTestInactivated);
            }
                //********************   Exception Report QC Not Performed Subreport ********************
            else if (e.ReportPath.ToString() == ExceptionReportType.ExceptionQCNotPerformed.ToString() || e.DataSourceNames[0].ToString() == "ExceptionQCNotPerformedDataSet")
            {
                // QC-not-performed exceptions are gated by the shared exception flag.
                ReportDataSource dsExceptionQCNotPerformed = new ReportDataSource();
                if (_report.IncludePatientExceptionReports)
                {
                    dsExceptionQCNotPerformed.Name = "ExceptionQCNotPerformedDataSet";
                    dsExceptionQCNotPerformed.Value = _dsReportData.Tables[ExceptionReportType.ExceptionQCNotPerformed.ToString()];
                }
                e.DataSources.Add(dsExceptionQCNotPerformed);
            }
                //********************   Exception Report Quality Control Subreport ********************
            else if (e.ReportPath.ToString() == ExceptionReportType.ExceptionQC.ToString() || e.DataSourceNames[0].ToString() == "ExceptionQCDataSet")
            {
                // Quality control exceptions are gated by the shared exception flag. The branch
                // above matches the longer name "ExceptionQCNotPerformed" first, and the
                // comparison is exact, so there is no overlap.
                ReportDataSource dsExceptionQC = new ReportDataSource();
                if (_report.IncludePatientExceptionReports)
                {
                    dsExceptionQC.Name = "ExceptionQCDataSet";
                    dsExceptionQC.Value = _dsReportData.Tables[ExceptionReportType.ExceptionQC.ToString()];
                }
                e.DataSources.Add(dsExceptionQC);
            }
                //********************   Exception Report Reflex Test Subreport ********************
            else if (e.ReportPath.ToString() == ExceptionReportType.ExceptionReflexTest.ToString() || e.DataSourceNames[0].ToString() == "ExceptionReflexTestDataSet")
            {
                // Reflex test exceptions are gated by the shared exception flag.
                ReportDataSource dsExceptionReflexTest = new ReportDataSource();
                if (_report.IncludePatientExceptionReports)
                {
                    dsExceptionReflexTest.Name = "ExceptionReflexTestDataSet";
                    dsExceptionReflexTest.Value = _dsReportData.Tables[ExceptionReportType.ExceptionReflexTest.ToString()];
                }
                e.DataSources.Add(dsExceptionReflexTest);
            }
                //********************   Exception Report Specimen Subreport ********************
            else if (e.ReportPath.ToString() == ExceptionReportType.ExceptionSpecimen.ToString() || e.DataSourceNames[0].ToString() == "ExceptionSpecimenDataSet")
            {
                // Specimen exceptions are gated by the shared exception flag.
                ReportDataSource dsExceptionSpecimen = new ReportDataSource();
                if (_report.IncludePatientExceptionReports)
                {
                    dsExceptionSpecimen.Name = "ExceptionSpecimenDataSet";
                    dsExceptionSpecimen.Value = _dsReportData.Tables[ExceptionReportType.ExceptionSpecimen.ToString()];
                }
                e.DataSources.Add(dsExceptionSpecimen);
            }
                //********************   Exception Report Unit Selection Subreport ********************
            else if (e.ReportPath.ToString() == ExceptionReportType.ExceptionUnitSelection.ToString() || e.DataSourceNames[0].ToString() == "ExceptionUnitSelectionDataSet")
            {
                // Unit selection exceptions are gated by the shared exception flag.
                ReportDataSource dsExceptionUnitSelection = new ReportDataSource();
                if (_report.IncludePatientExceptionReports)
                {
                    dsExceptionUnitSelection.Name = "ExceptionUnitSelectionDataSet";
                    dsExceptionUnitSelection.Value = _dsReportData.Tables[ExceptionReportType.ExceptionUnitSelection.ToString()];
                }
                e.DataSources.Add(dsExceptionUnitSelection);
            }
                //********************   Exception Report TRW Specimen Subreport ********************
            else if (e.ReportPath.ToString() == ExceptionReportType.ExceptionTrwSpecimen.ToString() || e.DataSourceNames[0].ToString() == "ExceptionTrwSpecimenDataSet")
            {
                // Transfusion reaction workup specimen exceptions are gated by the shared
                // exception flag.
                ReportDataSource dsExceptionTrwSpecimen = new ReportDataSource();
                if (_report.IncludePatientExceptionReports)
                {
                    dsExceptionTrwSpecimen.Name = "ExceptionTrwSpecimenDataSet";
                    dsExceptionTrwSpecimen.Value = _dsReportData.Tables[ExceptionReportType.ExceptionTrwSpecimen.ToString()];
                }
                e.DataSources.Add(dsExceptionTrwSpecimen);
            }
            //********************   Exception Report Transfusion Reaction Workup Subreport ********************
            else if (e.ReportPath.ToString() == ExceptionReportType.ExceptionTransfusionReactionWorkup.ToString() || e.DataSourceNames[0].ToString() == "ExceptionTransfusionReactionWorkupDataSet")
            {
                // Transfusion reaction workup exceptions are gated by the shared exception flag.
                ReportDataSource dsExceptionTransfusionReactionWorkup = new ReportDataSource();
                if (_report.IncludePatientExceptionReports)
                {
                    dsExceptionTransfusionReactionWorkup.Name = "ExceptionTransfusionReactionWorkupDataSet";
                    dsExceptionTransfusionReactionWorkup.Value = _dsReportData.Tables[ExceptionReportType.ExceptionTransfusionReactionWorkup.ToString()];
                }
                e.DataSources.Add(dsExceptionTransfusionReactionWorkup);
            }
            //********************   Exception Report Caution Tag BTRF Printed Subreport ********************
            else if (e.ReportPath.ToString() == ExceptionReportType.ExceptionCautionTagBTRFPrinting.ToString() || e.DataSourceNames[0].ToString() == "ExceptionCautionTagBTRFPrintingDataSet")
            {
                // Caution tag and BTRF printing exceptions are gated by the shared exception flag.
                ReportDataSource dsExceptionCautionTagBTRFPrinting = new ReportDataSource();
                if (_report.IncludePatientExceptionReports)
                {
                    dsExceptionCautionTagBTRFPrinting.Name = "ExceptionCautionTagBTRFPrintingDataSet";
                    dsExceptionCautionTagBTRFPrinting.Value = _dsReportData.Tables[ExceptionReportType.ExceptionCautionTagBTRFPrinting.ToString()];
                }
                e.DataSources.Add(dsExceptionCautionTagBTRFPrinting);
            }
            //********************   Exception Report Return Issued Unit Subreport ********************
            else if (e.ReportPath.ToString() == ExceptionReportType.ExceptionReturnIssuedUnit.ToString() || e.DataSourceNames[0].ToString() == "ExceptionReturnIssuedUnitDataSet")
            {
                // Returned issued-unit exceptions are gated by the shared exception flag.
                ReportDataSource dsExceptionReturnIssuedUnit = new ReportDataSource();
                if (_report.IncludePatientExceptionReports)
                {
                    dsExceptionReturnIssuedUnit.Name = "ExceptionReturnIssuedUnitDataSet";
                    dsExceptionReturnIssuedUnit.Value = _dsReportData.Tables[ExceptionReportType.ExceptionReturnIssuedUnit.ToString()];
                }
                e.DataSources.Add(dsExceptionReturnIssuedUnit);
            }
            //********************   Exception Report Transfusion Subreport ********************
            else if (e.ReportPath.ToString() == ExceptionReportType.ExceptionTransfusion.ToString() || e.DataSourceNames[0].ToString() == "ExceptionTransfusionDataSet")
            {
                // Transfusion exceptions are gated by the shared exception flag.
                ReportDataSource dsExceptionTransfusion = new ReportDataSource();
                if (_report.IncludePatientExceptionReports)
                {
                    dsExceptionTransfusion.Name = "ExceptionTransfusionDataSet";
                    dsExceptionTransfusion.Value = _dsReportData.Tables[ExceptionReportType.ExceptionTransfusion.ToString()];
                }
                e.DataSources.Add(dsExceptionTransfusion);
            }
            //********************   Exception Report Unit Issue Subreport ********************
            else if (e.ReportPath.ToString() == ExceptionReportType.ExceptionUnitIssue.ToString() || e.DataSourceNames[0].ToString() == "ExceptionUnitIssueDataSet")
            {
                // Unit issue exceptions are gated by the shared exception flag.
                ReportDataSource dsExceptionUnitIssue = new ReportDataSource();
                if (_report.IncludePatientExceptionReports)
                {
                    dsExceptionUnitIssue.Name = "ExceptionUnitIssueDataSet";
                    dsExceptionUnitIssue.Value = _dsReportData.Tables[ExceptionReportType.ExceptionUnitIssue.ToString()];
                }
                e.DataSources.Add(dsExceptionUnitIssue);
            }
            //********************   Exception Report Emergency Issue Order Subreport ********************
            else if (e.ReportPath.ToString() == ExceptionReportType.ExceptionEmergencyIssueOrder.ToString() || e.DataSourceNames[0].ToString() == "ExceptionEmergencyIssueOrderDataSet")
            {
                // Emergency issue order exceptions are gated by the shared exception flag.
                ReportDataSource dsExceptionEmergencyIssueOrder = new ReportDataSource();
                if (_report.IncludePatientExceptionReports)
                {
                    dsExceptionEmergencyIssueOrder.Name = "ExceptionEmergencyIssueOrderDataSet";
                    dsExceptionEmergencyIssueOrder.Value = _dsReportData.Tables[ExceptionReportType.ExceptionEmergencyIssueOrder.ToString()];
                }
                e.DataSources.Add(dsExceptionEmergencyIssueOrder);
            }
            //********************   Exception Report Unit ER Issued Testing Problem Subreport ********************
            else if (e.ReportPath.ToString() == ExceptionReportType.ExceptionUnitERIssuedTestingProblem.ToString() || e.DataSourceNames[0].ToString() == "ExceptionUnitERIssuedTestingProblemDataSet")
            {
                // Emergency-issued unit testing problem exceptions are gated by the shared
                // exception flag.
                ReportDataSource dsExceptionUnitERIssuedTestingProblem = new ReportDataSource();
                if (_report.IncludePatientExceptionReports)
                {
                    dsExceptionUnitERIssuedTestingProblem.Name = "ExceptionUnitERIssuedTestingProblemDataSet";
                    dsExceptionUnitERIssuedTestingProblem.Value = _dsReportData.Tables[ExceptionReportType.ExceptionUnitERIssuedTestingProblem.ToString()];
                }
                e.DataSources.Add(dsExceptionUnitERIssuedTestingProblem);
            }
            else if (e.ReportPath.ToString() == ExceptionReportType.ExceptionPatientRestriction.ToString() || e.DataSourceNames[0].ToString() == "ExceptionPatientRestrictionDataSet")
            {
                // Final branch. A subreport whose path and first data source name both match none
                // of the branches above gets no source added by this handler.
                ReportDataSource dsExceptionPatientRestriction = new ReportDataSource();
                if (_report.IncludePatientExceptionReports)
                {
                    dsExceptionPatientRestriction.Name = "ExceptionPatientRestrictionDataSet";
                    dsExceptionPatientRestriction.Value = _dsReportData.Tables[ExceptionReportType.ExceptionPatientRestriction.ToString()];
                }
                e.DataSources.Add(dsExceptionPatientRestriction);
            }
        }

        #endregion

        #region Button Click

        /// <summary>
        /// Wired to the Close button, which is also the form's CancelButton, so Escape reaches here
        /// too.
        /// </summary>
        private void CloseClick(object sender, System.EventArgs e)
		{
			// Closing the form ends the viewer's lifetime along with it. Nothing needs saving.
			Close();
		}
		/// <summary>
		/// Wired to the Print button, which is also the AcceptButton, so Enter reaches here too.
		/// </summary>
		private void PrintClick(object sender, System.EventArgs e)
		{
            // Printing goes through the viewer's own print dialog, which prints the report as
            // currently rendered.
            try
            {
                // Shows the viewer's print dialog and prints from it. An InvalidOperationException
                // from this call is swallowed, per the comment below, and the form stays open.
                rvPatientHistoryReport.PrintDialog();
            }
            catch (InvalidOperationException)
            {
                //InvalidOperationException is from trying to print to local/virtual printer.  Assuming it was printed.
                //Do nothing.
            }
		}
        #endregion

        /// <summary>
        /// Load runs after the constructor has attached all data sources and definitions, so the
        /// first render has everything it needs.
        /// </summary>
        private void FrmPatientRecordReport_Load(object sender, EventArgs e)
        {
            // Processes and renders the report. This is what triggers SubreportProcessing for each
            // subreport, so LoadSubreportsEventHandler runs from here and reads _dsReportData at
            // this point.
            this.rvPatientHistoryReport.RefreshReport();
        }
	}
}
