/*
 * Command body holding the page number nPage and a DateTime.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class BuybackProductListCommandBody : Body
	{
		public int nPage;
		public DateTime date;
	}
}
