/*
 * Shows a blood unit's history as a local report with one main report and 26 subreports, all fed
 * from a BloodUnitReport object. The constructor lays out the controls, sets help and viewer
 * buttons, stores the report object and then calls SetUpReport. SetUpReport fetches every table
 * once into _reportData, binds the main, header and footer data sources, and loads all report
 * definitions from an external assembly. It then sets one Hide parameter per section, from whether
 * that section's table exists and whether the report object asks for it. The engine later asks for
 * each subreport's data through SubreportProcessing, and LoadSubreportsEventHandler answers by
 * table name from the same _reportData.
 */
using System;
using System.Windows.Forms;
using System.Data;

using gov.va.med;
using gov.va.med.vbecs;
using gov.va.med.vbecs.BOL;


using gov.va.med.vbecs.Common;


namespace gov.va.med.vbecs.GUI
{
    /// <summary>
    /// Form that hosts the report viewer plus Print and Close buttons. All report data is fixed at
    /// construction: the viewer is bound once in the constructor and only refreshed afterwards, so
    /// a different unit or set of sections needs a new form built from a new BloodUnitReport.
    /// </summary>
    public class FrmUnitDataReport : VbecsBaseForm
    {
        private Button btnCancel;
        private Button btnPrint;
        private PrintDialog printDialog1;
        private GroupBox grpImage1;
        private PictureBox pictureBox1;
        private PictureBox pictureBox2;
        /// <summary>
        /// Designer component container, released by Dispose only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private const string _reportTitle = "Blood Unit History Report";

        /// <summary>
        /// Source of the report tables, the footer criteria and the Include flags that decide which
        /// sections show. It must be assigned before SetUpReport runs, because SetUpReport reads it
        /// on its first line.
        /// </summary>
        private BloodUnitReport _bloodUnitReport;

        /// <summary>
        /// Viewer whose LocalReport holds the main definition, the 26 subreport definitions, the
        /// three top-level data sources and the Hide parameters.
        /// </summary>
        private controls.VbecsReportViewer rvBloodUnitHistoryReport;
        private Guid _bloodUnitGuid;
        /// <summary>
        /// Tables fetched once in SetUpReport. They are read twice, first when the Hide parameters
        /// are set and again each time the engine raises SubreportProcessing. Both places look
        /// tables up by name, so a renamed table has to be changed in both.
        /// </summary>
        private DataSet _reportData;

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout. Print is the AcceptButton, so Enter opens printing, and Close is the
        /// CancelButton, so Escape closes the form. The viewer anchors on all four sides and grows
        /// with the window, while the buttons stay pinned to the bottom right. The SetChildIndex
        /// calls each move a control to the front in turn, so the viewer, moved last, ends on top.
        /// vbecsLogo1, lblRequiredField, errError and hlphelpChm are members inherited from the
        /// base form.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmUnitDataReport));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnPrint = new System.Windows.Forms.Button();
            this.printDialog1 = new System.Windows.Forms.PrintDialog();
            this.grpImage1 = new System.Windows.Forms.GroupBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.rvBloodUnitHistoryReport = new gov.va.med.vbecs.GUI.controls.VbecsReportViewer();
            ((System.ComponentModel.ISupportInitialize)(this.errError)).BeginInit();
            this.grpImage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // vbecsLogo1
            // 
            this.vbecsLogo1.TabIndex = 3;
            this.vbecsLogo1.Title = "Unit History Report";
            // 
            // lblRequiredField
            // 
            this.lblRequiredField.TabIndex = 5;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(564, 448);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "&Close";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPrint.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnPrint.Image = ((System.Drawing.Image)(resources.GetObject("btnPrint.Image")));
            this.btnPrint.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnPrint.Location = new System.Drawing.Point(484, 448);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(75, 23);
            this.btnPrint.TabIndex = 1;
            this.btnPrint.Text = "&Print";
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // printDialog1
            // 
            this.printDialog1.AllowPrintToFile = false;
            // 
            // grpImage1
            // 
            this.grpImage1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.grpImage1.Controls.Add(this.pictureBox2);
            this.grpImage1.Location = new System.Drawing.Point(4, 32);
            this.grpImage1.Name = "grpImage1";
            this.grpImage1.Size = new System.Drawing.Size(52, 412);
            this.grpImage1.TabIndex = 4;
            this.grpImage1.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(4, 12);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(45, 45);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox2.TabIndex = 1;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(100, 50);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // rvBloodUnitHistoryReport
            // 
            this.rvBloodUnitHistoryReport.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rvBloodUnitHistoryReport.Location = new System.Drawing.Point(60, 37);
            this.rvBloodUnitHistoryReport.Name = "rvBloodUnitHistoryReport";
            this.rvBloodUnitHistoryReport.Size = new System.Drawing.Size(579, 405);
            this.rvBloodUnitHistoryReport.TabIndex = 6;
            // 
            // FrmUnitDataReport
            // 
            this.AcceptButton = this.btnPrint;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(642, 473);
            this.Controls.Add(this.rvBloodUnitHistoryReport);
            this.Controls.Add(this.grpImage1);
            this.Controls.Add(this.btnPrint);
            this.Controls.Add(this.btnCancel);
            this.hlphelpChm.SetHelpKeyword(this, "Unit_History_Report.htm");
            this.hlphelpChm.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.MinimumSize = new System.Drawing.Size(600, 450);
            this.Name = "FrmUnitDataReport";
            this.RequiredFieldsLabel = true;
            this.hlphelpChm.SetShowHelp(this, true);
            this.Text = "VBECS - Unit History Report";
            this.Load += new System.EventHandler(this.FrmUnitDataReport_Load);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.btnPrint, 0);
            this.Controls.SetChildIndex(this.vbecsLogo1, 0);
            this.Controls.SetChildIndex(this.lblRequiredField, 0);
            this.Controls.SetChildIndex(this.grpImage1, 0);
            this.Controls.SetChildIndex(this.rvBloodUnitHistoryReport, 0);
            ((System.ComponentModel.ISupportInitialize)(this.errError)).EndInit();
            this.grpImage1.ResumeLayout(false);
            this.grpImage1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Properties

