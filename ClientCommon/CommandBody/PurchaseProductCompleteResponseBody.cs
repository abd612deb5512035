/*
 * Returns the account state after a completed purchase: totals, dates, remaining package times,
 * dia amounts and VIP progress.
 */
using System;

namespace ClientCommon.CommandBody
{
	public class PurchaseProductCompleteResponseBody : Body
	{
		public bool isFirstPurchase;
		public DateTime purchaseTime;
		public int totalPurchasedDia;
		/// <summary>
		/// The four 30-day dates are nullable, so a response can leave any of them unset.
		/// </summary>
		public DateTime? day30StartDate;
		public DateTime? day30EndDate;
		public DateTime? day30DiaStartDate;
		public DateTime? day30DiaEndDate;
		public bool firstChargeEventAccomplished;
		/// <summary>
		/// Remaining package times are floats, unlike the int and DateTime fields around them.
		/// </summary>
		public float levelUpPackageRemainingTime;
		public float levelUpPackage2RemainingTime;
		public float levelUpPackage3RemainingTime;
		public int dia;
		public int ownDia;
		public int vipPoint;
		public int vipLevel;
	}
}
