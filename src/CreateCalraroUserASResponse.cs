/// <summary>
/// 퍼블리셔 계정 사용자 생성의 응답. CreateUserASResponse가 읽는 것 외에 읽는 값은 없다.
/// </summary>
public class CreateCalraroUserASResponse : CreateUserASResponse
{
}
