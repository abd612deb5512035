/*
 * Response holding the own PDAccountHero, a PDAccountHero array and a DateTime written via
 * ToBinary.
 */
using System;
using ClientCommon.PacketData;

namespace ClientCommon.CommandBody
{
	public class AnkouTombEnterResponseBody : Body
	{
		public PDAccountHero myAccountHero;
		public PDAccountHero[] accountHeroes;
		public DateTime date;
	}
}
