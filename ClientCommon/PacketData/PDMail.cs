/*
 * One mail record keyed by a Guid, with opened and received flags, a title and a content each
 * paired with an array of string arguments, a double remaining time, dia, gold and magic powder
 * amounts, and an array of attachments.
 */
using System;

namespace ClientCommon.PacketData
{
	public class PDMail
	{
		public Guid id;
		public bool opened;
		public bool received;
		public int titleType;
		public string title;
		public string[] titleTextArgs;
		public string senderName;
		public int contentType;
		public string content;
		public string[] contentTextArgs;
		public double remainTime;
		public int bonusDia;
		public int ownDia;
		public int ownGold;
		public int magicPowder;
		public PDMailAttachment[] mailAttachments;
	}
}
