/*
 * Base of the report screens. Its constructor builds the logo bar and a hidden required-field
 * label and adds both to the form. Its helpers attach a help topic or a tool tip to a control. The
 * static ThisUser is shared by all screens and is set by Program.OpenScreen before any screen is
 * built.
 */
using System.Drawing;
using System.Windows.Forms;
using gov.va.med.vbecs.BOL;

namespace gov.va.med.vbecs.GUI
{
    /// <summary>
    /// Base of the VBECS screens: the logo bar, the required field label, help and tool tips
    /// </summary>
    public class VbecsBaseForm : Form
    {
        /// <summary>
        /// The user logged on to VBECS
        /// </summary>
        public static VbecsUser ThisUser;

        protected controls.VbecsLogo vbecsLogo1;
        protected Label lblRequiredField;
        protected ErrorProvider errError;
        protected HelpProvider hlpHelp;
        protected HelpProvider hlphelpChm;
        private readonly ToolTip _toolTip = new ToolTip();

        public VbecsBaseForm()
        {
            this.vbecsLogo1 = new controls.VbecsLogo();
            this.lblRequiredField = new Label();
            this.errError = new ErrorProvider(this);
            this.hlpHelp = new HelpProvider();
            this.hlphelpChm = new HelpProvider();

            this.lblRequiredField.AutoSize = true;
            // The label is placed at fixed pixel coordinates and is not docked, so it stays at
            // that spot whatever the form's size.
            this.lblRequiredField.Location = new Point(0, 460);
            this.lblRequiredField.Name = "lblRequiredField";
            this.lblRequiredField.Text = "Required fields are shown in bold";
            this.lblRequiredField.Visible = false;

            this.Controls.Add(this.vbecsLogo1);
            this.Controls.Add(this.lblRequiredField);
        }

        /// <summary>
        /// Shows or hides the required field label
        /// </summary>
        public bool RequiredFieldsLabel
        {
            get { return this.lblRequiredField.Visible; }
            set { this.lblRequiredField.Visible = value; }
        }

        protected void SetThisHelpFile(Control control, string topic)
        {
            this.hlpHelp.SetHelpKeyword(control, topic);
            this.hlpHelp.SetHelpNavigator(control, HelpNavigator.Topic);
            this.hlpHelp.SetShowHelp(control, true);
        }

        protected void SetThisToolTip(Control control, string toolTip)
        {
            // All controls of a form share this one ToolTip; setting a control's text again
            // replaces its earlier tip.
            this._toolTip.SetToolTip(control, toolTip);
        }
    }
}
