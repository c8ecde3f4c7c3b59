// The start: does the engine player's part for one level (filled in by its own issue).
public static class Program
{
	public static void Main(string[] args)
	{
	}
}
