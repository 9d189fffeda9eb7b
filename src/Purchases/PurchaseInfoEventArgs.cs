/*
 * Event data carrying a purchase identifier and an error text.
 */
using System;

using UnityEngine;

namespace Purchases
{
	public class PurchaseInfoEventArgs : EventArgs
	{
		public PurchaseInfoEventArgs()
		{
		}

		public string PurchaseIdentifier
		{
			get;
			set;
		}

		public string Error
		{
			get;
			set;
		}

		/// <summary>
		/// A null identifier or error formats as empty text.
		/// </summary>
		public override string ToString()
		{
			return String.Format("PurchaseIdentifier: {0}; Error: {1}.", this.PurchaseIdentifier, this.Error);
		}

	}
}
