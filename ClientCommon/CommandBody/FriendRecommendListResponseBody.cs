/*
 * Body payload holding an array of PDFriend named recommendFriends.
 */
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class FriendRecommendListResponseBody : Body
	{
		public PDFriend[] recommendFriends;
	}
}
