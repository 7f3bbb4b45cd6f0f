namespace telviRo.Application.Controllers
{
    using telviRo.Application.Services.Interfaces;
    using telviRo.Application.ViewModels;

    /// <summary>
    /// Search popup of the referring and receiving EMS agencies. It works as the hospital search,
    /// on the EMS table, whose id column is ID and whose states and counties are the general ones.
    /// </summary>
    public class EMSSearchController : HospitalSearchController
    {
        /// <summary>
        /// Initializes a new instance of the EMSSearchController class.
        /// </summary>
        /// <param name="model">The search view model.</param>
        /// <param name="lookupService">The lookup service.</param>
        /// <param name="messageBoxService">The message box service.</param>
        public EMSSearchController(HospitalSearchViewModel model, ILookupService lookupService, IMessageBoxServiceView messageBoxService)
            : base(model, lookupService, messageBoxService)
        {
        }

        /// <summary>
        /// Gets the id column of the EMS table.
        /// </summary>
        protected override string IdColumn
        {
            get { return ColumnStringDeclarations.ID; }
        }

        /// <summary>
        /// Gets the lookup of all states.
        /// </summary>
        protected override string StateLookupType
        {
            get { return LookupStringDeclarations.ALLSTATE; }
        }

        /// <summary>
        /// Gets the lookup of all counties.
        /// </summary>
        protected override string CountyLookupType
        {
            get { return LookupStringDeclarations.County; }
        }

        /// <summary>
        /// Gets the kind of entry searched.
        /// </summary>
        protected override string EntryName
        {
            get { return "EMS Agency"; }
        }
    }
}
