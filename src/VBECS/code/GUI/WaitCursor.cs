/*
 * Shows the wait cursor from construction until Dispose, which restores the cursor that the field
 * initializer saved before the switch.
 */
using System;
using System.Windows.Forms;

namespace gov.va.med.vbecs.GUI
{
    /// <summary>
    /// Shows the wait cursor until disposed
    /// </summary>
    public class WaitCursor : IDisposable
    {
        private readonly Cursor _previous = Cursor.Current;

        public WaitCursor()
        {
            Cursor.Current = Cursors.WaitCursor;
        }

        public void Dispose()
        {
            Cursor.Current = this._previous;
        }
    }
}
