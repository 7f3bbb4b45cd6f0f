/*
 * Provides the fixed list of preferred contact options and forwards support-ticket saving and the
 * service id to the support gateway.
 */
using System.Collections.Generic;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Application.Services.Interfaces;

namespace telviRo.Application.Services
{
    internal class SupportService : ISupportService
    {
        private readonly ISupportGateway supportGateway;

        public SupportService(ISupportGateway supportGateway)
        {
            this.supportGateway = supportGateway;
        }

        /// <summary>
        /// Builds a new array on each call with three entries in order: Any with an empty name,
        /// then E-mail, then Phone. Each Id is the enum member cast to int.
        /// </summary>
        public PreferredContactOption[] GetContactOptions()
        {
            System.Collections.Generic.List<PreferredContactOption> options = new System.Collections.Generic.List<PreferredContactOption>();

            options.Add(new PreferredContactOption() { Id = (int)PreferedContactOptions.Any, PreferredContactOptionName = string.Empty });
            options.Add(new PreferredContactOption() { Id = (int)PreferedContactOptions.Email, PreferredContactOptionName = "E-mail" });
            options.Add(new PreferredContactOption() { Id = (int)PreferedContactOptions.Phone, PreferredContactOptionName = "Phone" });

            return options.ToArray();
        }

        public bool SaveSupportTicket(User user, Support support)
        {
             return this.supportGateway.SaveSupportTicket(user, support);
        }


        /// <summary>
        /// Read from the gateway on every access; nothing is cached here.
        /// </summary>
        public decimal ServiceId
        {
            get { return supportGateway.GetServiceId; }
        }
    }
}
