using System;

namespace WebCommon
{
	// 웹 서버가 base64 문자열로 보내는 WPD 데이터 묶음(게임 데이터, 클라이언트 텍스트, 영웅 정보)의 기반.
	// 공개 필드를 선언 순서대로 WebPacketDataSerializer로 쓰고 읽는다.
	public abstract class WebPacketData
	{
		public void DeserializeFromBase64String(string sBase64)
		{
			WebPacketDataSerializer.Populate(this, Convert.FromBase64String(sBase64));
		}

		public string SerializeToBase64String()
		{
			return Convert.ToBase64String(WebPacketDataSerializer.Serialize(this));
		}
	}
}
