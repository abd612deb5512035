/// <summary>
/// 상점 배너 정보의 응답. 호출자는 결과만 본다.
/// </summary>
public class StoreBannersInfoGSResponse : GameServerResponse
{
}
