/*
 * Example of the controls library (Ixdario.Windows): one window with a list view of a catalog set
 * (children and images from the add-on's service, which App.config points at the stand-in server
 * on this machine), composite tabs, extended tabs with docked pages, an image button, a region
 * toolstrip and a rounded panel.
 * Start the stand-in server first: mono stubs/Server/bin/Debug/net48/Ixdario.Business.Server.exe 8731
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Ixdario.Business;
using Ixdario.Windows.Forms;

namespace Examples.WindowsControls
{
    /// <summary>
    /// Builds one form that holds each sample control and gives the ones that take a multistate
    /// image the same generated colour strip. The list and the composite tabs get their catalog
    /// sets only in the form's Shown handler. Application.Run then keeps the window open until it
    /// is closed.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Draws one 16×16 square per colour, left to right, so the bitmap is 16 pixels wide for
        /// each colour; with no colours the width would be zero, which the Bitmap constructor
        /// rejects with an exception.
        /// </summary>
        static Bitmap Strip(params Color[] colours)
        {
            Bitmap bitmap = new Bitmap(16 * colours.Length, 16);
            using (Graphics g = Graphics.FromImage(bitmap))
                for (int i = 0; i < colours.Length; i++)
                    using (Brush b = new SolidBrush(colours[i]))
                        g.FillRectangle(b, i * 16, 0, 16, 16);
            return bitmap;
        }

        /// <summary>
        /// Windows Forms needs the single-threaded apartment on the thread that creates and runs
        /// its windows.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Called before any control is created, so that the controls draw with visual styles.
            Application.EnableVisualStyles();
            // Five colours give an 80×16 strip; this one bitmap is shared by both docked pages,
            // the image button, both toolstrip buttons and both composite tabs.
            Bitmap states = Strip(Color.SteelBlue, Color.LightSkyBlue, Color.Navy, Color.Orange, Color.Gray);
            Form form = new Form { Text = "Ixdario.Windows controls", Size = new Size(640, 420) };

            CompositeListView list = new CompositeListView { Bounds = new Rectangle(10, 10, 300, 200), ItemTemplate = new CompositeListViewItemTemplate(), BorderColor = Color.SteelBlue };
            form.Controls.Add(list);

            CompositeTabControl tabs = new CompositeTabControl { Bounds = new Rectangle(320, 10, 300, 200), ItemTemplate = new CompositeListViewItemTemplate() };
            form.Controls.Add(tabs);

            ExtendedTabControl pages = new ExtendedTabControl { Bounds = new Rectangle(10, 220, 300, 150) };
            pages.Controls.Add(new DockedPage { MultistateImage = states, BackColor = Color.Honeydew });
            pages.Controls.Add(new DockedPage { MultistateImage = states, BackColor = Color.MistyRose });
            form.Controls.Add(pages);

            ImageButton button = new ImageButton { Location = new Point(330, 230), Size = new Size(80, 30), MultistateImage = states, Text = "Button" };
            form.Controls.Add(button);

            Ixdario.Windows.Forms.ToolStrip strip = new Ixdario.Windows.Forms.ToolStrip { Location = new Point(330, 280) };
            strip.AppendButton2(states, "First", null);
            strip.AppendButton2(states, "Second", null);
            form.Controls.Add(strip);

            NoFlickerPanel panel = new NoFlickerPanel { Bounds = new Rectangle(430, 230, 180, 130), CornerSquare = 12, Borders = true, BackColor = Color.AliceBlue };
            form.Controls.Add(panel);

            // Runs when the form is first displayed; the list's set and the first tab use the same
            // Uid, and the second tab's Uid differs only in its last digit.
            form.Shown += delegate
            {
                list.Composite = new Set { Uid = new Guid("2f1c9a7e-5b7d-4c33-a0a4-6d9c1e2b7f10") };
                tabs.AddTab(new Set { Uid = new Guid("2f1c9a7e-5b7d-4c33-a0a4-6d9c1e2b7f10"), Title = "Emoticons" }, states);
                tabs.AddTab(new Set { Uid = new Guid("2f1c9a7e-5b7d-4c33-a0a4-6d9c1e2b7f11"), Title = "Backgrounds" }, states, true);
                tabs.SetSelectedTab(0, true);
            };
            // Blocks and pumps window messages until the form is closed.
            Application.Run(form);
        }
    }
}
