// The C# entry point: the Small Basic compiler names the program's start _Main.
static class Start
{
    static void Main() => _SmallBasicProgram._Main();
}
