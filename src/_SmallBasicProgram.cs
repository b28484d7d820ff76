/*
 * A timed quiz for converting units of measure: each round picks a random number, a category and
 * two different units from that category. It draws the number with the source unit and a question
 * mark before the target unit, and a once-per-second timer counts down from limit. The Další
 * button starts a new round. Nothing checks answers; the program only poses the task and reports
 * when time runs out. The global fields are shared between the startup code, the button handler
 * and the timer handler.
 */
using Microsoft.SmallBasic.Library;
using Microsoft.SmallBasic.Library.Internal;

internal sealed class _SmallBasicProgram
{
    /// <summary>
    /// Index into jednotky and jj of the category chosen for the current round.
    /// </summary>
    static Primitive jednotka;
    static Primitive limit;
    static Primitive jednotky;
    /// <summary>
    /// Two-level array whose first key is the category number 1 to 5 and whose inner keys run from
    /// 1 upward, one unit symbol each.
    /// </summary>
    static Primitive jj;
    /// <summary>
    /// Seconds left in the round; stopky decrements it and kolo resets it.
    /// </summary>
    static Primitive cas;
    static Primitive cislo;
    static Primitive z;
    static Primitive @do;
    static Primitive pocet;
    static Primitive co;
    static Primitive d;
    static Primitive i;
    static Primitive zi;
    static Primitive doi;

internal static void _Main()
{
	SmallBasicApplication.BeginProgram();
	Controls.ButtonClicked += tlacitko;
	limit = 30;
	GraphicsWindow.Width = 800;
	GraphicsWindow.Height = 400;
	// Category names keyed 1 to 5, matching the first key of jj.
	jednotky = Primitive.SetArrayValue("Čas", jednotky, 1);
	jednotky = Primitive.SetArrayValue("Délka", jednotky, 2);
	jednotky = Primitive.SetArrayValue("Plocha", jednotky, 3);
	jednotky = Primitive.SetArrayValue("Objem", jednotky, 4);
	jednotky = Primitive.SetArrayValue("Hmotnost", jednotky, 5);
	// Each step reads the category's inner array, sets one key in it and writes it back, because
	// Small Basic arrays are values rather than references.
	jj = Primitive.SetArrayValue(Primitive.SetArrayValue("d", Primitive.GetArrayValue(jj, 1), 1), jj, 1);
	jj = Primitive.SetArrayValue(Primitive.SetArrayValue("h", Primitive.GetArrayValue(jj, 1), 2), jj, 1);
	jj = Primitive.SetArrayValue(Primitive.SetArrayValue("min", Primitive.GetArrayValue(jj, 1), 3), jj, 1);
	jj = Primitive.SetArrayValue(Primitive.SetArrayValue("s", Primitive.GetArrayValue(jj, 1), 4), jj, 1);
	jj = Primitive.SetArrayValue(Primitive.SetArrayValue("týd.", Primitive.GetArrayValue(jj, 1), 5), jj, 1);
	jj = Primitive.SetArrayValue(Primitive.SetArrayValue("km", Primitive.GetArrayValue(jj, 2), 1), jj, 2);
	jj = Primitive.SetArrayValue(Primitive.SetArrayValue("m", Primitive.GetArrayValue(jj, 2), 2), jj, 2);
	jj = Primitive.SetArrayValue(Primitive.SetArrayValue("dm", Primitive.GetArrayValue(jj, 2), 3), jj, 2);
	jj = Primitive.SetArrayValue(Primitive.SetArrayValue("cm", Primitive.GetArrayValue(jj, 2), 4), jj, 2);
	jj = Primitive.SetArrayValue(Primitive.SetArrayValue("mm", Primitive.GetArrayValue(jj, 2), 5), jj, 2);
	jj = Primitive.SetArrayValue(Primitive.SetArrayValue("km2", Primitive.GetArrayValue(jj, 3), 1), jj, 3);
	jj = Primitive.SetArrayValue(Primitive.SetArrayValue("m2", Primitive.GetArrayValue(jj, 3), 2), jj, 3);
	jj = Primitive.SetArrayValue(Primitive.SetArrayValue("dm2", Primitive.GetArrayValue(jj, 3), 3), jj, 3);
	jj = Primitive.SetArrayValue(Primitive.SetArrayValue("cm2", Primitive.GetArrayValue(jj, 3), 4), jj, 3);
	jj = Primitive.SetArrayValue(Primitive.SetArrayValue("mm2", Primitive.GetArrayValue(jj, 3), 5), jj, 3);
	// Writing the same keys again leaves the same values, so category 3 ends with seven units
	// after a and ha are added.
	jj = Primitive.SetArrayValue(Primitive.SetArrayValue("km2", Primitive.GetArrayValue(jj, 3), 1), jj, 3);
	jj = Primitive.SetArrayValue(Primitive.SetArrayValue("m2", Primitive.GetArrayValue(jj, 3), 2), jj, 3);
	jj = Primitive.SetArrayValue(Primitive.SetArrayValue("dm2", Primitive.GetArrayValue(jj, 3), 3), jj, 3);
	jj = Primitive.SetArrayValue(Primitive.SetArrayValue("cm2", Primitive.GetArrayValue(jj, 3), 4), jj, 3);
	jj = Primitive.SetArrayValue(Primitive.SetArrayValue("mm2", Primitive.GetArrayValue(jj, 3), 5), jj, 3);
	jj = Primitive.SetArrayValue(Primitive.SetArrayValue("a", Primitive.GetArrayValue(jj, 3), 6), jj, 3);
	jj = Primitive.SetArrayValue(Primitive.SetArrayValue("ha", Primitive.GetArrayValue(jj, 3), 7), jj, 3);
	jj = Primitive.SetArrayValue(Primitive.SetArrayValue("km3", Primitive.GetArrayValue(jj, 4), 1), jj, 4);
	jj = Primitive.SetArrayValue(Primitive.SetArrayValue("m3", Primitive.GetArrayValue(jj, 4), 2), jj, 4);
	jj = Primitive.SetArrayValue(Primitive.SetArrayValue("dm3", Primitive.GetArrayValue(jj, 4), 3), jj, 4);
	jj = Primitive.SetArrayValue(Primitive.SetArrayValue("cm3", Primitive.GetArrayValue(jj, 4), 4), jj, 4);
	jj = Primitive.SetArrayValue(Primitive.SetArrayValue("mm3", Primitive.GetArrayValue(jj, 4), 5), jj, 4);
	jj = Primitive.SetArrayValue(Primitive.SetArrayValue("l", Primitive.GetArrayValue(jj, 4), 6), jj, 4);
	jj = Primitive.SetArrayValue(Primitive.SetArrayValue("dl", Primitive.GetArrayValue(jj, 4), 7), jj, 4);
	jj = Primitive.SetArrayValue(Primitive.SetArrayValue("hl", Primitive.GetArrayValue(jj, 4), 8), jj, 4);
	jj = Primitive.SetArrayValue(Primitive.SetArrayValue("cl", Primitive.GetArrayValue(jj, 4), 9), jj, 4);
	jj = Primitive.SetArrayValue(Primitive.SetArrayValue("kg", Primitive.GetArrayValue(jj, 5), 1), jj, 5);
	jj = Primitive.SetArrayValue(Primitive.SetArrayValue("dg", Primitive.GetArrayValue(jj, 5), 2), jj, 5);
	jj = Primitive.SetArrayValue(Primitive.SetArrayValue("g", Primitive.GetArrayValue(jj, 5), 3), jj, 5);
	jj = Primitive.SetArrayValue(Primitive.SetArrayValue("mg", Primitive.GetArrayValue(jj, 5), 4), jj, 5);
	jj = Primitive.SetArrayValue(Primitive.SetArrayValue("cg", Primitive.GetArrayValue(jj, 5), 5), jj, 5);
	// The timer is registered and paused before the first round, so counting starts only when kolo
	// resumes it.
	Timer.Interval = 1000;
	Timer.Tick += stopky;
	Timer.Pause();
	cas = limit;
	kolo();
	cislo = 0;
	TextWindow.PauseIfVisible();
	SmallBasicApplication.EndProgram();
}
internal static void tlacitko()
{
	kolo();
}
/// <summary>
/// Starts a round. It redraws the window, draws new values, resets the countdown and resumes the
/// timer. It runs both at startup and on every button click.
/// </summary>
internal static void kolo()
{
	GraphicsWindow.Clear();
	GraphicsWindow.FontSize = 10;
	Controls.AddButton("Další", 10, 10);
	vymyslicislo();
	vymyslijednotky();
	cas = limit;
	GraphicsWindow.FontSize = 80;
	GraphicsWindow.DrawBoundText(200, 10, 750, Primitive.GetArrayValue(jednotky, jednotka));
	GraphicsWindow.FontSize = 80;
	// The line reads like "4200 m= ? km", with the number followed by the source unit and then the
	// target unit.
	GraphicsWindow.DrawBoundText(10, 200, 780, cislo + " " + z + "= ? " + @do);
	Timer.Resume();
}
/// <summary>
/// Math.GetRandomNumber(n) returns 1 to n. That gives a base of 1 to 999 and a power of ten d of
/// 10, 100 or 1000. Values of co from 6 to 10 multiply by d and values from 1 to 5 divide by it.
/// For example, 42 with pocet 2 and co 7 gives 4200, and with co 3 it gives 0.42.
/// </summary>
internal static void vymyslicislo()
{
	cislo = Math.GetRandomNumber(999);
	pocet = Math.GetRandomNumber(3);
	co = Math.GetRandomNumber(10);
	d = 1;
	i = 1;
	while (Primitive.ConvertToBoolean(i <= pocet))
	{
		d = d * 10;
		i = i + 1;
	}
	if (Primitive.ConvertToBoolean(co > 5))
	{
		cislo = cislo * d;
	}
	else
	{
		cislo = cislo / d;
	}
}
internal static void vymyslijednotky()
{
	jednotka = Math.GetRandomNumber(5);
	zi = Math.GetRandomNumber(Array.GetItemCount(Primitive.GetArrayValue(jj, jednotka)));
	doi = zi;
	// Redraws until the target differs from the source. This relies on every category holding at
	// least two units; each holds five or more.
	while (Primitive.ConvertToBoolean(zi == doi))
	{
		doi = Math.GetRandomNumber(Array.GetItemCount(Primitive.GetArrayValue(jj, jednotka)));
	}
	z = Primitive.GetArrayValue(Primitive.GetArrayValue(jj, jednotka), zi);
	@do = Primitive.GetArrayValue(Primitive.GetArrayValue(jj, jednotka), doi);
}
/// <summary>
/// Runs once per second. It paints a white box over the corner and writes the remaining time.
/// Seconds are not zero-padded, so 9 shows as "0:9".
/// </summary>
internal static void stopky()
{
	cas = cas - 1;
	GraphicsWindow.BrushColor = "White";
	GraphicsWindow.FillRectangle(690, 5, 100, 100);
	GraphicsWindow.BrushColor = "Black";
	GraphicsWindow.FontSize = 20;
	GraphicsWindow.DrawBoundText(700, 10, 100, "0:" + cas);
	// When the count goes from 0 to -1, "0:-1" is drawn and then immediately covered by the red
	// "THE END". The timer stops and cas returns to limit, ready for the next round.
	if (Primitive.ConvertToBoolean(cas < 0))
	{
		Timer.Pause();
		Sound.PlayChime();
		GraphicsWindow.BrushColor = "white";
		GraphicsWindow.FillRectangle(690, 5, 100, 100);
		GraphicsWindow.BrushColor = "RED";
		GraphicsWindow.FontSize = 20;
		GraphicsWindow.DrawBoundText(700, 10, 100, "THE END");
		GraphicsWindow.BrushColor = "black";
		cas = limit;
	}
}
}
