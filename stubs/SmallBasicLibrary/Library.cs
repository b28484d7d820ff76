// Stand-in for the Small Basic library's objects, written from the calls in src/_SmallBasicProgram.cs:
// the graphics window and its buttons are a real Windows Forms window, whose thread raises every event.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.SmallBasic.Library
{
    public delegate void SmallBasicCallback();

    public static class Array
    {
        public static Primitive GetItemCount(Primitive array) => array.Count;
    }

    public static class Math
    {
        static readonly Random random = new Random();

        public static Primitive GetRandomNumber(Primitive maxNumber) => random.Next(1, (int)maxNumber.Number + 1);
    }

    public static class GraphicsWindow
    {
        static Form window;
        internal static Font font = new Font(FontFamily.GenericSansSerif, 12, GraphicsUnit.Pixel);
        static SolidBrush brush = new SolidBrush(Color.Black);

        internal static Form Window
        {
            get
            {
                if (window == null || window.IsDisposed)
                {
                    window = new Form { BackgroundImageLayout = ImageLayout.None };
                    Resize(new Size(640, 480));
                }
                return window;
            }
        }

        public static Primitive Width { set => Resize(new Size((int)value.Number, Window.ClientSize.Height)); }
        public static Primitive Height { set => Resize(new Size(Window.ClientSize.Width, (int)value.Number)); }
        public static Primitive FontSize { set => font = new Font(FontFamily.GenericSansSerif, (float)value.Number, GraphicsUnit.Pixel); }
        public static Primitive BrushColor { set => brush = new SolidBrush(Color.FromName(value.ToString())); }

        static void Resize(Size size)
        {
            Window.ClientSize = size;
            Window.BackgroundImage = new Bitmap(size.Width, size.Height);
            Draw(g => g.Clear(Color.White));
        }

        static void Draw(Action<Graphics> draw)
        {
            using (var graphics = Graphics.FromImage(Window.BackgroundImage))
                draw(graphics);
            Window.Invalidate();
        }

        public static void Clear()
        {
            Window.Controls.Clear();
            Draw(g => g.Clear(Color.White));
        }

        public static void DrawBoundText(Primitive x, Primitive y, Primitive width, Primitive text) =>
            Draw(g => g.DrawString(text.ToString(), font, brush, new RectangleF((float)x.Number, (float)y.Number, (float)width.Number, Window.ClientSize.Height)));

        public static void FillRectangle(Primitive x, Primitive y, Primitive width, Primitive height) =>
            Draw(g => g.FillRectangle(brush, (float)x.Number, (float)y.Number, (float)width.Number, (float)height.Number));
    }

    public static class Controls
    {
        public static event SmallBasicCallback ButtonClicked;

        public static void AddButton(Primitive caption, Primitive left, Primitive top)
        {
            var button = new Button { Text = caption.ToString(), Left = (int)left.Number, Top = (int)top.Number, Font = GraphicsWindow.font, AutoSize = true };
            button.Click += (sender, e) => ButtonClicked?.Invoke();
            GraphicsWindow.Window.Controls.Add(button);
        }

        internal static void Reset() => ButtonClicked = null;
    }

    public static class Timer
    {
        static readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();

        public static event SmallBasicCallback Tick;

        static Timer() => timer.Tick += (sender, e) => Tick?.Invoke();

        public static Primitive Interval
        {
            set
            {
                timer.Interval = (int)value.Number;
                timer.Start();
            }
        }

        public static void Pause() => timer.Stop();

        public static void Resume() => timer.Start();

        internal static void Reset()
        {
            timer.Stop();
            Tick = null;
        }
    }

    public static class Sound
    {
        // No sound device here: the console bell stands in for the chime.
        public static void PlayChime() => Console.Write('\a');
    }

    public static class TextWindow
    {
        // This program never shows a text window, so there is nothing to wait for.
        public static void PauseIfVisible() { }
    }
}

namespace Microsoft.SmallBasic.Library.Internal
{
    public static class SmallBasicApplication
    {
        // Nothing to set up: the window is made when the program first uses it.
        public static void BeginProgram() { }

        // Handles the window's clicks and the timer's ticks until the window is closed; then the program's
        // handlers end with it.
        public static void EndProgram()
        {
            System.Windows.Forms.Application.Run(GraphicsWindow.Window);
            Timer.Reset();
            Controls.Reset();
        }
    }
}
