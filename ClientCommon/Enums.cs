namespace ClientCommon
{
	public static class Enums
	{
		// 뽑기 방식: 1 = 다이아, 2 = 무료(티켓), 3 = 아이템 소모 (장비 뽑기는 마법 가루 21001, 펫 뽑기는 마법 구슬 33001)
		public enum PickMethod
		{
			Dia = 1,
			Ticket = 2,
			MagicPowder = 3,
			MagicBall = 3,
		}

		// 뽑기 창고 슬롯의 아이템 형식 (1 = 장비)
		public enum PickWarehouseItemType
		{
			Gear = 1,
		}
	}
}
