namespace ClientCommon.PacketData
{
	public class PDRune
	{
		public int id;
		public float value;
	}
}
