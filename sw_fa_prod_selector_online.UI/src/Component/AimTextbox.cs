using System.Windows.Forms;

namespace sw_fa_prod_selector_online.UI.Component
{
    /// <summary>
    /// A tile's caption: a text box that is clicked like a link and not typed into.
    /// </summary>
    public class AimTextbox : TextBox
    {
        public AimTextbox()
        {
            ReadOnly = true;
            BackColor = System.Drawing.SystemColors.Control;
        }
    }
}
