// Stand-in for the OpenNETCF Smart Device Framework controls that frmMain uses (a Pocket PC
// library that is not to be had here): plain Windows Forms controls with only the members the
// program sets.
using System;
using System.Drawing;

namespace OpenNETCF.Drawing
{
    public enum ContentAlignment { MiddleCenter }
}

namespace OpenNETCF.Windows.Forms
{
    public enum TextBoxStyle { Normal }

    public enum GradiantDrawMode { None }

    public enum ProgressBarExStyle { Blocks }

    public class ApplicationEx
    {
        public static void Run(System.Windows.Forms.Form mainForm)
        {
            System.Windows.Forms.Application.Run(mainForm);
        }
    }

    public class TextBoxEx : System.Windows.Forms.TextBox
    {
        public TextBoxStyle Style { get; set; }
    }

    public class ButtonEx : System.Windows.Forms.Button
    {
        // Each alignment stands for the Windows Forms one of the same name.
        public new OpenNETCF.Drawing.ContentAlignment TextAlign
        {
            get { return (OpenNETCF.Drawing.ContentAlignment)Enum.Parse(typeof(OpenNETCF.Drawing.ContentAlignment), base.TextAlign.ToString()); }
            set { base.TextAlign = (System.Drawing.ContentAlignment)Enum.Parse(typeof(System.Drawing.ContentAlignment), value.ToString()); }
        }

        // A Windows Forms button keeps a margin around its text that leaves no room in a button
        // as small as the device's, so the text is drawn over the whole face.
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            base.OnPaint(e);
            System.Windows.Forms.TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor);
        }
    }

    public class GroupBox : System.Windows.Forms.GroupBox
    {
    }

    public class ProgressBarEx : System.Windows.Forms.ProgressBar
    {
        public Color BarColor { get; set; }
        public Color BarGradientColor { get; set; }
        public Color BorderColor { get; set; }
        public System.Windows.Forms.BorderStyle BorderStyle { get; set; }
        public GradiantDrawMode GradiantDrawmode { get; set; }
        public ProgressBarExStyle ProgressBarExStyle { get; set; }
        public bool ShowPercentValueText { get; set; }
        public bool ShowValueText { get; set; }
    }
}
