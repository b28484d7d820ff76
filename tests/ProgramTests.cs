/*
 * Drives the Small Basic program through the stub library's real window. Each window test starts
 * _Main, reacts on every idle turn of the message loop, and inspects three things: the pixels of
 * the window's background bitmap, its single button, and the program's private static fields, read
 * by reflection. The last two tests call vymyslicislo and vymyslijednotky directly, 300 times
 * each, because their results are random. Closing the window ends Application.Run inside
 * EndProgram, which also drops the timer and button handlers before the next test begins.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.SmallBasic.Library;
using Xunit;
using Timer = Microsoft.SmallBasic.Library.Timer;

// The program's state is static, so all tests stay in this one class, which xunit runs in sequence.
public class ProgramTests
{
    /// <summary>
    /// Pixel areas of the 800 by 400 client bitmap that the tests search for dark or red pixels.
    /// </summary>
    static readonly Rectangle Clock = new Rectangle(690, 5, 100, 100), Question = new Rectangle(10, 200, 780, 100);

    /// <summary>
    /// A name that no private static field has makes GetField return null, and the call then
    /// throws.
    /// </summary>
    static Primitive Field(string name) =>
        (Primitive)typeof(_SmallBasicProgram).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

    static string Text(string name) => Field(name).ToString();

    /// <summary>
    /// Scans column by column and stops at the first matching pixel; an empty rectangle gives
    /// false.
    /// </summary>
    static bool Any(Form window, Rectangle area, Func<Color, bool> test)
    {
        for (int x = area.Left; x < area.Right; x++)
            for (int y = area.Top; y < area.Bottom; y++)
                if (test(((Bitmap)window.BackgroundImage).GetPixel(x, y)))
                    return true;
        return false;
    }

    /// <summary>
    /// Example: 0.25 times 100 is 25, which has no fraction and lies in 1 to 999, so it passes; 0.5
    /// times 10000 is never tried.
    /// </summary>
    static bool Whole(decimal n) => n % 1 == 0 && n >= 1 && n <= 999;

    /// <summary>
    /// White background pixels fail all three limits, while black text and anti-aliased edges below
    /// mid-grey pass.
    /// </summary>
    static bool Dark(Color c) => c.R < 128 && c.G < 128 && c.B < 128;

    /// <summary>
    /// Fails unless the window holds exactly one control and that control is a button.
    /// </summary>
    static Button Next(Form window) => Assert.IsType<Button>(Assert.Single(window.Controls.Cast<Control>()));

    // Starts the program as Main does and calls step with its window whenever the window goes idle,
    // until step returns true; then closes the window, which must end the program.
    static void Run(Func<Form, bool> step)
    {
        // Idle fires on the window's thread inside the Application.Run that EndProgram calls, so
        // step sees the state left after each batch of messages; OpenForms[0] is the graphics
        // window.
        EventHandler idle = (sender, e) =>
        {
            if (step(Application.OpenForms[0]))
                Application.OpenForms[0].Close();
        };
        // The handler is removed in finally so that a failed assertion cannot leave it running in
        // later tests.
        Application.Idle += idle;
        try { _SmallBasicProgram._Main(); }
        finally { Application.Idle -= idle; }
    }

    [Fact]
    public void StartDrawsTheFirstRoundAndTheClockCountsDown() => Run(window =>
    {
        // The first idle can come before the first tick, so the test waits until the field cas has
        // moved off 30.
        if (Text("cas") == "30")
            return false;
        Assert.Equal(new Size(800, 400), window.ClientSize);
        Assert.Equal("Další", Next(window).Text);
        Assert.True(Any(window, new Rectangle(200, 10, 590, 100), Dark), "category");
        Assert.True(Any(window, Question, Dark), "question");
        Assert.Equal("29", Text("cas"));
        Assert.True(Any(window, Clock, Dark), "clock");
        return true;
    });

    [Fact]
    public void NextClearsTheWindowAndStartsTheCountdownAgain()
    {
        bool clicked = false;
        Run(window =>
        {
            // PerformClick runs the button handlers synchronously, so the reset to 30 is visible
            // at once; the flag makes the click happen only once, and the test then waits for the
            // next tick to give 29.
            if (!clicked && Text("cas") == "29")
            {
                Next(window).PerformClick();
                clicked = true;
                Assert.Equal("Další", Next(window).Text);
                Assert.False(Any(window, Clock, Dark), "the old clock is cleared");
                Assert.True(Any(window, Question, Dark), "question");
                Assert.Equal("30", Text("cas"));
            }
            return clicked && Text("cas") == "29";
        });
    }

    [Fact]
    public void CountdownEndsInRedOnTheThirtyFirstTickAndTheNextRoundRestartsIt()
    {
        var seen = new List<string>();
        Run(window =>
        {
            if (seen.Count == 0)
            {
                // Subscribed after the program's handler, so this handler runs second on each tick
                // and records the field cas as that tick left it; EndProgram's Timer.Reset
                // discards it.
                Timer.Tick += () => seen.Add(Text("cas"));
                Timer.Interval = 10;
                seen.Add("start");
            }
            if (seen.Count == 32)
            {
                // Range(0, 30).Reverse() gives 29 down to 0, which is 30 ticks; the 31st tick
                // shows 30, so the list reaches 32 entries including the start marker.
                Assert.Equal(Enumerable.Range(0, 30).Reverse().Select(n => n.ToString()).Append("30"), seen.Skip(1));
                Assert.True(Any(window, Clock, c => c.R > 200 && c.G < 80 && c.B < 80), "red THE END");
                // At a 10 ms interval, about ten more ticks would arrive in 100 ms; an unchanged
                // count shows that the timer has stopped.
                System.Threading.Thread.Sleep(100);
                Application.DoEvents();
                Assert.Equal(32, seen.Count);
                Next(window).PerformClick();
                seen.Add("next round");
            }
            return seen.Count == 34 && seen[33] == "29";
        });
    }

    [Fact]
    public void NumbersAreWholeNumbersScaledByTenToAThousandWithADecimalPoint()
    {
        var culture = CultureInfo.CurrentCulture;
        // cs-CZ writes a decimal comma, so this proves the field cislo keeps its point under any
        // current culture.
        CultureInfo.CurrentCulture = new CultureInfo("cs-CZ");
        try
        {
            for (int round = 0; round < 300; round++)
            {
                _SmallBasicProgram.vymyslicislo();
                Assert.Matches(@"^\d+(\.\d+)?$", Text("cislo"));
                var number = decimal.Parse(Text("cislo"), CultureInfo.InvariantCulture);
                // Passes if any one factor works, as with 4500 divided by 10 giving 450.
                Assert.Contains(new[] { 10m, 100m, 1000m }, d => Whole(number * d) || Whole(number / d));
            }
        }
        finally { CultureInfo.CurrentCulture = culture; }
    }

    [Fact]
    public void UnitsAreTwoDifferentOnesOfTheCategoryShown()
    {
        // Runs _Main once and closes at the first idle, so the program's start-up code has run
        // before vymyslijednotky is called on its own.
        Run(window => true);
        for (int round = 0; round < 300; round++)
        {
            _SmallBasicProgram.vymyslijednotky();
            var units = Primitive.GetArrayValue(Field("jj"), Field("jednotka"));
            // Indexes 1 to 9 that are missing read as empty text and are dropped before counting.
            var all = Enumerable.Range(1, 9).Select(i => Primitive.GetArrayValue(units, i).ToString()).Where(u => u != "").ToList();
            Assert.InRange(all.Count, 5, 9);
            Assert.NotEqual(Text("z"), Text("do"));
            Assert.Contains(Text("z"), all);
            Assert.Contains(Text("do"), all);
        }
    }
}
