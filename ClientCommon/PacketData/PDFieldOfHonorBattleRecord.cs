/*
 * One battle record: opponent name and a win flag.
 */
namespace ClientCommon.PacketData
{
	public class PDFieldOfHonorBattleRecord
	{
		public string targetName;
		public bool isWin;
	}
}
