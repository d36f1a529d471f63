using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows;
using System.ComponentModel;

namespace Creatives.Windows.Controls
{
    /// <summary>
    /// Represents a Control inside our carousel. Basically a Control, which will get laid out by our algorithm,
    /// we can then draw other control(s) inside this control.
    /// </summary>
    [TypeConverter(typeof(ViewTypeConverter))]
    [ToolboxItem(false)]
    public class View : Panel
    {
        /// <summary>
        /// The Windows message for pressing the left mouse button.
        /// </summary>
        private const int WM_LBUTTONDOWN = 0x0201;
        /// <summary>
        /// Notify the owner when this item is activated..
        /// </summary>
        private EventHandler Activating;
        public View()
        {
            this.BackColor = Color.GreenYellow;
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }

        protected override void WndProc(ref Message m)
        {
            // The base handling runs first. Activated then fires on the button press, not on
            // release or click.
            base.WndProc(ref m);
            if (m.Msg == WM_LBUTTONDOWN)
            {
                if (Activating != null)
                    Activating(this, EventArgs.Empty);
            }
        }
        #region Events...
        /// <summary>
        /// The handlers are stored in a private delegate so that WndProc can invoke them directly.
        /// </summary>
        public event EventHandler Activated
        {
            add { Activating += value; }
            remove { Activating -= value; }
        }
        #endregion


    }
}
