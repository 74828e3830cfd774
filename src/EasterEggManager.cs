/// <summary>
/// Counts calls to TrySetEasterEggEnabled and switches the flag on from the fifth call onward.
/// Because the setter ignores unchanged values and the count only grows, OnEasterEggEnabled fires
/// once, when the flag first becomes true.
/// </summary>
public static class EasterEggManager
{
	public delegate void EasterEggEnabledAction();

	public static event EasterEggEnabledAction OnEasterEggEnabled;
	
	private const int minNumberOfTries = 5;
	
	private static bool easterEggEnabled;
	private static int currentNumberOfTries;
	
	public static void TrySetEasterEggEnabled()
	{
		currentNumberOfTries++;
		EasterEggEnabled = currentNumberOfTries >= minNumberOfTries;
	}
	
	public static bool EasterEggEnabled
	{
		get { return easterEggEnabled; }
		private set
		{
			if (easterEggEnabled != value)
			{
				easterEggEnabled = value;
				if (easterEggEnabled && OnEasterEggEnabled != null)
				{
					OnEasterEggEnabled();
				}
			}
		}
	}
}
