namespace ClientCommon.PacketData
{
	public class PDRewardRunePiece
	{
		public int itemId;
		public int count;
	}
}
