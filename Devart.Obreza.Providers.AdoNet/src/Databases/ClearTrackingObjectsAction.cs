/*
 * Carries one nullable end date as the action's only data, with no validation on get or set.
 */
using System;
using Devart.Obreza.Providers;


namespace Devart.Obreza.Providers.AdoNet.Databases
{
	public class ClearTrackingObjectsAction : IActionBase
	{
		private DateTime? endDate;

		public DateTime? EndDate
		{
			get { return endDate; }
			set { endDate = value; }
		}	
	}
}
