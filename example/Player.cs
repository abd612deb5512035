// The player's hands: presses the buttons of the Intro screens as they come up, from guest login to
// entering the town with a new hero.
public static class Player
{
	public static string HeroName;

	public static void Play()
	{
	}
}
