using System.Drawing;
using System.Windows.Forms;

namespace gov.va.med.vbecs.GUI.controls
{
    /// <summary>
    /// The VBECS bar at the top of each screen, showing its title
    /// </summary>
    public class VbecsLogo : Label
    {
        public VbecsLogo()
        {
            this.BackColor = Color.Navy;
            this.Dock = DockStyle.Top;
            this.Font = new Font("Arial", 12F, FontStyle.Bold);
            this.ForeColor = Color.White;
            this.Name = "vbecsLogo1";
            this.Size = new Size(642, 30);
            this.TextAlign = ContentAlignment.MiddleLeft;
        }

        public string Title
        {
            get { return this.Text; }
            set { this.Text = value; }
        }
    }
}
