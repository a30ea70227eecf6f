// Stand-in for DevExpress WinForms bars (XtraBars): each Bar becomes a MenuStrip, ToolStrip or StatusStrip
// hosted in the BarDockControl of its side; each BarItem keeps its ToolStripItems up to date.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraBars
{
    public enum BarButtonStyle { DropDown }
    public enum BarCanDockStyle { Bottom }
    public enum BarDockStyle { Top, Bottom }
    public enum BarItemPaintStyle { Standard, Caption, CaptionGlyph }
    public enum BarStaticItemSize { Content, None }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item) { Item = item; }
        public BarItem Item { get; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class BarAppearances
    {
        public AppearanceObject Normal { get; } = new AppearanceObject();
    }

    public class BarItemAppearances
    {
        public AppearanceObject Normal { get; } = new AppearanceObject();
    }

    public class BarOptions
    {
        public bool AllowQuickCustomization { get; set; }
        public bool DrawDragBorder { get; set; }
        public bool MultiLine { get; set; }
        public bool UseWholeRow { get; set; }
    }

    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) { Item = item; }
        public BarItem Item { get; }
    }

    public class LinksInfo : List<LinkPersistInfo> { }
    public class Bars : List<Bar> { }
    public class BarItems : List<BarItem> { }
    public class BarDockControls : List<BarDockControl> { }

    public class Bar
    {
        public BarAppearances BarAppearance { get; } = new BarAppearances();
        public string BarName { get; set; }
        public BarCanDockStyle CanDockStyle { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get; set; }
        public LinksInfo LinksPersistInfo { get; } = new LinksInfo();
        public BarOptions OptionsBar { get; } = new BarOptions();
        public string Text { get; set; }
    }

    // Holds the strips of one side of the form and takes their total height before docking them:
    // Mono does not lay the strips out again for a height set during the layout, so a bottom
    // strip docked first in a lower height stays above the dock control, out of sight.
    public class BarDockControl : Control
    {
        protected override void OnLayout(LayoutEventArgs e)
        {
            if (Dock == DockStyle.Top || Dock == DockStyle.Bottom)
            {
                int h = 0;
                foreach (Control c in Controls) h += c.Height;
                if (Height != h) Height = h;
            }
            base.OnLayout(e);
        }
    }

    public class BarItem
    {
        private readonly List<ToolStripItem> mViews = new List<ToolStripItem>();
        private string mCaption;
        private bool mEnabled = true;
        private Image mGlyph;

        public BarItem()
        {
            ItemAppearance.Normal.Changed += (s, e) => Refresh();
        }

        public event ItemClickEventHandler ItemClick;

        public BorderStyles Border { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public BarItemPaintStyle PaintStyle { get; set; }
        public BarItemAppearances ItemAppearance { get; } = new BarItemAppearances();

        public string Caption { get { return mCaption; } set { mCaption = value; Refresh(); } }
        public bool Enabled { get { return mEnabled; } set { mEnabled = value; Refresh(); } }
        public Image Glyph { get { return mGlyph; } set { mGlyph = value; Refresh(); } }

        internal void AddView(ToolStripItemCollection items, bool inMenu)
        {
            ToolStripItem v = NewView(inMenu);
            v.Click += (s, e) => ItemClick?.Invoke(this, new ItemClickEventArgs(this));
            mViews.Add(v);
            items.Add(v);
            Apply(v);
        }

        protected void Refresh()
        {
            foreach (ToolStripItem v in mViews)
            {
                Apply(v);
                v.Owner?.PerformLayout();
            }
        }

        protected virtual ToolStripItem NewView(bool inMenu)
        {
            return inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
        }

        protected virtual void Apply(ToolStripItem v)
        {
            v.Text = mCaption;
            v.Image = mGlyph;
            v.Enabled = mEnabled;
            v.DisplayStyle = PaintStyle == BarItemPaintStyle.Caption ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.ImageAndText;
            ItemAppearance.Normal.ApplyTo(v);
        }
    }

    public class BarButtonItem : BarItem
    {
        public bool ActAsDropDown { get; set; }
        /// <summary>
        /// ActAsDropDown and ButtonStyle are only stored here; DevExpress shows a drop-down arrow
        /// for BarButtonStyle.DropDown.
        /// </summary>
        public BarButtonStyle ButtonStyle { get; set; }
    }

    // A toolbar button with its glyph above the caption; a set Size fixes its width (a negative width counts as 0).
    public class BarLargeButtonItem : BarButtonItem
    {
        private Size? mSize;

        public bool CloseSubMenuOnClick { get; set; }
        public bool DropDownEnabled { get; set; }
        public Size Size { get { return mSize ?? Size.Empty; } set { mSize = value; Refresh(); } }

        protected override ToolStripItem NewView(bool inMenu)
        {
            return inMenu ? base.NewView(true) : new LargeButton();
        }

        protected override void Apply(ToolStripItem v)
        {
            base.Apply(v);
            if (mSize == null) return;
            v.AutoSize = false;
            v.Width = Math.Max(0, mSize.Value.Width);
        }

        // Sized and drawn here, glyph (at its own size) above caption, as Mono's ToolStripButton
        // neither lays out nor draws ImageAboveText.
        private class LargeButton : ToolStripButton
        {
            public override Size GetPreferredSize(Size constrainingSize)
            {
                Size text = TextRenderer.MeasureText(Text ?? "", Font);
                Size image = Image?.Size ?? Size.Empty;
                return new Size(AutoSize ? Math.Max(text.Width, image.Width) + 8 : Width, image.Height + text.Height + 6);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                Owner?.Renderer.DrawButtonBackground(new ToolStripItemRenderEventArgs(e.Graphics, this));
                Size text = TextRenderer.MeasureText(Text ?? "", Font);
                if (Image != null && Enabled) e.Graphics.DrawImage(Image, (Width - Image.Width) / 2, 3, Image.Width, Image.Height);
                else if (Image != null) ControlPaint.DrawImageDisabled(e.Graphics, Image, (Width - Image.Width) / 2, 3, Color.Transparent);
                TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(0, Height - text.Height - 3, Width, text.Height),
                    Enabled ? ForeColor : SystemColors.GrayText, TextFormatFlags.HorizontalCenter);
            }
        }
    }

    public class BarStaticItem : BarItem
    {
        private int mWidth;

        public BarStaticItemSize AutoSize { get; set; }
        public StringAlignment TextAlignment { get; set; }
        public int Width { get { return mWidth; } set { mWidth = value; Refresh(); } }
        public Size Size { get { return new Size(mWidth, 0); } set { Width = value.Width; } }

        protected override ToolStripItem NewView(bool inMenu)
        {
            return new StatusLabel();
        }

        protected override void Apply(ToolStripItem v)
        {
            base.Apply(v);
            StatusLabel label = (StatusLabel)v;
            label.Sunken = Border == BorderStyles.HotFlat;
            label.TextAlign = TextAlignment == StringAlignment.Near ? ContentAlignment.MiddleLeft
                : TextAlignment == StringAlignment.Far ? ContentAlignment.MiddleRight : ContentAlignment.MiddleCenter;
            if (AutoSize != BarStaticItemSize.None) return;
            label.AutoSize = false;
            label.Size = new Size(Math.Max(0, mWidth), label.Font.Height + 8);
        }

        // Draws its own sunken frame: Mono's ToolStripStatusLabel ignores BorderSides.
        private class StatusLabel : ToolStripStatusLabel
        {
            public bool Sunken;

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                if (Sunken) ControlPaint.DrawBorder3D(e.Graphics, new Rectangle(Point.Empty, Size), Border3DStyle.SunkenOuter);
            }
        }
    }

    public class BarSubItem : BarItem
    {
        public bool AllowRightClickInMenu { get; set; }
        public DefaultBoolean AllowSerializeChildren { get; set; }
        public bool AutoFillEditorWidth { get; set; }
        public LinksInfo LinksPersistInfo { get; } = new LinksInfo();

        protected override ToolStripItem NewView(bool inMenu)
        {
            ToolStripDropDownItem menu = inMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
            foreach (LinkPersistInfo link in LinksPersistInfo) link.Item.AddView(menu.DropDownItems, true);
            return menu;
        }
    }

    /// <summary>
    /// Lists no skins here, unlike DevExpress.
    /// </summary>
    public class SkinBarSubItem : BarSubItem { }
    /// <summary>
    /// These show just a caption here; in DevExpress, BarListItem lists its strings and
    /// BarToolbarsListItem lists the bars.
    /// </summary>
    public class BarListItem : BarItem { }
    public class BarLinkContainerItem : BarItem { }
    public class BarToolbarsListItem : BarItem { }

    // Builds the strips once the designer code has set everything up (EndInit), or when the form's
    // handle is created if it is set up outside BeginInit/EndInit; later item changes show at once.
    public class BarManager : Component, ISupportInitialize
    {
        private Control mForm;
        private bool mInInit;
        private bool mBuilt;

        public BarManager(IContainer container)
        {
            container.Add(this);
        }

        public Bars Bars { get; } = new Bars();
        public BarDockControls DockControls { get; } = new BarDockControls();
        public BarItems Items { get; } = new BarItems();
        public Bar MainMenu { get; set; }
        public Bar StatusBar { get; set; }
        public int MaxItemId { get; set; }

        public Control Form
        {
            get { return mForm; }
            set
            {
                mForm = value;
                mForm.HandleCreated += (s, e) => { if (!mInInit) Build(); };
                if (!mInInit && mForm.IsHandleCreated) Build();
            }
        }

        void ISupportInitialize.BeginInit() { mInInit = true; }

        void ISupportInitialize.EndInit()
        {
            mInInit = false;
            Build();
        }

        private void Build()
        {
            // Runs once: bars or links added after the first Build never appear here, whereas
            // DevExpress shows them when added.
            if (mBuilt || mForm == null) return;
            mBuilt = true;
            List<Bar> bars = new List<Bar>(Bars);
            bars.Sort((a, b) => a.DockRow != b.DockRow ? a.DockRow - b.DockRow : a.DockCol - b.DockCol);
            foreach (Bar bar in bars)
            {
                ToolStrip strip = bar == MainMenu ? new MenuStrip() : bar == StatusBar ? new StatusStrip() : new ToolStrip();
                strip.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
                strip.Dock = bar.DockStyle == BarDockStyle.Bottom ? DockStyle.Bottom : DockStyle.Top;
                strip.GripStyle = ToolStripGripStyle.Hidden;
                strip.Text = bar.Text;
                if (!bar.BarAppearance.Normal.BackColor.IsEmpty)
                {
                    strip.BackColor = bar.BarAppearance.Normal.BackColor;
                    strip.Renderer = new BackColorRenderer();
                }
                foreach (LinkPersistInfo link in bar.LinksPersistInfo) link.Item.AddView(strip.Items, bar == MainMenu);
                if (bar != MainMenu)
                {
                    // Mono's ToolStrip does not grow with its items (large glyphs): its height is set here.
                    int h = 0;
                    foreach (ToolStripItem v in strip.Items) h = Math.Max(h, Math.Max(v.Height, v.GetPreferredSize(Size.Empty).Height));
                    strip.AutoSize = false;
                    strip.Height = h + 3;
                }
                // Rows are added in order; bringing each to the front docks it after (inside) the rows before it.
                DockControls.Find(d => d.Dock == strip.Dock).Controls.Add(strip);
                strip.BringToFront();
            }
        }

        private class BackColorRenderer : ToolStripProfessionalRenderer
        {
            protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
            {
                using (Brush b = new SolidBrush(e.BackColor)) e.Graphics.FillRectangle(b, e.AffectedBounds);
            }
        }
    }
}
