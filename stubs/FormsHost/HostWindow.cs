// Part of the plain stand-in for the macOS platform (see Host.cs): the window that shows the
// app's current page.
using System;
using System.Drawing;
using System.Windows.Forms;
using Xamarin.Forms;

namespace FormsHost
{
    sealed class HostWindow : Form
    {
        /// <summary>
        /// Unlike the Xamarin.Forms macOS platform, which shows pages through native view
        /// renderers, this window polls. Every 100 ms it lays the main page out again, notes page
        /// changes and repaints the page with Painter.
        /// </summary>
        readonly Timer repaintTimer = new Timer { Interval = 100 };
        Xamarin.Forms.Application app;
        Page shown;
        Entry focused;

        public HostWindow()
        {
            Text = "Galrolix";
            ClientSize = new System.Drawing.Size(800, 600);
            DoubleBuffered = true;
            BackColor = System.Drawing.Color.White;
            repaintTimer.Tick += (sender, e) => ShowCurrentPage();
        }

        public void Show(Xamarin.Forms.Application application)
        {
            app = application;
            repaintTimer.Start();
        }

        public void SetFocus(Entry entry) => focused = entry;

        /// <summary>
        /// Lays the app out to the window, sends Appearing and Disappearing when the current page
        /// changes, and repaints.
        /// </summary>
        void ShowCurrentPage()
        {
            Page root = app.MainPage;
            root.Layout(new Xamarin.Forms.Rectangle(0, 0, ClientSize.Width, ClientSize.Height));
            Page current = root;
            while (current is NavigationPage navigation)
                current = navigation.CurrentPage;
            if (current != shown)
            {
                shown?.SendDisappearing();
                shown = current;
                focused = null;
                current.SendAppearing();
            }
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (shown != null)
                Painter.Draw(e.Graphics, shown, PointF.Empty, focused);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            VisualElement hit = shown == null ? null : Painter.HitTest(shown, PointF.Empty, e.Location);
            while (hit != null && !(hit is Xamarin.Forms.Button) && !(hit is Entry))
                hit = hit.Parent as VisualElement;
            if (hit is Xamarin.Forms.Button button && button.IsEnabled)
                ((IButtonController)button).SendClicked();
            else if (hit is Entry entry)
                focused = entry;
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (focused == null)
                return;
            string text = focused.Text ?? string.Empty;
            if (e.KeyChar == '\b' && text.Length > 0)
                focused.Text = text.Substring(0, text.Length - 1);
            else if (!char.IsControl(e.KeyChar) && text.Length < focused.MaxLength)
                focused.Text = text + e.KeyChar;
        }
    }
}
