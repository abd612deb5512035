/*
 * Plain class with no base type that pairs a tradition value with an integer point.
 */
namespace WebCommon
{
	public class WPDAHAnkouTombDifficulty
	{
		public int tradition;
		public int point;
	}
}
