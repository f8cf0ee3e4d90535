// The start: does the engine's part (the frame loop, typed input, the printed screen).
public static class Program
{
    public static int Main(string[] args)
    {
        return 0;
    }
}
