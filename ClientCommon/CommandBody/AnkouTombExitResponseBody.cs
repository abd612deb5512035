/*
 * Response holding one int, continentId.
 */
namespace ClientCommon.CommandBody
{
	public class AnkouTombExitResponseBody : Body
	{
		public int continentId;
	}
}
