/*
 * Passes every sedation query and edit straight to the injected ISedationGateway with no logic of
 * its own, so all behavior, including how the object-typed ids are read, comes from the gateway.
 */
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Gateways.Interfaces;
using System.Collections.Generic;
using telviRo.Domain;

namespace telviRo.Application.Services
{
	public class SedationService : ISedationService
	{
		private readonly ISedationGateway sedationGateway;

		public SedationService(ISedationGateway sedationGateway)
		{
			this.sedationGateway = sedationGateway;
		}

		public Sedation[] GetSedationDetails()
		{
			return sedationGateway.GetSedationDetails();
		}

		public object[] GetSedationFieldNames(int scaleId)
		{
			return sedationGateway.GetSedationFieldNames(scaleId);
		}

		public IEnumerable<Sedation> GetCollection()
		{
			return sedationGateway.GetCollection();
		}

		/// <summary>
		/// The object-typed ids go to the gateway unchanged; the result is the gateway's success
		/// flag.
		/// </summary>
		public bool InsertSedationDetails(object prid, object sedationScaleId, object eventId)
		{
			return sedationGateway.InsertSedationDetails(prid, sedationScaleId, eventId);
		}


		public IEnumerable<Sedation> GetPrSedationScaleDetails(object prid, object eventId)
		{
			return sedationGateway.GetPrSedationScaleDetails(prid, eventId);
		}

		public bool DeleteSedationDetails(decimal prid, decimal eventId)
		{
			return sedationGateway.DeleteSedationDetails(prid, eventId);
		}
	}
}
