// Stand-in for DevExpress WinForms: appearance objects, skin calls and the namespaces the code only imports.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { False }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseFont { get; set; }
        public bool UseForeColor { get; set; }
    }

    // A value takes effect as soon as it is set (the code always sets the matching Use* flag with it).
    public class AppearanceObject
    {
        private Color mBackColor = Color.Empty;
        private Color mForeColor = Color.Empty;
        private Font mFont;

        public event EventHandler Changed;
        public AppearanceOptions Options { get; } = new AppearanceOptions();

        public Color BackColor { get { return mBackColor; } set { mBackColor = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public Color ForeColor { get { return mForeColor; } set { mForeColor = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public Font Font { get { return mFont; } set { mFont = value; Changed?.Invoke(this, EventArgs.Empty); } }

        internal void ApplyTo(Control c)
        {
            if (!mBackColor.IsEmpty) c.BackColor = mBackColor;
            if (!mForeColor.IsEmpty) c.ForeColor = mForeColor;
            if (mFont != null) c.Font = mFont;
        }

        internal void ApplyTo(ToolStripItem c)
        {
            if (!mBackColor.IsEmpty) c.BackColor = mBackColor;
            if (!mForeColor.IsEmpty) c.ForeColor = mForeColor;
            if (mFont != null) c.Font = mFont;
        }
    }
}

namespace DevExpress.LookAndFeel
{
    // Skins are not drawn: the plain WinForms look is kept.
    public class UserLookAndFeel
    {
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel();
        public void SetSkinStyle(string skinName) { }
    }
}

namespace DevExpress.Skins
{
    public static class SkinManager
    {
        public static void EnableFormSkins() { }
    }
}

namespace DevExpress.UserSkins
{
    public static class BonusSkins
    {
        public static void Register() { }
    }
}

// The code imports these namespaces without using a type from them; one internal placeholder
// in each lets `using X;` compile from the program's assembly.
namespace DevExpress.Data.Filtering.Helpers { internal static class NamespacePlaceholder { } }
namespace DevExpress.Data.Mask { internal static class NamespacePlaceholder { } }
namespace DevExpress.XtraBars.Docking.Helpers { internal static class NamespacePlaceholder { } }
namespace DevExpress.XtraEditors.DXErrorProvider { internal static class NamespacePlaceholder { } }
namespace DevExpress.XtraEditors.Mask { internal static class NamespacePlaceholder { } }
namespace DevExpress.XtraNavBar { internal static class NamespacePlaceholder { } }
namespace DevExpress.XtraTab { internal static class NamespacePlaceholder { } }
namespace DevExpress.XtraTabbedMdi { internal static class NamespacePlaceholder { } }