        private Guid BloodUnitGuid
        {
            get { return _bloodUnitGuid; }
            set { _bloodUnitGuid = value; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Builds the form for one BloodUnitReport and binds the whole report before the form is
        /// shown. The four steps below must stay in this order.
        /// </summary>
        public FrmUnitDataReport(BloodUnitReport bloodUnitReport)
        {
            // Creates the viewer and the other controls; both later steps touch the viewer, so
            // this has to come first.
            InitializeComponent();

            // Sets the logo title, the help file paths and the viewer's toolbar buttons. All of
            // these need the controls and the form text that InitializeComponent has just set.
            SetComponentProperties();

            // Stored before SetUpReport, which dereferences this field at once to get the tables,
            // the criteria and the Include flags.
            _bloodUnitReport = bloodUnitReport;

            // Binds data, loads every definition and sets every Hide parameter, then renders. This
            // is the only place the SubreportProcessing handler is attached, so the form must not
            // call it a second time. A second call would attach the handler twice and add the data
            // sources again.
            SetUpReport();
        }

        /// <summary>
        /// Standard dispose pattern: managed components are released only on an explicit Dispose,
        /// and the base form always gets its turn.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // disposing is false when the call comes from finalization. In that case other managed
            // objects may already be gone, so the container is touched only on an explicit
            // Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // Runs in both cases so the base form and its controls release their own resources.
            base.Dispose(disposing);
        }

        #endregion Methods

        #region Event Methods

        /// <summary>
        /// Fills _reportData and binds it to the viewer in four stages. First the main, header and
        /// footer data sources, then the main report and all subreport definitions, then one Hide
        /// parameter per section, and finally a render. Subreport data is not bound here; the
        /// engine asks for it through LoadSubreportsEventHandler while it renders.
        /// </summary>
        private void SetUpReport()
        {

            // The single fetch of all tables. Every later lookup, here and in the subreport
            // handler, reads this same DataSet rather than asking again.
            _reportData = _bloodUnitReport.GetReportTables();

            // Header data is built for the signed-in user's name, so the header reflects whoever
            // opened the form.
            DataSet headerDataSet = VbecsReport.GetReportHeader(VbecsBaseForm.ThisUser.UserName);
            // Footer data is built from the report object's criteria, so the printed footer
            // records which options produced the report.
            DataSet footerDataSet = VbecsReport.GetReportFooter(_bloodUnitReport.GetReportCriteria());

 

            // The data source is always created and added to the viewer. When the summary table
            // has no rows it stays unnamed and empty, and the main report then has no bound
            // "BloodUnitHistoryDataSet". For example, a summary with 3 rows gets name and table,
            // while a summary with 0 rows gets neither.
            Microsoft.Reporting.WinForms.ReportDataSource bloodUnitHistoryDataSet = new Microsoft.Reporting.WinForms.ReportDataSource();
            // The summary table is indexed by name without an IndexOf check, so GetReportTables is
            // expected to always return a table called "BloodUnitHistorySummary".
            if(_reportData.Tables["BloodUnitHistorySummary"].Rows.Count > 0)
            {
                // This name must match the dataset name declared in the main report definition, or
                // the report will not find the rows.
                bloodUnitHistoryDataSet.Name = "BloodUnitHistoryDataSet";
                bloodUnitHistoryDataSet.Value = _reportData.Tables["BloodUnitHistorySummary"];
            }
            
            // Same pattern as the summary: an empty header DataSet leaves the source unnamed, and
            // only the first table of a non-empty one is bound.
            Microsoft.Reporting.WinForms.ReportDataSource reportHeaderDataSet = new Microsoft.Reporting.WinForms.ReportDataSource();
            if (headerDataSet.Tables.Count > 0)
            {
                reportHeaderDataSet.Name = "ReportHeaderDataSet";
                reportHeaderDataSet.Value = headerDataSet.Tables[0];
            }
            // Only the first footer table is used. Any further tables the footer call returns are
            // ignored.
            Microsoft.Reporting.WinForms.ReportDataSource reportFooterDataSet = new Microsoft.Reporting.WinForms.ReportDataSource();
            if (footerDataSet.Tables.Count > 0)
            {
                reportFooterDataSet.Name = "ReportFooterDataSet";
                reportFooterDataSet.Value = footerDataSet.Tables[0];
            }

            // Load the assembly that holds the report definitions
            System.Reflection.Assembly myAssembly = System.Reflection.Assembly.LoadFrom("Reports.dll");

            // Obtain a reference to a the embedded file as a stream.
            System.IO.Stream bloodUnitHistorySummaryMainReportStream =
                myAssembly.GetManifestResourceStream("gov.va.med.vbecs.reports.BloodUnitHistoryReport.BloodUnitHistoryReportMain.rdlc");
            // Each subreport definition is read from a separate embedded resource. The resource
            // name is the full namespace path plus the file name, and it must match exactly,
            // including case.
            System.IO.Stream bloodUnitIncomingShipmentHistoryReportStream =
                myAssembly.GetManifestResourceStream("gov.va.med.vbecs.reports.BloodUnitHistoryReport.BloodUnitIncomingShipmentHistory.rdlc");
            System.IO.Stream bloodUnitOutgoingShipmentHistoryReportStream =
                myAssembly.GetManifestResourceStream("gov.va.med.vbecs.reports.BloodUnitHistoryReport.BloodUnitOutgoingShipmentHistory.rdlc");
            System.IO.Stream bloodUnitAntigenTypingHistoryReportStream =
                myAssembly.GetManifestResourceStream("gov.va.med.vbecs.reports.BloodUnitHistoryReport.BloodUnitAntigenTypingHistory.rdlc");
            System.IO.Stream bloodUnitRestrictedPatientHistoryReportStream =
                myAssembly.GetManifestResourceStream("gov.va.med.vbecs.reports.BloodUnitHistoryReport.BloodUnitRestrictedPatientHistory.rdlc");
            System.IO.Stream bloodUnitStatusHistoryReportStream =
                myAssembly.GetManifestResourceStream("gov.va.med.vbecs.reports.BloodUnitHistoryReport.BloodUnitStatusHistory.rdlc");
            System.IO.Stream bloodUnitFinancialHistoryReportStream =
                myAssembly.GetManifestResourceStream("gov.va.med.vbecs.reports.BloodUnitHistoryReport.BloodUnitFinancialHistory.rdlc");
            System.IO.Stream bloodUnitPatientAssociationHistoryReportStream =
                myAssembly.GetManifestResourceStream("gov.va.med.vbecs.reports.BloodUnitHistoryReport.BloodUnitPatientAssociationHistory.rdlc");
            System.IO.Stream bloodUnitIssueHistoryReportStream =
                myAssembly.GetManifestResourceStream("gov.va.med.vbecs.reports.BloodUnitHistoryReport.BloodUnitIssueHistory.rdlc");
            System.IO.Stream bloodUnitTestingHistoryReportStream =
                myAssembly.GetManifestResourceStream("gov.va.med.vbecs.reports.BloodUnitHistoryReport.BloodUnitTestingHistory.rdlc");
            System.IO.Stream bloodUnitCrossmatchTestingHistoryReportStream =
                myAssembly.GetManifestResourceStream("gov.va.med.vbecs.reports.BloodUnitHistoryReport.BloodUnitCrossmatchTestingHistory.rdlc");
            System.IO.Stream bloodUnitModificationOriginalUnitsHistoryReportStream =
                myAssembly.GetManifestResourceStream("gov.va.med.vbecs.reports.BloodUnitHistoryReport.BloodUnitModificationOriginalUnitsHistory.rdlc");
            System.IO.Stream bloodUnitModificationTargetUnitsHistoryReportStream =
                myAssembly.GetManifestResourceStream("gov.va.med.vbecs.reports.BloodUnitHistoryReport.BloodUnitModificationTargetUnitsHistory.rdlc");
            System.IO.Stream bloodUnitModificationHistoryReportStream =
                myAssembly.GetManifestResourceStream("gov.va.med.vbecs.reports.BloodUnitHistoryReport.BloodUnitModificationHistory.rdlc");
            System.IO.Stream bloodUnitModificationEquipmentHistoryReportStream =
                myAssembly.GetManifestResourceStream("gov.va.med.vbecs.reports.BloodUnitHistoryReport.BloodUnitModificationEquipmentHistory.rdlc");
            System.IO.Stream bloodUnitTransfusionHistoryReportStream =
                myAssembly.GetManifestResourceStream("gov.va.med.vbecs.reports.BloodUnitHistoryReport.BloodUnitTransfusionHistory.rdlc");

            // The exception-section subreports come from the ExceptionReport folder of the same
            // assembly, not the BloodUnitHistoryReport folder.
            System.IO.Stream exceptionAntigenTestSubReportStream =
                myAssembly.GetManifestResourceStream("gov.va.med.vbecs.reports.ExceptionReport.ExceptionAntigenTest.rdlc");
            System.IO.Stream exceptionExpiredUnitSubReportStream =
                myAssembly.GetManifestResourceStream("gov.va.med.vbecs.reports.ExceptionReport.ExceptionExpiredUnit.rdlc");
            System.IO.Stream exceptionLabelMismatchSubReportStream =
                myAssembly.GetManifestResourceStream("gov.va.med.vbecs.reports.ExceptionReport.ExceptionLabelMismatch.rdlc");
            System.IO.Stream exceptionQuarantineSubReportStream =
                myAssembly.GetManifestResourceStream("gov.va.med.vbecs.reports.ExceptionReport.ExceptionQuarantine.rdlc");
            System.IO.Stream exceptionRemoveFinalUnitStatusSubReportStream =
                myAssembly.GetManifestResourceStream("gov.va.med.vbecs.reports.ExceptionReport.ExceptionRemoveFinalUnitStatus.rdlc");
            System.IO.Stream exceptionReturnIssuedUnitSubReportStream =
                myAssembly.GetManifestResourceStream("gov.va.med.vbecs.reports.ExceptionReport.ExceptionReturnIssuedUnit.rdlc");
            System.IO.Stream exceptionUnitAboRhSubReportStream =
                myAssembly.GetManifestResourceStream("gov.va.med.vbecs.reports.ExceptionReport.ExceptionUnitAboRh.rdlc");
            System.IO.Stream exceptionUnitModificationSubReportStream =
                myAssembly.GetManifestResourceStream("gov.va.med.vbecs.reports.ExceptionReport.ExceptionUnitModification.rdlc");
            System.IO.Stream exceptionUnitSelectionSubReportStream =
                myAssembly.GetManifestResourceStream("gov.va.med.vbecs.reports.ExceptionReport.ExceptionUnitSelection.rdlc");
            System.IO.Stream exceptionUnitSupplySubReportStream =
                myAssembly.GetManifestResourceStream("gov.va.med.vbecs.reports.ExceptionReport.ExceptionUnitSupply.rdlc");
            System.IO.Stream exceptionQCSubReportStream =
                myAssembly.GetManifestResourceStream("gov.va.med.vbecs.reports.ExceptionReport.ExceptionQC.rdlc");
            // The handler must be attached before rendering, because the engine raises
            // SubreportProcessing for each subreport instance during processing and only then asks
            // for its data.
            rvBloodUnitHistoryReport.LocalReport.SubreportProcessing += new Microsoft.Reporting.WinForms.SubreportProcessingEventHandler(LoadSubreportsEventHandler);

            // The three top-level sources are added even when they were left unnamed above.
            rvBloodUnitHistoryReport.LocalReport.DataSources.Add(bloodUnitHistoryDataSet);
            rvBloodUnitHistoryReport.LocalReport.DataSources.Add(reportHeaderDataSet);
            rvBloodUnitHistoryReport.LocalReport.DataSources.Add(reportFooterDataSet);
            // Main definition first, then subreports. The subreport names passed below must match
            // the names the main definition uses to refer to them.
            rvBloodUnitHistoryReport.LocalReport.LoadReportDefinition(bloodUnitHistorySummaryMainReportStream);
            // The first argument is the subreport name as the main report refers to it. The same
            // string is what LoadSubreportsEventHandler later compares with e.ReportPath, so a
            // rename must be made in all three places.
            rvBloodUnitHistoryReport.LocalReport.LoadSubreportDefinition("BloodUnitIncomingShipmentHistory", bloodUnitIncomingShipmentHistoryReportStream);
            rvBloodUnitHistoryReport.LocalReport.LoadSubreportDefinition("BloodUnitOutgoingShipmentHistory", bloodUnitOutgoingShipmentHistoryReportStream);
            rvBloodUnitHistoryReport.LocalReport.LoadSubreportDefinition("BloodUnitAntigenTypingHistory", bloodUnitAntigenTypingHistoryReportStream);
            rvBloodUnitHistoryReport.LocalReport.LoadSubreportDefinition("BloodUnitRestrictedPatientHistory", bloodUnitRestrictedPatientHistoryReportStream);
            rvBloodUnitHistoryReport.LocalReport.LoadSubreportDefinition("BloodUnitStatusHistory", bloodUnitStatusHistoryReportStream);
            rvBloodUnitHistoryReport.LocalReport.LoadSubreportDefinition("BloodUnitFinancialHistory", bloodUnitFinancialHistoryReportStream);
            rvBloodUnitHistoryReport.LocalReport.LoadSubreportDefinition("BloodUnitPatientAssociationHistory", bloodUnitPatientAssociationHistoryReportStream);
            rvBloodUnitHistoryReport.LocalReport.LoadSubreportDefinition("BloodUnitIssueHistory", bloodUnitIssueHistoryReportStream);
            rvBloodUnitHistoryReport.LocalReport.LoadSubreportDefinition("BloodUnitTestingHistory", bloodUnitTestingHistoryReportStream);
            rvBloodUnitHistoryReport.LocalReport.LoadSubreportDefinition("BloodUnitCrossmatchTestingHistory", bloodUnitCrossmatchTestingHistoryReportStream);
            rvBloodUnitHistoryReport.LocalReport.LoadSubreportDefinition("BloodUnitModificationOriginalUnitsHistory", bloodUnitModificationOriginalUnitsHistoryReportStream);
            rvBloodUnitHistoryReport.LocalReport.LoadSubreportDefinition("BloodUnitModificationTargetUnitsHistory", bloodUnitModificationTargetUnitsHistoryReportStream);
            rvBloodUnitHistoryReport.LocalReport.LoadSubreportDefinition("BloodUnitModificationHistory", bloodUnitModificationHistoryReportStream);
            rvBloodUnitHistoryReport.LocalReport.LoadSubreportDefinition("BloodUnitModificationEquipmentHistory", bloodUnitModificationEquipmentHistoryReportStream);
            rvBloodUnitHistoryReport.LocalReport.LoadSubreportDefinition("BloodUnitTransfusionHistory", bloodUnitTransfusionHistoryReportStream);
            // The 11 exception subreports are registered under their own names. Their data comes
            // from tables whose names differ from these, as mapped in the handler.
            rvBloodUnitHistoryReport.LocalReport.LoadSubreportDefinition("ExceptionAntigenTest", exceptionAntigenTestSubReportStream);
            rvBloodUnitHistoryReport.LocalReport.LoadSubreportDefinition("ExceptionExpiredUnit", exceptionExpiredUnitSubReportStream);
            rvBloodUnitHistoryReport.LocalReport.LoadSubreportDefinition("ExceptionLabelMismatch", exceptionLabelMismatchSubReportStream);
            rvBloodUnitHistoryReport.LocalReport.LoadSubreportDefinition("ExceptionQuarantine", exceptionQuarantineSubReportStream);
            rvBloodUnitHistoryReport.LocalReport.LoadSubreportDefinition("ExceptionRemoveFinalUnitStatus", exceptionRemoveFinalUnitStatusSubReportStream);
            rvBloodUnitHistoryReport.LocalReport.LoadSubreportDefinition("ExceptionReturnIssuedUnit", exceptionReturnIssuedUnitSubReportStream);
            rvBloodUnitHistoryReport.LocalReport.LoadSubreportDefinition("ExceptionUnitAboRh", exceptionUnitAboRhSubReportStream);            
            rvBloodUnitHistoryReport.LocalReport.LoadSubreportDefinition("ExceptionUnitModification", exceptionUnitModificationSubReportStream);
            rvBloodUnitHistoryReport.LocalReport.LoadSubreportDefinition("ExceptionUnitSelection", exceptionUnitSelectionSubReportStream);
            rvBloodUnitHistoryReport.LocalReport.LoadSubreportDefinition("ExceptionUnitSupply", exceptionUnitSupplySubReportStream);
            rvBloodUnitHistoryReport.LocalReport.LoadSubreportDefinition("ExceptionQC", exceptionQCSubReportStream);
             
            
            // Each section gets one Hide parameter, passed as the string "true" or "false". A
            // section is hidden when its table is missing or when its Include flag is off, and
            // shown only when both hold. For example, with IncludeIncomingShipmentReport true but
            // no "IncomingShipmentReport" table, IndexOf returns -1 and HideIncomingShipment
            // becomes "true". Each SetParameters call sets just that one parameter.
            if ((_reportData.Tables.IndexOf("IncomingShipmentReport") < 0) ||
                (!_bloodUnitReport.IncludeIncomingShipmentReport))
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideIncomingShipment", "true"));
            }
            else
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideIncomingShipment", "false"));
            }
            if ((_reportData.Tables.IndexOf("OutgoingShipmentReport") < 0) ||
                (!_bloodUnitReport.IncludeOutgoingShipmentReport))
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideOutgoingShipment", "true"));
            }
            else
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideOutgoingShipment", "false"));
            }
            if ((_reportData.Tables.IndexOf("AntigenTypingReport") < 0) ||
                (!_bloodUnitReport.IncludeAntigenTypingReport))
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideAntigenTyping", "true"));
            }
            else
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideAntigenTyping", "false"));
            }
            // The restricted-patient section is driven by a table named "DirectedPatientReport";
            // the handler feeds the same table to the restricted-patient subreport.
            if ((_reportData.Tables.IndexOf("DirectedPatientReport") < 0) ||
                (!_bloodUnitReport.IncludeRestrictedPatientReport))
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideRestrictedPatient", "true"));
            }
            else
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideRestrictedPatient", "false"));
            }
            if ((_reportData.Tables.IndexOf("StatusReport") < 0) ||
                (!_bloodUnitReport.IncludeStatusReport))
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideStatus", "true"));
            }
            else
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideStatus", "false"));
            }
            // The finance section checks "FinanceReport", and the subreport it hides is registered
            // as BloodUnitFinancialHistory.
            if ((_reportData.Tables.IndexOf("FinanceReport") < 0) ||
                (!_bloodUnitReport.IncludeFinanceReport))
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideFinance", "true"));
            }
            else
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideFinance", "false"));
            }
            if ((_reportData.Tables.IndexOf("PatientAssociationReport") < 0) ||
                (!_bloodUnitReport.IncludePatientAssociationReport))
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HidePatientAssociation", "true"));
            }
            else
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HidePatientAssociation", "false"));
            }
            if ((_reportData.Tables.IndexOf("IssueReport") < 0) ||
                (!_bloodUnitReport.IncludeIssueReport))
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideIssue", "true"));
            }
            else
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideIssue", "false"));
            }
            // The unit testing section uses the parameter HideTesting even though its table and
            // flag carry longer names.
            if ((_reportData.Tables.IndexOf("BloodUnitTestingReport") < 0) ||
                (!_bloodUnitReport.IncludeBloodUnitTestingReport))
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideTesting", "true"));
            }
            else
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideTesting", "false"));
            }
            if ((_reportData.Tables.IndexOf("CrossmatchTestingReport") < 0) ||
                (!_bloodUnitReport.IncludeCrossmatchTestingReport))
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideCrossmatch", "true"));
            }
            else
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideCrossmatch", "false"));
            }
            // The four modification sections below all share IncludeModificationReport but are
            // hidden one by one by their own tables. For example, with the flag on and only
            // "ModificationReport" present, HideModification is "false" while HideOriginalUnits,
            // HideTargetUnits and HideEquipment are "true".
            if ((_reportData.Tables.IndexOf("OriginalUnitsFromModification") < 0) ||
                (!_bloodUnitReport.IncludeModificationReport))
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideOriginalUnits", "true"));
            }
            else
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideOriginalUnits", "false"));
            }
            if ((_reportData.Tables.IndexOf("TargetUnitsFromModification") < 0) ||
                (!_bloodUnitReport.IncludeModificationReport))
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideTargetUnits", "true"));
            }
            else
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideTargetUnits", "false"));
            }
            if ((_reportData.Tables.IndexOf("ModificationReport") < 0) ||
                (!_bloodUnitReport.IncludeModificationReport))
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideModification", "true"));
            }
            else
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideModification", "false"));
            }
            // Equipment visibility depends on "ModificationEquipmentAndSupplies", the same table
            // the handler binds to the equipment subreport.
            if ((_reportData.Tables.IndexOf("ModificationEquipmentAndSupplies") < 0) ||
                (!_bloodUnitReport.IncludeModificationReport))
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideEquipment", "true"));
            }
            else
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideEquipment", "false"));
            }
            if ((_reportData.Tables.IndexOf("TransfusionReport") < 0) ||
                (!_bloodUnitReport.IncludeTransfusionReport))
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideTransfusion", "true"));
            }
            else
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideTransfusion", "false"));
            }
            // All 11 exception sections below share IncludeExceptionReport. Turning it off hides
            // all of them whatever tables exist, while with it on each shows only if its own table
            // was returned.
            if ((_reportData.Tables.IndexOf("ExceptionAntigenTest") < 0) ||
                (!_bloodUnitReport.IncludeExceptionReport))
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideExceptionAntigenTest", "true"));
            }
            else
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideExceptionAntigenTest", "false"));
            }
            // The table name here differs from the parameter and subreport names. It must stay
            // identical to the name the handler checks for the expired-unit subreport.
            if ((_reportData.Tables.IndexOf("GetExceptionReportExpiredUnitReceived") < 0) ||
                (!_bloodUnitReport.IncludeExceptionReport))
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideExceptionExpiredUnit", "true"));
            }
            else
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideExceptionExpiredUnit", "false"));
            }
            if ((_reportData.Tables.IndexOf("ExceptionReportLabelMismatch") < 0) ||
                (!_bloodUnitReport.IncludeExceptionReport))
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideExceptionLabelMismatch", "true"));
            }
            else
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideExceptionLabelMismatch", "false"));
            }
            if ((_reportData.Tables.IndexOf("ExceptionReportQuarantine") < 0) ||
                (!_bloodUnitReport.IncludeExceptionReport))
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideExceptionQuarantine", "true"));
            }
            else
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideExceptionQuarantine", "false"));
            }
            // This table name is the enum member's name from ToString. The handler uses the same
            // expression, so the two lookups agree as long as both keep using it.
            if ((_reportData.Tables.IndexOf(ExceptionReportType.ExceptionRemoveFinalUnitStatus.ToString()) < 0) ||
                (!_bloodUnitReport.IncludeExceptionReport))
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideExceptionRemoveFinalUnitStatus", "true"));
            }
            else
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideExceptionRemoveFinalUnitStatus", "false"));
            }
            // Same enum-based naming as the section above, for returned issued units.
            if ((_reportData.Tables.IndexOf(ExceptionReportType.ExceptionReturnIssuedUnit.ToString()) < 0) ||
                (!_bloodUnitReport.IncludeExceptionReport))
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideExceptionReturnIssuedUnit", "true"));
            }
            else
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideExceptionReturnIssuedUnit", "false"));
            }
            if ((_reportData.Tables.IndexOf("ExceptionReportUnitAboRh") < 0) ||
                (!_bloodUnitReport.IncludeExceptionReport))
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideExceptionUnitAboRh", "true"));
            }
            else
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideExceptionUnitAboRh", "false"));
            }
            if ((_reportData.Tables.IndexOf("ExceptionReportUnitModification") < 0) ||
                (!_bloodUnitReport.IncludeExceptionReport))
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideExceptionUnitModification", "true"));
            }
            else
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideExceptionUnitModification", "false"));
            }
            if ((_reportData.Tables.IndexOf("ExceptionReportUnitSelection") < 0) ||
                (!_bloodUnitReport.IncludeExceptionReport))
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideExceptionUnitSelection", "true"));
            }
            else
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideExceptionUnitSelection", "false"));
            }
            // The supply section's table is "ExceptionReportUnitSupplyForBloodUnit", a longer name
            // than the parameter and subreport use.
            if ((_reportData.Tables.IndexOf("ExceptionReportUnitSupplyForBloodUnit") < 0) ||
                (!_bloodUnitReport.IncludeExceptionReport))
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideExceptionUnitSupply", "true"));
            }
            else
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideExceptionUnitSupply", "false"));
            }
            // Last section; every Hide parameter has now been given a value before the render
            // below.
            if ((_reportData.Tables.IndexOf("ExceptionReportQC") < 0) ||
                (!_bloodUnitReport.IncludeExceptionReport))
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideExceptionQC", "true"));
            }
            else
            {
                rvBloodUnitHistoryReport.LocalReport.SetParameters(
                    new Microsoft.Reporting.WinForms.ReportParameter("HideExceptionQC", "false"));
            }
            // Renders with everything bound above. The form's Load handler refreshes again once
            // the window exists.
            rvBloodUnitHistoryReport.RefreshReport();
        }

        /// <summary>
        /// Answers the engine's request for one subreport's data. A request matches a branch when
        /// its ReportPath equals that subreport's name or its first declared data source name
        /// equals the expected dataset name. Branches are tried top to bottom and the first match
        /// wins. A matched branch always adds one data source, left unnamed and empty when the
        /// table is missing, and a request that matches no branch gets nothing added.
        /// </summary>
        private void LoadSubreportsEventHandler(object sender, Microsoft.Reporting.WinForms.SubreportProcessingEventArgs e)
        {
            // ReportPath is compared first, and the || short-circuits, so a path match never reads
            // DataSourceNames. Any request that fails an earlier path check does read
            // DataSourceNames[0], so every subreport is expected to declare at least one data
            // source.
            if ((e.ReportPath == "BloodUnitIncomingShipmentHistory") ||
                (e.DataSourceNames[0].ToString() == "BloodUnitIncomingShipmentDataSet"))
            {
                Microsoft.Reporting.WinForms.ReportDataSource incomingShipmentDataSet = new Microsoft.Reporting.WinForms.ReportDataSource();
                // The table is checked with IndexOf before the indexer is used. A missing table
                // therefore yields an empty source instead of an error, and the Hide parameter set
                // in SetUpReport has normally hidden that section already.
                if (_reportData.Tables.IndexOf("IncomingShipmentReport") >= 0)
                {
                    // The name given here must equal the dataset name inside the subreport
                    // definition, otherwise the subreport gets no rows.
                    incomingShipmentDataSet.Name = "BloodUnitIncomingShipmentDataSet";
                    incomingShipmentDataSet.Value = _reportData.Tables["IncomingShipmentReport"];
                }
                // Added even when unnamed, so every matched request receives exactly one data
                // source.
                e.DataSources.Add(incomingShipmentDataSet);
            }
            else if ((e.ReportPath == "BloodUnitOutgoingShipmentHistory") ||
                (e.DataSourceNames[0].ToString() == "BloodUnitOutgoingShipmentDataSet"))
            {
                Microsoft.Reporting.WinForms.ReportDataSource outgoingShipmentDataSet = new Microsoft.Reporting.WinForms.ReportDataSource();
                if (_reportData.Tables.IndexOf("OutgoingShipmentReport") >= 0)
                {
                    outgoingShipmentDataSet.Name = "BloodUnitOutgoingShipmentDataSet";
                    outgoingShipmentDataSet.Value = _reportData.Tables["OutgoingShipmentReport"];
                }
                e.DataSources.Add(outgoingShipmentDataSet);
            }
            else if ((e.ReportPath == "BloodUnitAntigenTypingHistory") ||
                (e.DataSourceNames[0].ToString() == "BloodUnitAntigenTypingDataSet"))
            {
                Microsoft.Reporting.WinForms.ReportDataSource antigenTypingDataSet = new Microsoft.Reporting.WinForms.ReportDataSource();
                if (_reportData.Tables.IndexOf("AntigenTypingReport") >= 0)
                {
                    antigenTypingDataSet.Name = "BloodUnitAntigenTypingDataSet";
                    antigenTypingDataSet.Value = _reportData.Tables["AntigenTypingReport"];
                }
                e.DataSources.Add(antigenTypingDataSet);
            }
            else if ((e.ReportPath == "BloodUnitRestrictedPatientHistory") ||
                (e.DataSourceNames[0].ToString() == "BloodUnitRestrictedPatientDataSet"))
            {
                // The restricted-patient subreport is fed from "DirectedPatientReport", the table
                // SetUpReport checks for HideRestrictedPatient.
                Microsoft.Reporting.WinForms.ReportDataSource directedPatientDataSet = new Microsoft.Reporting.WinForms.ReportDataSource();
                if (_reportData.Tables.IndexOf("DirectedPatientReport") >= 0)
                {
                    directedPatientDataSet.Name = "BloodUnitRestrictedPatientDataSet";
                    directedPatientDataSet.Value = _reportData.Tables["DirectedPatientReport"];
                }
                e.DataSources.Add(directedPatientDataSet);
            }
            else if ((e.ReportPath == "BloodUnitStatusHistory") ||
                (e.DataSourceNames[0].ToString() == "BloodUnitStatusDataSet"))
            {
                Microsoft.Reporting.WinForms.ReportDataSource statusDataSet = new Microsoft.Reporting.WinForms.ReportDataSource();
                if (_reportData.Tables.IndexOf("StatusReport") >= 0)
                {
                    statusDataSet.Name = "BloodUnitStatusDataSet";
                    statusDataSet.Value = _reportData.Tables["StatusReport"];
                }
                e.DataSources.Add(statusDataSet);
            }
            else if ((e.ReportPath == "BloodUnitFinancialHistory") ||
                (e.DataSourceNames[0].ToString() == "BloodUnitFinancialDataSet"))
            {
                // The financial subreport reads "FinanceReport", matching the HideFinance check.
                Microsoft.Reporting.WinForms.ReportDataSource financeDataSet = new Microsoft.Reporting.WinForms.ReportDataSource();
                if (_reportData.Tables.IndexOf("FinanceReport") >= 0)
                {
                    financeDataSet.Name = "BloodUnitFinancialDataSet";
                    financeDataSet.Value = _reportData.Tables["FinanceReport"];
                }
                e.DataSources.Add(financeDataSet);
            }
            else if ((e.ReportPath == "BloodUnitPatientAssociationHistory") ||
                (e.DataSourceNames[0].ToString() == "BloodUnitPatientAssociationDataSet"))
            {
                Microsoft.Reporting.WinForms.ReportDataSource patientAssociationDataSet = new Microsoft.Reporting.WinForms.ReportDataSource();
                if (_reportData.Tables.IndexOf("PatientAssociationReport") >= 0)
                {
                    patientAssociationDataSet.Name = "BloodUnitPatientAssociationDataSet";
                    patientAssociationDataSet.Value = _reportData.Tables["PatientAssociationReport"];
                }
                e.DataSources.Add(patientAssociationDataSet);
            }
            else if ((e.ReportPath == "BloodUnitIssueHistory") ||
                (e.DataSourceNames[0].ToString() == "BloodUnitIssueDataSet"))
            {
                Microsoft.Reporting.WinForms.ReportDataSource issueDataSet = new Microsoft.Reporting.WinForms.ReportDataSource();
                if (_reportData.Tables.IndexOf("IssueReport") >= 0)
                {
                    issueDataSet.Name = "BloodUnitIssueDataSet";
                    issueDataSet.Value = _reportData.Tables["IssueReport"];
                }
                e.DataSources.Add(issueDataSet);
            }
            else if ((e.ReportPath == "BloodUnitTestingHistory") ||
                (e.DataSourceNames[0].ToString() == "BloodUnitTestingDataSet"))
            {
                Microsoft.Reporting.WinForms.ReportDataSource bloodUnitTestingDataSet = new Microsoft.Reporting.WinForms.ReportDataSource();
                if (_reportData.Tables.IndexOf("BloodUnitTestingReport") >= 0)
                {
                    bloodUnitTestingDataSet.Name = "BloodUnitTestingDataSet";
                    bloodUnitTestingDataSet.Value = _reportData.Tables["BloodUnitTestingReport"];
                }
                e.DataSources.Add(bloodUnitTestingDataSet);
            }
            else if ((e.ReportPath == "BloodUnitCrossmatchTestingHistory") ||
                (e.DataSourceNames[0].ToString() == "BloodUnitCrossmatchTestingDataSet"))
            {
                Microsoft.Reporting.WinForms.ReportDataSource crossmatchTestingDataSet = new Microsoft.Reporting.WinForms.ReportDataSource();
                if (_reportData.Tables.IndexOf("CrossmatchTestingReport") >= 0)
                {
                    crossmatchTestingDataSet.Name = "BloodUnitCrossmatchTestingDataSet";
                    crossmatchTestingDataSet.Value = _reportData.Tables["CrossmatchTestingReport"];
                }
                e.DataSources.Add(crossmatchTestingDataSet);
            }
            else if ((e.ReportPath == "BloodUnitModificationOriginalUnitsHistory") ||
                (e.DataSourceNames[0].ToString() == "BloodUnitModificationOriginalUnitsDataSet"))
            {
                // The four modification subreports each read their own table, in step with the
                // four separate modification Hide checks.
                Microsoft.Reporting.WinForms.ReportDataSource originalUnitsDataSet = new Microsoft.Reporting.WinForms.ReportDataSource();
                if (_reportData.Tables.IndexOf("OriginalUnitsFromModification") >= 0)
                {
                    originalUnitsDataSet.Name = "BloodUnitModificationOriginalUnitsDataSet";
                    originalUnitsDataSet.Value = _reportData.Tables["OriginalUnitsFromModification"];
                }
                e.DataSources.Add(originalUnitsDataSet);
            }
            else if ((e.ReportPath == "BloodUnitModificationTargetUnitsHistory") ||
                (e.DataSourceNames[0].ToString() == "BloodUnitModificationTargetUnitsDataSet"))
            {
                Microsoft.Reporting.WinForms.ReportDataSource targetUnitsDataSet = new Microsoft.Reporting.WinForms.ReportDataSource();
                if (_reportData.Tables.IndexOf("TargetUnitsFromModification") >= 0)
                {
                    targetUnitsDataSet.Name = "BloodUnitModificationTargetUnitsDataSet";
                    targetUnitsDataSet.Value = _reportData.Tables["TargetUnitsFromModification"];
                }
                e.DataSources.Add(targetUnitsDataSet);
            }
            else if ((e.ReportPath == "BloodUnitModificationHistory") ||
                (e.DataSourceNames[0].ToString() == "BloodUnitModificationDataSet"))
            {
                Microsoft.Reporting.WinForms.ReportDataSource modificationDataSet = new Microsoft.Reporting.WinForms.ReportDataSource();
                if (_reportData.Tables.IndexOf("ModificationReport") >= 0)
                {
                    modificationDataSet.Name = "BloodUnitModificationDataSet";
                    modificationDataSet.Value = _reportData.Tables["ModificationReport"];
                }
                e.DataSources.Add(modificationDataSet);
            }
            else if ((e.ReportPath == "BloodUnitModificationEquipmentHistory") ||
                (e.DataSourceNames[0].ToString() == "BloodUnitModificationEquipmentDataSet"))
            {
                Microsoft.Reporting.WinForms.ReportDataSource modificationEquipmentDataSet = new Microsoft.Reporting.WinForms.ReportDataSource();
                if (_reportData.Tables.IndexOf("ModificationEquipmentAndSupplies") >= 0)
                {
                    modificationEquipmentDataSet.Name = "BloodUnitModificationEquipmentDataSet";
                    modificationEquipmentDataSet.Value = _reportData.Tables["ModificationEquipmentAndSupplies"];
                }
                e.DataSources.Add(modificationEquipmentDataSet);
            }
            else if ((e.ReportPath == "BloodUnitTransfusionHistory") ||
                (e.DataSourceNames[0].ToString() == "BloodUnitTransfusionDataSet"))
            {
                Microsoft.Reporting.WinForms.ReportDataSource transfusionDataSet = new Microsoft.Reporting.WinForms.ReportDataSource();
                if (_reportData.Tables.IndexOf("TransfusionReport") >= 0)
                {
                    transfusionDataSet.Name = "BloodUnitTransfusionDataSet";
                    transfusionDataSet.Value = _reportData.Tables["TransfusionReport"];
                }
                e.DataSources.Add(transfusionDataSet);
            }
            else if ((e.ReportPath == "ExceptionAntigenTest") ||
                (e.DataSourceNames[0].ToString() == "ExceptionAntigenTestDataSet"))
            {
                // The exception subreports follow the same pattern; only the table names differ
                // from the subreport names, as listed in each branch.
                Microsoft.Reporting.WinForms.ReportDataSource exceptionAntigenTestDataSet = new Microsoft.Reporting.WinForms.ReportDataSource();
                if (_reportData.Tables.IndexOf("ExceptionAntigenTest") >= 0)
                {
                    exceptionAntigenTestDataSet.Name = "ExceptionAntigenTestDataSet";
                    exceptionAntigenTestDataSet.Value = _reportData.Tables["ExceptionAntigenTest"];
                }
                e.DataSources.Add(exceptionAntigenTestDataSet);
            }
            else if ((e.ReportPath == "ExceptionExpiredUnit") ||
                (e.DataSourceNames[0].ToString() == "ExceptionExpiredUnitDataSet"))
            {
                Microsoft.Reporting.WinForms.ReportDataSource exceptionExpiredUnitDataSet = new Microsoft.Reporting.WinForms.ReportDataSource();
                // The table name here must stay the same as in the HideExceptionExpiredUnit check,
                // or the section could show with no data or stay hidden with data.
                if (_reportData.Tables.IndexOf("GetExceptionReportExpiredUnitReceived") >= 0)
                {
                    exceptionExpiredUnitDataSet.Name = "ExceptionExpiredUnitDataSet";
                    exceptionExpiredUnitDataSet.Value = _reportData.Tables["GetExceptionReportExpiredUnitReceived"];
                }
                e.DataSources.Add(exceptionExpiredUnitDataSet);
            }
            else if ((e.ReportPath == "ExceptionLabelMismatch") ||
                (e.DataSourceNames[0].ToString() == "ExceptionLabelMismatchDataSet"))
            {
                Microsoft.Reporting.WinForms.ReportDataSource exceptionLabelMismatchDataSet = new Microsoft.Reporting.WinForms.ReportDataSource();
                if (_reportData.Tables.IndexOf("ExceptionReportLabelMismatch") >= 0)
                {
                    exceptionLabelMismatchDataSet.Name = "ExceptionLabelMismatchDataSet";
                    exceptionLabelMismatchDataSet.Value = _reportData.Tables["ExceptionReportLabelMismatch"];
                }
                e.DataSources.Add(exceptionLabelMismatchDataSet);
            }
            else if ((e.ReportPath == "ExceptionQuarantine") ||
                (e.DataSourceNames[0].ToString() == "ExceptionQuarantineDataSet"))
            {
                Microsoft.Reporting.WinForms.ReportDataSource exceptionQuarantineDataSet = new Microsoft.Reporting.WinForms.ReportDataSource();
                if (_reportData.Tables.IndexOf("ExceptionReportQuarantine") >= 0)
                {
                    exceptionQuarantineDataSet.Name = "ExceptionQuarantineDataSet";
                    exceptionQuarantineDataSet.Value = _reportData.Tables["ExceptionReportQuarantine"];
                }
                e.DataSources.Add(exceptionQuarantineDataSet);
            }
            else if ((e.ReportPath == "ExceptionRemoveFinalUnitStatus") ||
                (e.DataSourceNames[0].ToString() == "ExceptionRemoveFinalUnitStatusDataSet"))
            {
                Microsoft.Reporting.WinForms.ReportDataSource exceptionRemoveFinalUnitStatusDataSet = new Microsoft.Reporting.WinForms.ReportDataSource();
                // Looked up through the enum name, the same expression SetUpReport uses for
                // HideExceptionRemoveFinalUnitStatus.
                if (_reportData.Tables.IndexOf(ExceptionReportType.ExceptionRemoveFinalUnitStatus.ToString()) >= 0)
                {
                    exceptionRemoveFinalUnitStatusDataSet.Name = "ExceptionRemoveFinalUnitStatusDataSet";
                    exceptionRemoveFinalUnitStatusDataSet.Value =
                        _reportData.Tables[ExceptionReportType.ExceptionRemoveFinalUnitStatus.ToString()];
                }
                e.DataSources.Add(exceptionRemoveFinalUnitStatusDataSet);
            }
            else if ((e.ReportPath == "ExceptionReturnIssuedUnit") ||
                (e.DataSourceNames[0].ToString() == "ExceptionReturnIssuedUnitDataSet"))
            {
                Microsoft.Reporting.WinForms.ReportDataSource exceptionReturnIssuedUnitDataSet =
                    new Microsoft.Reporting.WinForms.ReportDataSource();
                // Uses the same enum-based name as the HideExceptionReturnIssuedUnit check.
                if (_reportData.Tables.IndexOf(ExceptionReportType.ExceptionReturnIssuedUnit.ToString()) >= 0)
                {
                    exceptionReturnIssuedUnitDataSet.Name = "ExceptionReturnIssuedUnitDataSet";
                    exceptionReturnIssuedUnitDataSet.Value =
                        _reportData.Tables[ExceptionReportType.ExceptionReturnIssuedUnit.ToString()];
                }
                e.DataSources.Add(exceptionReturnIssuedUnitDataSet);
            }
            else if ((e.ReportPath == "ExceptionUnitAboRh") ||
                (e.DataSourceNames[0].ToString() == "ExceptionUnitAboRhDataSet"))
            {
                Microsoft.Reporting.WinForms.ReportDataSource exceptionUnitAboRhDataSet = new Microsoft.Reporting.WinForms.ReportDataSource();
                if (_reportData.Tables.IndexOf("ExceptionReportUnitAboRh") >= 0)
                {
                    exceptionUnitAboRhDataSet.Name = "ExceptionUnitAboRhDataSet";
                    exceptionUnitAboRhDataSet.Value = _reportData.Tables["ExceptionReportUnitAboRh"];
                }
                e.DataSources.Add(exceptionUnitAboRhDataSet);
            }
            else if ((e.ReportPath == "ExceptionUnitModification") ||
                (e.DataSourceNames[0].ToString() == "ExceptionUnitModificationDataSet"))
            {
                Microsoft.Reporting.WinForms.ReportDataSource exceptionUnitModificationDataSet = new Microsoft.Reporting.WinForms.ReportDataSource();
                if (_reportData.Tables.IndexOf("ExceptionReportUnitModification") >= 0)
                {
                    exceptionUnitModificationDataSet.Name = "ExceptionUnitModificationDataSet";
                    exceptionUnitModificationDataSet.Value = _reportData.Tables["ExceptionReportUnitModification"];
                }
                e.DataSources.Add(exceptionUnitModificationDataSet);
            }
            else if ((e.ReportPath == "ExceptionUnitSelection") ||
                (e.DataSourceNames[0].ToString() == "ExceptionUnitSelectionDataSet"))
            {
                Microsoft.Reporting.WinForms.ReportDataSource exceptionUnitSelectionDataSet = new Microsoft.Reporting.WinForms.ReportDataSource();
                if (_reportData.Tables.IndexOf("ExceptionReportUnitSelection") >= 0)
                {
                    exceptionUnitSelectionDataSet.Name = "ExceptionUnitSelectionDataSet";
                    exceptionUnitSelectionDataSet.Value = _reportData.Tables["ExceptionReportUnitSelection"];
                }
                e.DataSources.Add(exceptionUnitSelectionDataSet);
            }
            else if ((e.ReportPath == "ExceptionUnitSupply") ||
                (e.DataSourceNames[0].ToString() == "ExceptionUnitSupplyDataSet"))
            {
                Microsoft.Reporting.WinForms.ReportDataSource exceptionUnitSupplyDataSet = new Microsoft.Reporting.WinForms.ReportDataSource();
                // The supply subreport binds "ExceptionReportUnitSupplyForBloodUnit" under the
                // dataset name "ExceptionUnitSupplyDataSet".
                if (_reportData.Tables.IndexOf("ExceptionReportUnitSupplyForBloodUnit") >= 0)
                {
                    exceptionUnitSupplyDataSet.Name = "ExceptionUnitSupplyDataSet";
                    exceptionUnitSupplyDataSet.Value = _reportData.Tables["ExceptionReportUnitSupplyForBloodUnit"];
                }
                e.DataSources.Add(exceptionUnitSupplyDataSet);
            }
            else if ((e.ReportPath == "ExceptionQC") ||
                (e.DataSourceNames[0].ToString() == "ExceptionQCDataSet"))
            {
                // Last branch. There is no final else, so a request that matches nothing above
                // returns without a data source.
                Microsoft.Reporting.WinForms.ReportDataSource exceptionQCDataSet = new Microsoft.Reporting.WinForms.ReportDataSource();
                if (_reportData.Tables.IndexOf("ExceptionReportQC") >= 0)
                {
                    exceptionQCDataSet.Name = "ExceptionQCDataSet";
                    exceptionQCDataSet.Value = _reportData.Tables["ExceptionReportQC"];
                }
                e.DataSources.Add(exceptionQCDataSet);
            }
        }

        /// <summary>
        /// Sets up the logo, help and viewer toolbar. It depends on the controls and form text from
        /// InitializeComponent, so the constructor calls it right after that.
        /// </summary>
        private void SetComponentProperties()
        {
            // The logo title is derived from the form text with the prefix removed. Every
            // occurrence of the prefix is removed, not only a leading one.
            vbecsLogo1.Title = this.Text.Replace("VBECS - ", "");
            // The help file path is built from the current working directory, not from the
            // executable's folder. It therefore points elsewhere if the process was started from
            // another directory.
            hlpHelp.HelpNamespace = Environment.CurrentDirectory + @"\VBECS.chm";
            // Next line added to set help path for HTML Help Viewer.
            hlphelpChm.HelpNamespace = Environment.CurrentDirectory + @"\VBECS.chm";
            // Registers this form's help topic with the base form's help handling.
            SetThisHelpFile(this, Common.StrRes.HelpFiles.UC085.FrmUnitDataReport());
            // The viewer must already exist, so this runs only after InitializeComponent.
            VbecsReport.SetUpReportButtons(this.rvBloodUnitHistoryReport);
            
        }

        /// <summary>
        /// Closes the form; Escape reaches the same handler because this button is the form's
        /// CancelButton.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Opens the viewer's own print dialog for the rendered report. Enter also triggers this
        /// handler because Print is the AcceptButton.
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            try
            {
                // Printing goes through the viewer, so what prints is whatever the viewer
                // currently shows, hidden sections included.
                this.rvBloodUnitHistoryReport.PrintDialog();
            }
            catch (InvalidOperationException)
            {
                // This happens when user clicks on print button, then right before printer dialog is displayed, the user 
                // clicks cancel or close button.  We could have this disabled or have some other logic to prevent it, 
                // but this seems to work and is pretty harmless.  The functionality is not compromised at all in anyway.
            }
        }

        /// <summary>
        /// Refreshes the viewer once the form has loaded. It renders with the data sources and
        /// parameters bound in the constructor and adds no new data.
        /// </summary>
        private void FrmUnitDataReport_Load(object sender, EventArgs e)
        {
            rvBloodUnitHistoryReport.RefreshReport();
        }

        #endregion Event Methods
    }
}
