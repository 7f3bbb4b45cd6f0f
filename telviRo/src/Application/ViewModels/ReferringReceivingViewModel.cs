using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows.Input;
using telviRo.Application.Services.Interfaces;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework.Dynamic.Models;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// View model of the referring and receiving page of a chart. The referring and the receiving
    /// party each is a hospital, an EMS agency or another location; the controller keeps the
    /// rows, and this model holds the page's flags and works out the city, county, state and zip
    /// of an address from what the crew picks (a city, a zip, a hospital), using the FIPS table of
    /// cities and zips and the county table.
    /// </summary>
    public class ReferringReceivingViewModel : BaseViewModel
    {
        #region Constants
        /// <summary>
        /// The columns of the geocode table that hold the latitude and longitude of a zip.
        /// </summary>
        private const string LatitudeColumn = "LATITUDE";
        private const string LongitudeColumn = "LONGITUDE";
        #endregion

        #region Instance Variables
        /// <summary>
        /// The lookups of the page, as the controller loads them.
        /// </summary>
        internal Dictionary<string, ObservableCollection<object>> lookups;

        /// <summary>
        /// The rows of the page, as the controller loads them; kept when the extra columns are
        /// added.
        /// </summary>
        private Dictionary<string, TableRow> tables;
        private ICommand hospitalReferring;
        private ICommand emsReferring;
        private ICommand otherReferring;
        private ICommand hospitalReceiving;
        private ICommand emsReceiving;
        private ICommand otherReceiving;
        private ICommand referringHospitalSearch;
        private ICommand receivingHospitalSearch;
        private ICommand referringEMSSearch;
        private ICommand receivingEMSSearch;
        private ICommand toggleReferringCityCommand;
        private ICommand toggleReceivingCityCommand;
        private ICommand censusTractCommandRef;
        private ICommand censusTractCommandRec;
        private bool isHospitalReferringVisible;
        private bool isEMSReferringVisible;
        private bool isOtherReferringVisible;
        private bool isHospitalReceivingVisible;
        private bool isEMSReceivingVisible;
        private bool isOtherReceivingVisible;
        private bool isReferringOtherCityVisible;
        private bool isReceivingOtherCityVisible;
        private bool isModeDescriptorVisible;
        private bool isHospitalDesignationVisible;
        private bool isrefstateenable;
        private bool isrefzipenable;
        private bool isrecstateenable;
        private bool isreczipenable;
        private string refstatelable;
        private string refziplable;
        private string recstatelable;
        private string recziplable;
        private LookupValue cityZipRefLookupValue;
        private LookupValue cityZipReceivingLookupValue;
        private LookupValue referringEmsCityValue;
        private LookupValue receivingEmsCityValue;
        private LookupValue refOtherCityComboValue;
        private LookupValue recOtherCityComboValue;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the command that makes the referring party a hospital.
        /// </summary>
        public ICommand HospitalReferring
        {
            get { return this.hospitalReferring; }
            set { this.hospitalReferring = value; }
        }

        /// <summary>
        /// Gets or sets the command that makes the referring party an EMS agency.
        /// </summary>
        public ICommand EMSReferring
        {
            get { return this.emsReferring; }
            set { this.emsReferring = value; }
        }

        /// <summary>
        /// Gets or sets the command that makes the referring party another location.
        /// </summary>
        public ICommand OtherReferring
        {
            get { return this.otherReferring; }
            set { this.otherReferring = value; }
        }

        /// <summary>
        /// Gets or sets the command that makes the receiving party a hospital.
        /// </summary>
        public ICommand HospitalReceiving
        {
            get { return this.hospitalReceiving; }
            set { this.hospitalReceiving = value; }
        }

        /// <summary>
        /// Gets or sets the command that makes the receiving party an EMS agency.
        /// </summary>
        public ICommand EMSReceiving
        {
            get { return this.emsReceiving; }
            set { this.emsReceiving = value; }
        }

        /// <summary>
        /// Gets or sets the command that makes the receiving party another location.
        /// </summary>
        public ICommand OtherReceiving
        {
            get { return this.otherReceiving; }
            set { this.otherReceiving = value; }
        }

        /// <summary>
        /// Gets or sets the command that searches the referring hospital.
        /// </summary>
        public ICommand ReferringHospitalSearch
        {
            get { return this.referringHospitalSearch; }
            set { this.referringHospitalSearch = value; }
        }

        /// <summary>
        /// Gets or sets the command that searches the receiving hospital.
        /// </summary>
        public ICommand ReceivingHospitalSearch
        {
            get { return this.receivingHospitalSearch; }
            set { this.receivingHospitalSearch = value; }
        }

        /// <summary>
        /// Gets or sets the command that searches the referring EMS agency.
        /// </summary>
        public ICommand ReferringEMSSearch
        {
            get { return this.referringEMSSearch; }
            set { this.referringEMSSearch = value; }
        }

        /// <summary>
        /// Gets or sets the command that searches the receiving EMS agency.
        /// </summary>
        public ICommand ReceivingEMSSearch
        {
            get { return this.receivingEMSSearch; }
            set { this.receivingEMSSearch = value; }
        }

        /// <summary>
        /// Gets or sets the command that switches the referring city between the list and free text.
        /// </summary>
        public ICommand ToggleReferringCityCommand
        {
            get { return this.toggleReferringCityCommand; }
            set { this.toggleReferringCityCommand = value; }
        }

        /// <summary>
        /// Gets or sets the command that switches the receiving city between the list and free text.
        /// </summary>
        public ICommand ToggleReceivingCityCommand
        {
            get { return this.toggleReceivingCityCommand; }
            set { this.toggleReceivingCityCommand = value; }
        }

        /// <summary>
        /// Gets or sets the command that looks up the census tract of the referring address.
        /// </summary>
        public ICommand CensusTractCommandRef
        {
            get { return this.censusTractCommandRef; }
            set { this.censusTractCommandRef = value; }
        }

        /// <summary>
        /// Gets or sets the command that looks up the census tract of the receiving address.
        /// </summary>
        public ICommand CensusTractCommandRec
        {
            get { return this.censusTractCommandRec; }
            set { this.censusTractCommandRec = value; }
        }

        /// <summary>
        /// Gets or sets whether the referring hospital fields are shown.
        /// </summary>
        public bool IsHospitalReferringVisible
        {
            get { return this.isHospitalReferringVisible; }
            set
            {
                this.isHospitalReferringVisible = value;
                this.RaisePropertyChanged("IsHospitalReferringVisible");
            }
        }

        /// <summary>
        /// Gets or sets whether the referring EMS fields are shown.
        /// </summary>
        public bool IsEMSReferringVisible
        {
            get { return this.isEMSReferringVisible; }
            set
            {
                this.isEMSReferringVisible = value;
                this.RaisePropertyChanged("IsEMSReferringVisible");
            }
        }

        /// <summary>
        /// Gets or sets whether the referring other-location fields are shown.
        /// </summary>
        public bool IsOtherReferringVisible
        {
            get { return this.isOtherReferringVisible; }
            set
            {
                this.isOtherReferringVisible = value;
                this.RaisePropertyChanged("IsOtherReferringVisible");
            }
        }

        /// <summary>
        /// Gets or sets whether the receiving hospital fields are shown.
        /// </summary>
        public bool IsHospitalReceivingVisible
        {
            get { return this.isHospitalReceivingVisible; }
            set
            {
                this.isHospitalReceivingVisible = value;
                this.RaisePropertyChanged("IsHospitalReceivingVisible");
            }
        }

        /// <summary>
        /// Gets or sets whether the receiving EMS fields are shown.
        /// </summary>
        public bool IsEMSReceivingVisible
        {
            get { return this.isEMSReceivingVisible; }
            set
            {
                this.isEMSReceivingVisible = value;
                this.RaisePropertyChanged("IsEMSReceivingVisible");
            }
        }

        /// <summary>
        /// Gets or sets whether the receiving other-location fields are shown.
        /// </summary>
        public bool IsOtherReceivingVisible
        {
            get { return this.isOtherReceivingVisible; }
            set
            {
                this.isOtherReceivingVisible = value;
                this.RaisePropertyChanged("IsOtherReceivingVisible");
            }
        }

        /// <summary>
        /// Gets or sets whether the referring city is chosen from the service's city list (true) or typed (false).
        /// </summary>
        public bool IsReferringOtherCityVisible
        {
            get { return this.isReferringOtherCityVisible; }
            set
            {
                this.isReferringOtherCityVisible = value;
                this.RaisePropertyChanged("IsReferringOtherCityVisible");
            }
        }

        /// <summary>
        /// Gets or sets whether the receiving city is chosen from the service's city list (true) or typed (false).
        /// </summary>
        public bool IsReceivingOtherCityVisible
        {
            get { return this.isReceivingOtherCityVisible; }
            set
            {
                this.isReceivingOtherCityVisible = value;
                this.RaisePropertyChanged("IsReceivingOtherCityVisible");
            }
        }

        /// <summary>
        /// Gets or sets whether the mode descriptors are shown.
        /// </summary>
        public bool IsModeDescriptorVisible
        {
            get { return this.isModeDescriptorVisible; }
            set
            {
                this.isModeDescriptorVisible = value;
                this.RaisePropertyChanged("IsModeDescriptorVisible");
            }
        }

        /// <summary>
        /// Gets or sets whether the hospital designation is shown.
        /// </summary>
        public bool IsHospitalDesignationVisible
        {
            get { return this.isHospitalDesignationVisible; }
            set
            {
                this.isHospitalDesignationVisible = value;
                this.RaisePropertyChanged("IsHospitalDesignationVisible");
            }
        }

        /// <summary>
        /// Gets or sets whether the referring state (or province) can be chosen.
        /// </summary>
        public bool ISREFSTATEENABLE
        {
            get { return this.isrefstateenable; }
            set
            {
                this.isrefstateenable = value;
                this.RaisePropertyChanged("ISREFSTATEENABLE");
            }
        }

        /// <summary>
        /// Gets or sets whether the referring zip (or postal code) can be entered.
        /// </summary>
        public bool ISREFZIPENABLE
        {
            get { return this.isrefzipenable; }
            set
            {
                this.isrefzipenable = value;
                this.RaisePropertyChanged("ISREFZIPENABLE");
            }
        }

        /// <summary>
        /// Gets or sets whether the receiving state (or province) can be chosen.
        /// </summary>
        public bool ISRECSTATEENABLE
        {
            get { return this.isrecstateenable; }
            set
            {
                this.isrecstateenable = value;
                this.RaisePropertyChanged("ISRECSTATEENABLE");
            }
        }

        /// <summary>
        /// Gets or sets whether the receiving zip (or postal code) can be entered.
        /// </summary>
        public bool ISRECZIPENABLE
        {
            get { return this.isreczipenable; }
            set
            {
                this.isreczipenable = value;
                this.RaisePropertyChanged("ISRECZIPENABLE");
            }
        }

        /// <summary>
        /// Gets or sets the label of the referring state ("State" or "Province").
        /// </summary>
        public string REFSTATELABLE
        {
            get { return this.refstatelable; }
            set
            {
                this.refstatelable = value;
                this.RaisePropertyChanged("REFSTATELABLE");
            }
        }

        /// <summary>
        /// Gets or sets the label of the referring zip ("Zip:" or "Postal:").
        /// </summary>
        public string REFZIPLABLE
        {
            get { return this.refziplable; }
            set
            {
                this.refziplable = value;
                this.RaisePropertyChanged("REFZIPLABLE");
            }
        }

        /// <summary>
        /// Gets or sets the label of the receiving state ("State" or "Province").
        /// </summary>
        public string RECSTATELABLE
        {
            get { return this.recstatelable; }
            set
            {
                this.recstatelable = value;
                this.RaisePropertyChanged("RECSTATELABLE");
            }
        }

        /// <summary>
        /// Gets or sets the label of the receiving zip ("Zip:" or "Postal:").
        /// </summary>
        public string RECZIPLABLE
        {
            get { return this.recziplable; }
            set
            {
                this.recziplable = value;
                this.RaisePropertyChanged("RECZIPLABLE");
            }
        }

        /// <summary>
        /// Gets or sets the city, state and zip chosen for the referring zip.
        /// </summary>
        public LookupValue CityZipRefLookupValue
        {
            get { return this.cityZipRefLookupValue; }
            set
            {
                this.cityZipRefLookupValue = value;
                this.RaisePropertyChanged("CityZipRefLookupValue");
            }
        }

        /// <summary>
        /// Gets or sets the city, state and zip chosen for the receiving zip.
        /// </summary>
        public LookupValue CityZipReceivingLookupValue
        {
            get { return this.cityZipReceivingLookupValue; }
            set
            {
                this.cityZipReceivingLookupValue = value;
                this.RaisePropertyChanged("CityZipReceivingLookupValue");
            }
        }

        /// <summary>
        /// Gets or sets the city chosen for the referring EMS zip.
        /// </summary>
        public LookupValue ReferringEmsCityValue
        {
            get { return this.referringEmsCityValue; }
            set
            {
                this.referringEmsCityValue = value;
                this.RaisePropertyChanged("ReferringEmsCityValue");
            }
        }

        /// <summary>
        /// Gets or sets the city chosen for the receiving EMS zip.
        /// </summary>
        public LookupValue ReceivingEmsCityValue
        {
            get { return this.receivingEmsCityValue; }
            set
            {
                this.receivingEmsCityValue = value;
                this.RaisePropertyChanged("ReceivingEmsCityValue");
            }
        }

        /// <summary>
        /// Gets or sets the referring city chosen from the service's city list.
        /// </summary>
        public LookupValue RefOtherCityComboValue
        {
            get { return this.refOtherCityComboValue; }
            set
            {
                this.refOtherCityComboValue = value;
                this.RaisePropertyChanged("RefOtherCityComboValue");
            }
        }

        /// <summary>
        /// Gets or sets the receiving city chosen from the service's city list.
        /// </summary>
        public LookupValue RecOtherCityComboValue
        {
            get { return this.recOtherCityComboValue; }
            set
            {
                this.recOtherCityComboValue = value;
                this.RaisePropertyChanged("RecOtherCityComboValue");
            }
        }
        #endregion
        #region Static Methods
        /// <summary>
        /// Copies column values from one row to another: the given columns, or every column of the
        /// source when none are given, leaving out the avoided ones (such as the identity column)
        /// and the columns the source does not hold.
        /// </summary>
        /// <param name="copyFrom">Source TableRow</param>
        /// <param name="copyTo">Destination TableRow</param>
        /// <param name="avoidColumns">Columns to avoid</param>
        /// <param name="columnsToCopy">Columns to copy, or null for all</param>
        public static void UpdateTableRow(TableRow copyFrom, TableRow copyTo, string[] avoidColumns, string[] columnsToCopy)
        {
            if (copyFrom == null || copyTo == null)
            {
                return;
            }

            (columnsToCopy ?? copyFrom.PropertyNames)
                .Where(c => copyFrom.PropertyNames.Contains(c) && (avoidColumns == null || !avoidColumns.Contains(c)))
                .ForEach(c => copyTo[c] = copyFrom[c]);
        }

        /// <summary>
        /// Adds to a table's dynamic model a combo box property: reading it gives the lookup entry
        /// whose value the column holds, setting it stores the entry's value in the column.
        /// </summary>
        /// <param name="tables">The dynamic model of the tables.</param>
        /// <param name="tableName">The table.</param>
        /// <param name="propertyName">The combo box property.</param>
        /// <param name="lookupType">The lookup the entries come from.</param>
        /// <param name="lookupForProperty">The column that holds the value.</param>
        /// <param name="lookups">The lookups of the page.</param>
        /// <param name="tableRows">The rows of the page.</param>
        public static void AddPropertyForComboBox(DynamicModel tables, string tableName, string propertyName, string lookupType, string lookupForProperty, Dictionary<string, ObservableCollection<object>> lookups, Dictionary<string, TableRow> tableRows)
        {
            DynamicModel table = tables.GetValue<DynamicModel>(tableName);
            table.Property(propertyName, typeof(LookupValue), () =>
            {
                // No matching entry (or no such lookup) gives an empty selection.
                return lookups.ContainsKey(lookupType) ? lookups[lookupType].OfType<LookupValue>().FirstOrDefault(l => l.Value.Compare(tableRows[tableName][lookupForProperty])) : null;
            }, s =>
            {
                tableRows[tableName][lookupForProperty] = s != null ? (s as LookupValue).Value : null;
                table.RaisePropertyChangedEvent(propertyName);
                table.RaisePropertyChangedEvent(lookupForProperty);
            });
        }

        /// <summary>
        /// Puts into the referring and receiving hospital rows the names of their cities, in place
        /// of the codes the hospital table holds, as the hospital city lookup gives them. The state
        /// and county are named the same way when a hospital is shown.
        /// </summary>
        /// <param name="tables">The rows of the page.</param>
        /// <param name="lookups">The lookups of the page.</param>
        public static void SetTableColumnValues(Dictionary<string, TableRow> tables, Dictionary<string, ObservableCollection<object>> lookups)
        {
            new[] { TableStringDeclarations.HOSPITALREFERRING, TableStringDeclarations.HOSPITALRECEIVING }.ForEach(t =>
            {
                if (tables.ContainsKey(t) && tables[t] != null)
                {
                    LookupValue city = FindLookupValue(lookups, LookupStringDeclarations.HOSPITALCITY, tables[t][ColumnStringDeclarations.CITY]);
                    if (city != null)
                    {
                        tables[t][ColumnStringDeclarations.CITY] = city.Display;
                    }
                }
            });
        }
        #endregion

        #region Methods
        /// <summary>
        /// Adds to the rows the columns the page shows that the tables do not store: whether the
        /// modes, the receiving hospital, the MCD and the counties are shown or enabled, whether
        /// each name is chosen from its list, the names of the EMS agencies, the cities of the EMS
        /// addresses and the GPS of the scene and the destination.
        /// </summary>
        /// <param name="tables">The rows of the page.</param>
        /// <param name="lookups">The lookups of the page.</param>
        /// <param name="chartService">IChartService</param>
        /// <param name="allEMS">The EMS agencies.</param>
        /// <param name="allTB_PrCity">The cities of the service.</param>
        public void AddExtraProperty(Dictionary<string, TableRow> tables, Dictionary<string, ObservableCollection<object>> lookups, IChartService chartService, DataTable allEMS, DataTable allTB_PrCity)
        {
            this.tables = tables;
            this.lookups = lookups;
            TableRow prMain = tables[TableStringDeclarations.PR_MAIN];

            // The modes show, and the receiving hospital is enabled, by the same rules that apply
            // when the outcome changes.
            DataTable unitTypes = chartService.DataTableUnitType;
            bool isModeVisible = unitTypes != null
                && unitTypes.Select().Any(r => r[ColumnStringDeclarations.UNIT_ID].ToSafeString() == prMain[ColumnStringDeclarations.UNIT_ID].ToSafeString() && r[ColumnStringDeclarations.LIGHTS].ToSafeString() == "1")
                && tables[TableStringDeclarations.TB_DATAPOINTS][ColumnStringDeclarations.DP_MODES].GetDecimal() == 1;
            AddColumn(prMain, ColumnStringDeclarations.ISMODEVISIBLE, isModeVisible);
            TableRow outcome = tables[TableStringDeclarations.TB_PROUTCOME];
            AddColumn(prMain, ColumnStringDeclarations.ISHOSPITALRECENABLE, outcome == null || string.IsNullOrEmpty(outcome[ColumnStringDeclarations.AT_REC_FIELDS].ToSafeString()) || outcome[ColumnStringDeclarations.AT_REC_FIELDS].GetDecimal() == 1);
            AddColumn(prMain, ColumnStringDeclarations.ISREFCOUNTYENABLE, false);
            AddColumn(prMain, ColumnStringDeclarations.ISRECCOUNTYENABLE, false);

            // A name is chosen from its list when no one is chosen yet or the list holds it;
            // otherwise (a hospital or agency found by the search, say) it is shown as text.
            AddColumn(prMain, ColumnStringDeclarations.ISHOSPITALREFNAMEDROPDOWNVISIBLE, IsInNameList(lookups, LookupStringDeclarations.HOSPITALSREFERRING, prMain[ColumnStringDeclarations.REF_ID]));
            AddColumn(prMain, ColumnStringDeclarations.ISHOSPITALRECNAMEDROPDOWNVISIBLE, IsInNameList(lookups, LookupStringDeclarations.HOSPITALSRECEIVING, prMain[ColumnStringDeclarations.REC_ID]));
            AddColumn(prMain, ColumnStringDeclarations.ISEMSREFNAMEDROPDOWNVISIBLE, IsInNameList(lookups, LookupStringDeclarations.EMSNAMEREF, prMain[ColumnStringDeclarations.REF_ID]));
            AddColumn(prMain, ColumnStringDeclarations.ISEMSRECNAMEDROPDOWNVISIBLE, IsInNameList(lookups, LookupStringDeclarations.EMSNAMEREC, prMain[ColumnStringDeclarations.REC_ID]));
            AddColumn(prMain, ColumnStringDeclarations.REF_IDEMSNAME, GetEmsName(allEMS, prMain[ColumnStringDeclarations.REF_ID]));
            AddColumn(prMain, ColumnStringDeclarations.REC_IDEMSNAME, GetEmsName(allEMS, prMain[ColumnStringDeclarations.REC_ID]));

            // GPS is stored as "north,east".
            AddColumn(prMain, ColumnStringDeclarations.HREFGPSN, GetGpsPart(prMain[ColumnStringDeclarations.SCENEGPS], 0));
            AddColumn(prMain, ColumnStringDeclarations.HREFGPSE, GetGpsPart(prMain[ColumnStringDeclarations.SCENEGPS], 1));
            AddColumn(prMain, ColumnStringDeclarations.HRECGPSN, GetGpsPart(prMain[ColumnStringDeclarations.DESTGPS], 0));
            AddColumn(prMain, ColumnStringDeclarations.HRECGPSE, GetGpsPart(prMain[ColumnStringDeclarations.DESTGPS], 1));

            // The MCD (municipality) of the referring location is asked for when the service
            // exports to Pennsylvania.
            TableRow export = tables[TableStringDeclarations.SERVICES_EXPORT];
            AddColumn(tables[TableStringDeclarations.PR_REFREC], ColumnStringDeclarations.ISMCDVISIBLE, export != null && export[ColumnStringDeclarations.STATE].ToSafeString().Equals(StringDeclarations.PA, StringComparison.InvariantCultureIgnoreCase));

            // The city of an EMS address is chosen from the service's cities when it is one of
            // them.
            AddColumn(tables[TableStringDeclarations.PR_ADDRESSREF], ColumnStringDeclarations.REF_CITYEMS, GetServiceCity(allTB_PrCity, tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.CITY]));
            AddColumn(tables[TableStringDeclarations.PR_ADDRESSREC], ColumnStringDeclarations.REC_CITYEMS, GetServiceCity(allTB_PrCity, tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.CITY]));
        }

        /// <summary>
        /// Chooses in the referring city list the city of the referring address, if the list holds
        /// it.
        /// </summary>
        /// <param name="cityLookup">The service's cities.</param>
        /// <returns>True when the city is in the list.</returns>
        public bool SetRefCityComboSelectedItemIfExist(ObservableCollection<object> cityLookup)
        {
            this.RefOtherCityComboValue = FindCity(cityLookup, this.tables[TableStringDeclarations.PR_ADDRESSREF][ColumnStringDeclarations.CITY]);
            return this.RefOtherCityComboValue != null;
        }

        /// <summary>
        /// Chooses in the receiving city list the city of the receiving address, if the list holds
        /// it.
        /// </summary>
        /// <param name="cityLookup">The service's cities.</param>
        /// <returns>True when the city is in the list.</returns>
        public bool SetRecCityComboSelectedItemIfExist(ObservableCollection<object> cityLookup)
        {
            this.RecOtherCityComboValue = FindCity(cityLookup, this.tables[TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.CITY]);
            return this.RecOtherCityComboValue != null;
        }

        /// <summary>
        /// Fills the county list of an address with the counties of a state.
        /// </summary>
        /// <param name="state">The state.</param>
        /// <param name="lookupValue">The county list.</param>
        /// <param name="tableName">The address table.</param>
        /// <param name="tables">The rows of the page.</param>
        /// <param name="lookups">The lookups of the page.</param>
        /// <param name="tb_Fips">The FIPS table.</param>
        /// <param name="allCounty">The county table.</param>
        public void FillCountyLookupFromState(object state, string lookupValue, string tableName, Dictionary<string, TableRow> tables, Dictionary<string, ObservableCollection<object>> lookups, DataTable tb_Fips, DataTable allCounty)
        {
            if (!lookups.ContainsKey(lookupValue))
            {
                return;
            }

            // Refilled in place, since the combo boxes hold this collection.
            ObservableCollection<object> counties = lookups[lookupValue];
            counties.Clear();
            if (allCounty != null && !string.IsNullOrEmpty(state.ToSafeString()))
            {
                counties.AddRange(allCounty.Select()
                    .Where(r => r[ColumnStringDeclarations.STATE].Compare(state))
                    .Select(r => new LookupValue { Display = r[ColumnStringDeclarations.NAME].ToSafeString(), Value = r[ColumnStringDeclarations.ID] })
                    .OrderBy(l => l.Display)
                    .Cast<object>());
            }

            if (tableName == TableStringDeclarations.PR_ADDRESSREF)
            {
                this.RaiseTableProperties(TableStringDeclarations.PR_MAIN, PropertyStringDeclarations.REF_COUNTYOTHERVALUE, PropertyStringDeclarations.REF_COUNTYEMSVALUE);
            }
            else
            {
                this.RaiseTableProperties(tableName, PropertyStringDeclarations.REC_COUNTYOTHERVALUE, PropertyStringDeclarations.REC_COUNTYEMSVALUE);
            }
        }

        /// <summary>
        /// Fills state, county and city of the referring other location from the FIPS row of the
        /// zip entered (the only one the zip matches); the zip stays as entered.
        /// </summary>
        public void SetCityCountyStatefromRefOtherZipBasedOnfipRow(DataRow fipRow, Dictionary<string, ObservableCollection<object>> lookups, Dictionary<string, TableRow> tables, DataTable tb_Fips, DataTable allCounty)
        {
            this.ApplyFipsRows(new[] { fipRow }, true, LookupStringDeclarations.COUNTYWITHSTATE, true, false, tables, lookups, allCounty);
            // The city came from the zip, not from the service's cities, so it is shown as text.
            this.IsReferringOtherCityVisible = false;
        }

        /// <summary>
        /// Fills state, county and city of the receiving address from the FIPS row of the zip
        /// entered (the only one the zip matches); the zip stays as entered.
        /// </summary>
        public void SetCityCountyStatefromRecZipBasedOnfipRow(DataRow fipRow, Dictionary<string, ObservableCollection<object>> lookups, Dictionary<string, TableRow> tables, DataTable tb_Fips, DataTable allCounty)
        {
            this.ApplyFipsRows(new[] { fipRow }, false, LookupStringDeclarations.COUNTYWITHSTATEOTHERREC, true, false, tables, lookups, allCounty);
            this.IsReceivingOtherCityVisible = false;
        }

        /// <summary>
        /// Fills state and county of the referring other location from the city, state and zip
        /// chosen among those of the zip entered ("City, ST 12345"); the controller has set the
        /// city.
        /// </summary>
        public void SetStateCountyZipCityBasedOnZipPopupSelectionRefOther(string lookupName, LookupValue value, Dictionary<string, TableRow> tables, Dictionary<string, ObservableCollection<object>> lookups, DataTable tb_Fips, DataTable allCounty)
        {
            this.ApplyZipPopupSelection(value, true, LookupStringDeclarations.COUNTYWITHSTATE, tables, lookups, tb_Fips, allCounty);
        }

        /// <summary>
        /// Fills state and county of the receiving address from the city, state and zip chosen
        /// among those of the zip entered; the controller has set the city.
        /// </summary>
        public void SetStateCountyZipCityBasedOnZipPopupSelectionRecOther(string lookupName, LookupValue value, Dictionary<string, TableRow> tables, Dictionary<string, ObservableCollection<object>> lookups, DataTable tb_Fips, DataTable allCounty)
        {
            this.ApplyZipPopupSelection(value, false, LookupStringDeclarations.COUNTYWITHSTATEOTHERREC, tables, lookups, tb_Fips, allCounty);
        }

        /// <summary>
        /// Fills state, county and zip of the referring other location from a city chosen among the
        /// service's cities.
        /// </summary>
        public void SetStateCountyZipCityBasedOnCityPopupSelectionRefOther(LookupValue cityValue, Dictionary<string, TableRow> tables, Dictionary<string, ObservableCollection<object>> lookups, DataTable allTB_PrCity, DataTable tb_Fips, DataTable allCounty)
        {
            this.ApplyServiceCity(cityValue, true, LookupStringDeclarations.COUNTYWITHSTATE, tables, lookups, allTB_PrCity, tb_Fips, allCounty);
        }

        /// <summary>
        /// Fills state, county and zip of the receiving address from a city chosen among the
        /// service's cities.
        /// </summary>
        public void SetStateCountyZipCityBasedOnCityPopupSelectionRecOther(LookupValue cityValue, Dictionary<string, TableRow> tables, Dictionary<string, ObservableCollection<object>> lookups, DataTable allTB_PrCity, DataTable tb_Fips, DataTable allCounty)
        {
            this.ApplyServiceCity(cityValue, false, LookupStringDeclarations.COUNTYWITHSTATEOTHERREC, tables, lookups, allTB_PrCity, tb_Fips, allCounty);
        }

        /// <summary>
        /// Fills state, county and zip of the referring other location from its city.
        /// </summary>
        public void SetStateCountyZipBasedOnCityRefOther(string cityCollectionLookup, LookupValue cityZipPopupValue, bool isRaisedFromCity, Dictionary<string, TableRow> tables, Dictionary<string, ObservableCollection<object>> lookups, DataTable tb_Fips, DataTable allCounty)
        {
            this.ApplyCity(cityCollectionLookup, cityZipPopupValue, isRaisedFromCity, true, LookupStringDeclarations.COUNTYWITHSTATE, tables, lookups, tb_Fips, allCounty);
        }

        /// <summary>
        /// Fills state, county and zip of the referring EMS address from its city.
        /// </summary>
        public void SetStateCountyZipBasedOnCityRefEMS(string cityCollectionLookup, LookupValue cityZipPopupValue, bool isRaisedFromCity, Dictionary<string, TableRow> tables, Dictionary<string, ObservableCollection<object>> lookups, DataTable tb_Fips, DataTable allCounty)
        {
            this.ApplyCity(cityCollectionLookup, cityZipPopupValue, isRaisedFromCity, true, LookupStringDeclarations.COUNTYWITHSTATE, tables, lookups, tb_Fips, allCounty);
        }

        /// <summary>
        /// Fills state, county and zip of the receiving EMS address from its city.
        /// </summary>
        public void SetStateCountyZipBasedOnCityRecEMS(string cityCollectionLookup, LookupValue cityZipPopupValue, bool isRaisedFromCity, Dictionary<string, TableRow> tables, Dictionary<string, ObservableCollection<object>> lookups, DataTable tb_Fips, DataTable allCounty)
        {
            this.ApplyCity(cityCollectionLookup, cityZipPopupValue, isRaisedFromCity, false, LookupStringDeclarations.COUNTYWITHSTATE, tables, lookups, tb_Fips, allCounty);
        }

        /// <summary>
        /// Fills state, county and zip of the receiving other location from its city.
        /// </summary>
        public void SetStateCountyZipBasedOnCityInRec(string cityZipLookupName, LookupValue cityZipPopupValue, bool isRaisedFromCity, Dictionary<string, TableRow> tables, Dictionary<string, ObservableCollection<object>> lookups, DataTable tb_Fips, DataTable allCounty)
        {
            this.ApplyCity(cityZipLookupName, cityZipPopupValue, isRaisedFromCity, false, LookupStringDeclarations.COUNTYWITHSTATEOTHERREC, tables, lookups, tb_Fips, allCounty);
        }

        /// <summary>
        /// Tells whether an address's city, state and county do not fit its zip: no FIPS row of
        /// the zip has that city and state (and, when a county is given, that county).
        /// </summary>
        /// <returns>True when city, state or county must change to fit the zip.</returns>
        public bool IsNeedToChangeCityStateCounty(string zip, string state, string county, string city, DataTable tb_Fips, DataTable allCounty)
        {
            decimal zipValue = zip.GetDecimal();
            return !tb_Fips.Select().Any(r =>
                IsZipInFipsRange(zipValue, r)
                && r[ColumnStringDeclarations.NAME].ToSafeString().Equals(city, StringComparison.InvariantCultureIgnoreCase)
                && r[ColumnStringDeclarations.STATE_ABBR].ToSafeString().Equals(state, StringComparison.InvariantCultureIgnoreCase)
                && (string.IsNullOrEmpty(county) || (allCounty != null && allCounty.Select().Any(c =>
                    c[ColumnStringDeclarations.STATE].Compare(state) && c[ColumnStringDeclarations.FIPS_CO].Compare(r[ColumnStringDeclarations.FIPS_CO]) && c[ColumnStringDeclarations.ID].Compare(county)))));
        }

        /// <summary>
        /// Puts the hospital that PR_MAIN's column holds into its row, with the names of its city,
        /// state and county, and gives back the state and county values.
        /// </summary>
        /// <param name="tableName">The hospital row (HOSPITALREFERRING or HOSPITALRECEIVING).</param>
        /// <param name="columnName">The PR_MAIN column holding the hospital (REF_ID or REC_ID).</param>
        /// <param name="tables">The rows of the page.</param>
        /// <param name="allHospitals">The hospitals.</param>
        /// <param name="lookups">The lookups of the page.</param>
        /// <param name="targetstate">The state of the hospital.</param>
        /// <param name="target">The county of the hospital.</param>
        /// <returns>The hospital, or null when PR_MAIN holds none that is known.</returns>
        public DataRow UpdateHospitalDetailsSubMethod(string tableName, string columnName, Dictionary<string, TableRow> tables, DataTable allHospitals, Dictionary<string, ObservableCollection<object>> lookups, ref string targetstate, ref string target)
        {
            DataRow hospital = allHospitals.Select().FirstOrDefault(r => r[ColumnStringDeclarations.HOSP_ID].ToSafeString() == tables[TableStringDeclarations.PR_MAIN][columnName].ToSafeString());
            TableRow row = tables[tableName];
            bool isStopRaiseChange = row.IsStopRaiseChange;
            row.IsStopRaiseChange = true;

            // The hospital's columns replace the row's; with no hospital, the row is emptied.
            row.PropertyNames.ToArray().ForEach(c =>
            {
                if (hospital == null)
                {
                    row[c] = null;
                }
                else if (hospital.Table.Columns.Contains(c))
                {
                    row[c] = hospital[c] == DBNull.Value ? null : hospital[c];
                }
            });

            if (hospital != null)
            {
                LookupValue state = FindLookupValue(lookups, LookupStringDeclarations.HOSPITALSTATE, hospital[ColumnStringDeclarations.STATE]);
                LookupValue county = FindLookupValue(lookups, LookupStringDeclarations.HOSPITALCOUNTY, hospital[ColumnStringDeclarations.COUNTY]);
                LookupValue city = FindLookupValue(lookups, LookupStringDeclarations.HOSPITALCITY, hospital[ColumnStringDeclarations.CITY]);
                row[ColumnStringDeclarations.STATE] = state != null ? state.Display : null;
                row[ColumnStringDeclarations.COUNTY] = county != null ? county.Display : null;
                if (city != null)
                {
                    row[ColumnStringDeclarations.CITY] = city.Display;
                }

                targetstate = state != null ? state.Value.ToSafeString() : string.Empty;
                target = county != null ? county.Value.ToSafeString() : string.Empty;
            }
            else
            {
                row[ColumnStringDeclarations.STATE] = string.Empty;
                row[ColumnStringDeclarations.COUNTY] = string.Empty;
                targetstate = string.Empty;
                target = string.Empty;
            }

            row.IsStopRaiseChange = isStopRaiseChange;
            return hospital;
        }

        /// <summary>
        /// Puts the GPS of a location (a hospital or an address, found in the geocode table by its
        /// zip) into the scene GPS (referring) or the destination GPS (receiving) of PR_MAIN; an
        /// unknown location clears it.
        /// </summary>
        /// <param name="drow">The location.</param>
        /// <param name="isRef">True for the referring location.</param>
        /// <param name="tb_GeoCode">The geocode table.</param>
        public void SetGPS(DataRow drow, bool isRef, DataTable tb_GeoCode)
        {
            string north = string.Empty;
            string east = string.Empty;
            if (drow != null && drow.Table.Columns.Contains(ColumnStringDeclarations.ZIP) && !string.IsNullOrEmpty(drow[ColumnStringDeclarations.ZIP].ToSafeString()))
            {
                string zip = GetFiveCharZip(drow[ColumnStringDeclarations.ZIP]);
                DataRow geoCode = tb_GeoCode.Select().FirstOrDefault(r => GetFiveCharZip(r[ColumnStringDeclarations.ZIP]) == zip);
                if (geoCode != null)
                {
                    north = geoCode[LatitudeColumn].ToSafeString();
                    east = geoCode[LongitudeColumn].ToSafeString();
                }
            }

            TableRow prMain = this.tables[TableStringDeclarations.PR_MAIN];
            string northColumn = isRef ? ColumnStringDeclarations.HREFGPSN : ColumnStringDeclarations.HRECGPSN;
            string eastColumn = isRef ? ColumnStringDeclarations.HREFGPSE : ColumnStringDeclarations.HRECGPSE;
            prMain[northColumn] = north;
            prMain[eastColumn] = east;
            this.RaiseTableProperties(TableStringDeclarations.PR_MAIN, northColumn, eastColumn);
        }

        /// <summary>
        /// Clears the referring party (its id, address, county, zip, location, MD, MCD and GPS),
        /// as when the kind of referring party changes. The rows are changed without raising
        /// their change events, so the caller saves them.
        /// </summary>
        /// <param name="tables">The rows of the page.</param>
        /// <returns>The tables changed.</returns>
        public IEnumerable<string> ResetValuesReferringSection(Dictionary<string, TableRow> tables)
        {
            ClearColumns(tables[TableStringDeclarations.PR_MAIN], ColumnStringDeclarations.REF_ID, ColumnStringDeclarations.REF_COUNTY, ColumnStringDeclarations.REF_ZIP, ColumnStringDeclarations.LOCATION, ColumnStringDeclarations.REF_MD, ColumnStringDeclarations.REF_IDEMSNAME, ColumnStringDeclarations.HREFGPSN, ColumnStringDeclarations.HREFGPSE);
            ClearColumns(tables[TableStringDeclarations.PR_ADDRESSREF], ColumnStringDeclarations.COMMON_ID, ColumnStringDeclarations.NAME, ColumnStringDeclarations.ADDR1, ColumnStringDeclarations.ADDR2, ColumnStringDeclarations.CITY, ColumnStringDeclarations.STATE, ColumnStringDeclarations.COUNTY, ColumnStringDeclarations.ZIP, ColumnStringDeclarations.REF_CITYEMS, LookupStringDeclarations.CENSUS_TRACT);
            ClearColumns(tables[TableStringDeclarations.PR_REFREC], ColumnStringDeclarations.LOCATION_CODE);
            ClearColumns(tables[TableStringDeclarations.HOSPITALREFERRING], tables[TableStringDeclarations.HOSPITALREFERRING].PropertyNames);

            var changed = new[] { TableStringDeclarations.PR_MAIN, TableStringDeclarations.PR_ADDRESSREF, TableStringDeclarations.PR_REFREC };
            changed.Concat(new[] { TableStringDeclarations.HOSPITALREFERRING }).ForEach(t => this.RaiseAllTableProperties(t));
            return changed;
        }

        /// <summary>
        /// Clears the receiving party (its id, address, unit, MD and GPS), as when the kind of
        /// receiving party changes. The rows are changed without raising their change events, so
        /// the caller saves them.
        /// </summary>
        /// <param name="tables">The rows of the page.</param>
        /// <returns>The tables changed.</returns>
        public IEnumerable<string> ResetValuesReceivingSection(Dictionary<string, TableRow> tables)
        {
            ClearColumns(tables[TableStringDeclarations.PR_MAIN], ColumnStringDeclarations.REC_ID, ColumnStringDeclarations.REC_UNIT, ColumnStringDeclarations.REC_MD, ColumnStringDeclarations.REC_IDEMSNAME, ColumnStringDeclarations.HRECGPSN, ColumnStringDeclarations.HRECGPSE);
            ClearColumns(tables[TableStringDeclarations.PR_ADDRESSREC], ColumnStringDeclarations.COMMON_ID, ColumnStringDeclarations.NAME, ColumnStringDeclarations.ADDR1, ColumnStringDeclarations.ADDR2, ColumnStringDeclarations.CITY, ColumnStringDeclarations.STATE, ColumnStringDeclarations.COUNTY, ColumnStringDeclarations.ZIP, ColumnStringDeclarations.REF_ZIP, ColumnStringDeclarations.REC_CITYEMS, LookupStringDeclarations.CENSUS_TRACT);
            ClearColumns(tables[TableStringDeclarations.HOSPITALRECEIVING], tables[TableStringDeclarations.HOSPITALRECEIVING].PropertyNames);

            var changed = new[] { TableStringDeclarations.PR_MAIN, TableStringDeclarations.PR_ADDRESSREC };
            changed.Concat(new[] { TableStringDeclarations.HOSPITALRECEIVING }).ForEach(t => this.RaiseAllTableProperties(t));
            return changed;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Fills state and county of an address from a city, state and zip chosen among those of a
        /// zip ("City, ST 12345").
        /// </summary>
        private void ApplyZipPopupSelection(LookupValue value, bool isRef, string countyLookup, Dictionary<string, TableRow> tables, Dictionary<string, ObservableCollection<object>> lookups, DataTable tb_Fips, DataTable allCounty)
        {
            if (value == null)
            {
                return;
            }

            string state;
            string zip;
            ParseCityZipDisplay(value.Display, out state, out zip);
            this.ApplyFipsRows(FindFipsRows(tb_Fips, value.Value.ToSafeString(), state, zip), isRef, countyLookup, true, false, tables, lookups, allCounty);
        }

        /// <summary>
        /// Fills state, county and zip of an address from one of the service's cities; its row in
        /// the service's cities narrows the FIPS rows by state and zip where it holds them.
        /// </summary>
        private void ApplyServiceCity(LookupValue cityValue, bool isRef, string countyLookup, Dictionary<string, TableRow> tables, Dictionary<string, ObservableCollection<object>> lookups, DataTable allTB_PrCity, DataTable tb_Fips, DataTable allCounty)
        {
            if (cityValue == null)
            {
                return;
            }

            string city = cityValue.Value.ToSafeString();
            string state;
            string zip;
            ParseCityZipDisplay(cityValue.Display, out state, out zip);
            DataRow serviceCity = allTB_PrCity != null ? allTB_PrCity.Select().FirstOrDefault(r => r[ColumnStringDeclarations.NAME].ToSafeString().Equals(city, StringComparison.InvariantCultureIgnoreCase)) : null;
            if (serviceCity != null)
            {
                if (serviceCity.Table.Columns.Contains(ColumnStringDeclarations.STATE) && !string.IsNullOrEmpty(serviceCity[ColumnStringDeclarations.STATE].ToSafeString()))
                {
                    state = serviceCity[ColumnStringDeclarations.STATE].ToSafeString();
                }

                if (serviceCity.Table.Columns.Contains(ColumnStringDeclarations.ZIP) && !string.IsNullOrEmpty(serviceCity[ColumnStringDeclarations.ZIP].ToSafeString()))
                {
                    zip = serviceCity[ColumnStringDeclarations.ZIP].ToSafeString();
                }
            }

            this.ApplyFipsRows(this.FindCityRows(tb_Fips, city, state, zip, isRef, tables), isRef, countyLookup, true, true, tables, lookups, allCounty);
        }

        /// <summary>
        /// Fills state, county and zip of an address from its city, or from a city chosen for its
        /// zip; the city's entry in the city list gives the state and zip where its text holds
        /// them.
        /// </summary>
        private void ApplyCity(string cityLookupName, LookupValue cityZipPopupValue, bool isRaisedFromCity, bool isRef, string countyLookup, Dictionary<string, TableRow> tables, Dictionary<string, ObservableCollection<object>> lookups, DataTable tb_Fips, DataTable allCounty)
        {
            TableRow address = tables[isRef ? TableStringDeclarations.PR_ADDRESSREF : TableStringDeclarations.PR_ADDRESSREC];
            string city = cityZipPopupValue != null ? cityZipPopupValue.Value.ToSafeString() : address[ColumnStringDeclarations.CITY].ToSafeString();
            if (string.IsNullOrEmpty(city))
            {
                return;
            }

            LookupValue entry = cityZipPopupValue ?? FindLookupValue(lookups, cityLookupName, city);
            string state = null;
            string zip = null;
            if (entry != null)
            {
                ParseCityZipDisplay(entry.Display, out state, out zip);
            }

            this.ApplyFipsRows(this.FindCityRows(tb_Fips, city, state, zip, isRef, tables), isRef, countyLookup, cityZipPopupValue != null, isRaisedFromCity, tables, lookups, allCounty);
        }

        /// <summary>
        /// The FIPS rows of a city, narrowed by the state and zip given, else by the address's
        /// current state when that leaves any.
        /// </summary>
        private DataRow[] FindCityRows(DataTable tb_Fips, string city, string state, string zip, bool isRef, Dictionary<string, TableRow> tables)
        {
            if (string.IsNullOrEmpty(state))
            {
                string currentState = tables[isRef ? TableStringDeclarations.PR_ADDRESSREF : TableStringDeclarations.PR_ADDRESSREC][ColumnStringDeclarations.STATE].ToSafeString();
                DataRow[] inState = FindFipsRows(tb_Fips, city, currentState, zip);
                if (!string.IsNullOrEmpty(currentState) && inState.Length > 0)
                {
                    return inState;
                }
            }

            return FindFipsRows(tb_Fips, city, state, zip);
        }

        /// <summary>
        /// Fills an address from the FIPS rows found for it. The rows must agree on the state;
        /// the county is set when they agree on it, and the zip (when asked for) stays when it lies
        /// in one of them, else is the zip of the only row. The rows are written without raising
        /// their change events, and the page is told of the fields afterwards.
        /// </summary>
        private void ApplyFipsRows(DataRow[] fipsRows, bool isRef, string countyLookup, bool setCity, bool setZip, Dictionary<string, TableRow> tables, Dictionary<string, ObservableCollection<object>> lookups, DataTable allCounty)
        {
            if (fipsRows == null || fipsRows.Length == 0 || fipsRows.Select(r => r[ColumnStringDeclarations.STATE_ABBR].ToSafeString().ToUpper()).Distinct().Count() > 1)
            {
                return;
            }

            DataRow fipRow = fipsRows[0];
            LookupValue state = FindLookupValue(lookups, isRef ? LookupStringDeclarations.ALLSTATE : LookupStringDeclarations.RECALLSTATE, fipRow[ColumnStringDeclarations.STATE_ABBR]);
            if (state == null)
            {
                return;
            }

            string addressTable = isRef ? TableStringDeclarations.PR_ADDRESSREF : TableStringDeclarations.PR_ADDRESSREC;
            TableRow address = tables[addressTable];
            TableRow prMain = tables[TableStringDeclarations.PR_MAIN];
            bool isAddressStopped = address.IsStopRaiseChange;
            bool isMainStopped = prMain.IsStopRaiseChange;
            address.IsStopRaiseChange = true;
            prMain.IsStopRaiseChange = true;

            bool isStateChanged = !address[ColumnStringDeclarations.STATE].Compare(state.Value);
            address[ColumnStringDeclarations.STATE] = state.Value;
            this.FillCountyLookupFromState(state.Value, countyLookup, addressTable, tables, lookups, null, allCounty);

            // The county is the one of the state with the rows' FIPS county code.
            if (fipsRows.Select(r => r[ColumnStringDeclarations.FIPS_CO].ToSafeString()).Distinct().Count() == 1 || isStateChanged)
            {
                DataRow county = allCounty == null ? null : allCounty.Select().FirstOrDefault(r => r[ColumnStringDeclarations.STATE].Compare(state.Value) && r[ColumnStringDeclarations.FIPS_CO].Compare(fipRow[ColumnStringDeclarations.FIPS_CO]));
                object countyId = county != null && fipsRows.Select(r => r[ColumnStringDeclarations.FIPS_CO].ToSafeString()).Distinct().Count() == 1 ? county[ColumnStringDeclarations.ID] : null;
                address[ColumnStringDeclarations.COUNTY] = countyId;
                if (isRef)
                {
                    prMain[ColumnStringDeclarations.REF_COUNTY] = countyId;
                }
            }

            if (setZip)
            {
                object currentZip = isRef ? prMain[ColumnStringDeclarations.REF_ZIP] : address[ColumnStringDeclarations.ZIP];
                decimal currentZipValue = currentZip.ToSafeString().Split('-')[0].Trim().GetDecimal();
                string zip = null;
                if (fipsRows.Any(r => IsZipInFipsRange(currentZipValue, r)))
                {
                    zip = currentZip.ToSafeString().Trim().ToUpper().ToFiveCharZip();
                }
                else if (fipsRows.Length == 1)
                {
                    zip = GetFiveCharZip(fipRow[ColumnStringDeclarations.ZIP_CODE]);
                }

                if (zip != null)
                {
                    if (isRef)
                    {
                        prMain[ColumnStringDeclarations.REF_ZIP] = zip;
                        // The other location keeps its zip in its address too.
                        if (this.IsOtherReferringVisible)
                        {
                            address[ColumnStringDeclarations.ZIP] = zip;
                        }
                    }
                    else
                    {
                        address[ColumnStringDeclarations.ZIP] = zip;
                    }
                }
            }

            if (setCity)
            {
                address[ColumnStringDeclarations.CITY] = fipRow[ColumnStringDeclarations.NAME].ToSafeString();
            }

            address.IsStopRaiseChange = isAddressStopped;
            prMain.IsStopRaiseChange = isMainStopped;
            this.RaiseTableProperties(addressTable, ColumnStringDeclarations.STATE, PropertyStringDeclarations.STATEOTHERVALUE, ColumnStringDeclarations.COUNTY, PropertyStringDeclarations.REC_COUNTYOTHERVALUE, PropertyStringDeclarations.REC_COUNTYEMSVALUE, ColumnStringDeclarations.ZIP, ColumnStringDeclarations.CITY, PropertyStringDeclarations.CITYVALUE);
            this.RaiseTableProperties(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.REF_COUNTY, PropertyStringDeclarations.REF_COUNTYOTHERVALUE, PropertyStringDeclarations.REF_COUNTYEMSVALUE, ColumnStringDeclarations.REF_ZIP);
        }

        /// <summary>
        /// Tells the page that some properties of a table changed.
        /// </summary>
        private void RaiseTableProperties(string tableName, params string[] propertyNames)
        {
            DynamicModel table = this.FindTable(tableName);
            if (table != null)
            {
                propertyNames.ForEach(p => table.RaisePropertyChangedEvent(p));
            }
        }

        /// <summary>
        /// Tells the page that every property of a table changed.
        /// </summary>
        private void RaiseAllTableProperties(string tableName)
        {
            DynamicModel table = this.FindTable(tableName);
            if (table != null)
            {
                table.Properties.ToArray().ForEach(p => table.RaisePropertyChangedEvent(p.Name));
            }
        }

        /// <summary>
        /// The model of a table of the page, or null when the page does not hold the table.
        /// </summary>
        private DynamicModel FindTable(string tableName)
        {
            return this.Tables.Properties.Any(p => p.Name == tableName) ? this.Tables.GetValue<DynamicModel>(tableName) : null;
        }

        /// <summary>
        /// Empties columns of a row without raising its change events.
        /// </summary>
        private static void ClearColumns(TableRow row, params string[] columns)
        {
            if (row == null)
            {
                return;
            }

            bool isStopRaiseChange = row.IsStopRaiseChange;
            row.IsStopRaiseChange = true;
            columns.ToArray().Where(c => row.PropertyNames.Contains(c)).ForEach(c => row[c] = null);
            row.IsStopRaiseChange = isStopRaiseChange;
        }

        /// <summary>
        /// Adds a column that the table does not store, unless the row holds it already.
        /// </summary>
        private static void AddColumn<T>(TableRow row, string columnName, T value)
        {
            if (row != null && !row.PropertyNames.Contains(columnName))
            {
                row.Add(columnName, value);
            }
        }

        /// <summary>
        /// True when no one is chosen (0) or the list holds the one chosen, by name.
        /// </summary>
        private static bool IsInNameList(Dictionary<string, ObservableCollection<object>> lookups, string lookupName, object id)
        {
            return id.GetDecimal() == 0
                || (lookups.ContainsKey(lookupName) && lookups[lookupName].OfType<LookupValue>().Any(l => !string.IsNullOrEmpty(l.Display) && l.Value.GetDecimal() == id.GetDecimal()));
        }

        /// <summary>
        /// The name of an EMS agency, or empty.
        /// </summary>
        private static string GetEmsName(DataTable allEMS, object id)
        {
            DataRow ems = allEMS == null || string.IsNullOrEmpty(id.ToSafeString()) ? null : allEMS.Select().FirstOrDefault(r => r[ColumnStringDeclarations.ID].Compare(id));
            return ems != null ? ems[ColumnStringDeclarations.NAME].ToSafeString() : string.Empty;
        }

        /// <summary>
        /// One part of a GPS held as "north,east", or empty.
        /// </summary>
        private static string GetGpsPart(object gps, int index)
        {
            string[] parts = gps.ToSafeString().Split(',');
            return parts.Length == 2 ? parts[index] : string.Empty;
        }

        /// <summary>
        /// The city when it is one of the service's cities, else null.
        /// </summary>
        private static string GetServiceCity(DataTable allTB_PrCity, object city)
        {
            return allTB_PrCity != null && !string.IsNullOrEmpty(city.ToSafeString()) && allTB_PrCity.Select().Any(r => r[ColumnStringDeclarations.NAME].ToSafeString().Equals(city.ToSafeString(), StringComparison.InvariantCultureIgnoreCase)) ? city.ToSafeString() : null;
        }

        /// <summary>
        /// The entry of a city list for a city, by name.
        /// </summary>
        private static LookupValue FindCity(IEnumerable<object> cityLookup, object city)
        {
            return cityLookup == null || string.IsNullOrEmpty(city.ToSafeString()) ? null : cityLookup.OfType<LookupValue>().FirstOrDefault(l => l.Value.ToSafeString().Equals(city.ToSafeString(), StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// The entry of a lookup whose value is the one given (ignoring case), or null.
        /// </summary>
        private static LookupValue FindLookupValue(Dictionary<string, ObservableCollection<object>> lookups, string lookupName, object value)
        {
            if (lookupName == null || !lookups.ContainsKey(lookupName) || string.IsNullOrEmpty(value.ToSafeString()))
            {
                return null;
            }

            return lookups[lookupName].OfType<LookupValue>().FirstOrDefault(l => l.Value.ToSafeString().Trim().Equals(value.ToSafeString().Trim(), StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Reads the state and zip from the text of a city entry, which ends in "ST 12345" (as in
        /// "City, ST 12345"); either is null when the text does not hold it.
        /// </summary>
        private static void ParseCityZipDisplay(string display, out string state, out string zip)
        {
            state = null;
            zip = null;
            string[] parts = display.ToSafeString().Split(',');
            if (parts.Length < 2)
            {
                return;
            }

            string[] stateZip = parts[parts.Length - 1].Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (stateZip.Length > 1)
            {
                state = stateZip[0];
                zip = stateZip[1];
            }
        }

        /// <summary>
        /// The FIPS rows of a city (by name, ignoring case), in a state and holding a zip when
        /// these are given.
        /// </summary>
        private static DataRow[] FindFipsRows(DataTable tb_Fips, string city, string state, string zip)
        {
            if (tb_Fips == null || string.IsNullOrEmpty(city))
            {
                return new DataRow[0];
            }

            decimal zipValue = zip.ToSafeString().Split('-')[0].Trim().GetDecimal();
            return tb_Fips.Select().Where(r =>
                r[ColumnStringDeclarations.NAME].ToSafeString().Equals(city, StringComparison.InvariantCultureIgnoreCase)
                && (string.IsNullOrEmpty(state) || r[ColumnStringDeclarations.STATE_ABBR].ToSafeString().Equals(state, StringComparison.InvariantCultureIgnoreCase))
                && (zipValue == 0 || IsZipInFipsRange(zipValue, r))).ToArray();
        }

        /// <summary>
        /// True when a zip lies in a FIPS row's zips: from ZIP_CODE up to ZIP_CODE with its last
        /// digits replaced by ZIP_CODE_RANGE (12300 with range 99 holds 12300 to 12399), or
        /// ZIP_CODE alone without a range.
        /// </summary>
        internal static bool IsZipInFipsRange(decimal zip, DataRow fipRow)
        {
            if (zip == 0)
            {
                return false;
            }

            string low = fipRow[ColumnStringDeclarations.ZIP_CODE].ToSafeString().Replace("-", string.Empty);
            string range = fipRow[ColumnStringDeclarations.ZIP_CODE_RANGE].ToSafeString();
            decimal high = low.GetDecimal();
            if (range.GetDecimal() > decimal.Zero && range.Length > 0)
            {
                high = (range.Length < low.Length ? low.Substring(0, low.Length - range.Length) + range : range).GetDecimal();
            }

            return zip >= low.GetDecimal() && zip <= high;
        }

        /// <summary>
        /// A zip cut to its first five digits (the part before a dash), padded to five.
        /// </summary>
        private static string GetFiveCharZip(object zip)
        {
            return zip.ToSafeString().Split('-')[0].Trim().ToFiveCharZip();
        }
        #endregion
    }
}
