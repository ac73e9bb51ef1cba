/// <summary>
/// Process-wide static values: the chosen control method and a first-start flag.
/// </summary>
public sealed class StaticStore
{
    private static bool firstStart = true;
	
	public static int SelectedMethod { get; set; }

    public static bool FirstStart
    {
        get { return firstStart; }
        set { firstStart = value; }
    }
}
