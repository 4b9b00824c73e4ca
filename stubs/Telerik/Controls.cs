// Stand-in for Telerik UI for WinForms: the controls that MyBase and AboutSoftwareInfo use, each on
// the nearest Windows Forms class.
using System.Windows.Forms;

namespace Telerik.WinControls
{
    /// <summary> A piece of a control's surface that shows text, such as a status-bar item. </summary>
    public class RadElement : ToolStripStatusLabel
    {
        /// <summary> Null until the element is placed on a control. </summary>
        public ComponentThemableElementTree ElementTree => Owner == null ? null : new ComponentThemableElementTree { Control = Owner };
    }

    /// <summary> Where an element is placed: Control is the control that hosts it. </summary>
    public class ComponentThemableElementTree
    {
        public Control Control { get; set; }
    }
}

namespace Telerik.WinControls.UI
{
    public class RadLabelElement : RadElement { }

    /// <summary> A borderless form; here a plain form. </summary>
    public class ShapedForm : Form { }

    /// <summary> The caption strip of a ShapedForm. </summary>
    public class RadTitleBar : Label { }

    public class RadGroupBox : GroupBox { }

    public class RadButton : Button { }
}
