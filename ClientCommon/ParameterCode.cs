namespace ClientCommon
{
	// 오퍼레이션/이벤트 파라미터 테이블의 키.
	// 명령 요청: AccountId(0) = 0L, OperationSubCode(1) = 명령 이름, Body(2) = 명령 바디. 응답도 1과 2에 이름과 응답 바디를 싣는다.
	// 이벤트(클라이언트/서버): EventSubCode(0) = 이벤트 이름, EventBody(1) = 이벤트 바디.
	public enum ParameterCode : byte
	{
		AccountId = 0,
		OperationSubCode = 1,
		Body = 2,

		EventSubCode = 0,
		EventBody = 1,
	}
}
