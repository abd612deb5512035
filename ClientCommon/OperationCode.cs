namespace ClientCommon
{
	// 바깥 오퍼레이션 코드: 모든 명령은 GenericCommand로, 클라이언트 이벤트는 ClientEvent로 보낸다.
	public enum OperationCode : byte
	{
		GenericCommand = 0,
		ClientEvent = 1,
	}
}
