/*
 * Carries what is known about one dispatched call. That covers ids and status; the base and the
 * unit, each both as an object and as an id and name; response code, category and outcome; a
 * series of nullable milestone times; referring and receiving places with coordinates; patient
 * details; further custom times; and several numeric and text codes. Each setter stores its value
 * and then raises a change notice with the property's name. Nothing is validated or computed, and
 * no property updates another. Callers therefore own every rule that spans fields, such as keeping
 * an id and its name in step or the times in order.
 */
using System;
using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// A call dispatched to the unit by CAD, with its times, places and patient.
    /// </summary>
    public class DispatchCallDetails : Model
    {
        #region Fields

        /// <summary>
        /// DispatchId and DispatchTime are strings, so the id is not limited to digits and the time
        /// is not parsed. DispatchTime is held apart from the nullable Dispatched value and is not
        /// derived from it.
        /// </summary>
        private string dispatchId;
        private string dispatchTime;
        private string location;
        private string complaint;
        /// <summary>
        /// Status is free text. No set of allowed values is enforced here, and changing it updates
        /// no time field.
        /// </summary>
        private string status;
        /// <summary>
        /// BaseDetail, BaseId and BaseName describe one base in three fields that are set one at a
        /// time. Assigning BaseDetail leaves BaseId and BaseName as they were, so a caller that
        /// changes the base must set all three.
        /// </summary>
        private Base baseDetail;
        private decimal baseId;
        private string baseName;
        /// <summary>
        /// UnitDetail, UnitId and UnitName follow the same rule: each is set on its own, and none
        /// updates the others.
        /// </summary>
        private Unit unitDetail;
        private decimal unitId;
        private string unitName;
        /// <summary>
        /// Each lookup from here down to OutcomeName is kept as a decimal id plus a separate name
        /// string. A new instance has id 0 and a null name, and setting the id does not look up or
        /// refresh the name.
        /// </summary>
        private decimal responseCodeId;
        private string responseCodename;
        private decimal categoryId;
        private string categoryName;
        private decimal outcomeId;
        private string outcomeName;
        /// <summary>
        /// Every milestone time is a nullable DateTime, so a new instance starts with all of them
        /// null. A step that has not happened stays null instead of holding default(DateTime).
        /// </summary>
        private DateTime? received;
        private DateTime? dispatched;
        private DateTime? enroute;
        private DateTime? atReferring;
        private DateTime? leaveReferring;
        private DateTime? atReceiving;
        private DateTime? available;
        private DateTime? canceled;
        /// <summary>
        /// The referring place is stored as separate strings: name, address parts, latitude,
        /// longitude, their combined text and a grid value. None of them is parsed or checked here.
        /// </summary>
        private string referringName;
        private string referringAddress;
        private string referringCity;
        private string referringState;
        private string referringZip;
        private string referringLatitude;
        private string referringLongitude;
        /// <summary>
        /// ReferringLatitudeLongitude is a separate string and is not built from ReferringLatitude
        /// and ReferringLongitude. Changing either part leaves it holding the old text until the
        /// caller sets it as well.
        /// </summary>
        private string referringLatitudeLongitude;
        private string referringGrid;
        /// <summary>
        /// ReferenceType, ReferenceId and ReferenceMode are non-nullable decimals that start at 0.
        /// This class does no more than store and announce them.
        /// </summary>
        private decimal referenceType;
        private decimal referenceId;
        private decimal referenceMode;
        /// <summary>
        /// The receiving side mirrors the referring side, with ReceivedId, ReceivedMode and
        /// ReceivedType as its decimals. It has no grid field.
        /// </summary>
        private decimal receivedId;
        private string receivingName;
        private string receivingAddress;
        private string receivingCity;
        private string receivingState;
        private string receivingZip;
        private string receivingLatitude;
        private string receivingLongitude;
        private string receivingLatitudeLongitude;
        private decimal receivedMode;
        private decimal receivedType;
        /// <summary>
        /// Most patient fields are typed object and accept any value. Readers must test or convert
        /// the runtime type, and must handle null before calling any member on the value.
        /// </summary>
        private object patientFirstName;
        private object patientLastName;
        private object patientAddress;
        private object patientCity;
        private object patientState;
        private object patientZip;
        private object patientAge;
        /// <summary>
        /// PatientAgeType and PatientAgeWithType are strings beside the object-typed PatientAge.
        /// PatientAgeWithType is stored rather than composed from the other two, so it changes only
        /// when it is assigned.
        /// </summary>
        private string patientAgeType;
        private string patientAgeWithType;
        private object patientDob;
        private string patientSSN;
        private string comments;
        /// <summary>
        /// The four custom times and the Dt times after them are nullable like the milestones
        /// above: null means unset, and nothing here orders them against one another.
        /// </summary>
        private DateTime? dtCustom1;
        private DateTime? dtCustom2;
        private DateTime? dtCustom3;
        private DateTime? dtCustom4;
        private DateTime? dtFirstResp;
        private DateTime? dtInjury;
        private DateTime? dtInquarters;
        private DateTime? dtLvbed;
        private DateTime? dtNotified;
        private DateTime? dtStandby;
        private DateTime? dtTxCare;
        private string emdCard;
        /// <summary>
        /// Ifr, Ih and Sched are non-nullable decimals, so they start at 0 and cannot express an
        /// unset value, unlike the nullable Lpm values that follow.
        /// </summary>
        private decimal ifr;
        private decimal ih;
        private decimal sched;
        private string local_id;
        /// <summary>
        /// The six Lpm values are nullable decimals. Lpm_tot is stored as its own value and is not
        /// summed from the other five or worked out from Lpm_start and Lpm_end.
        /// </summary>
        private decimal? lpm;
        private decimal? lpm_atrec;
        private decimal? lpm_atref;
        private decimal? lpm_end;
        private decimal? lpm_start;
        private decimal? lpm_tot;
        /// <summary>
        /// RefMD and Refmd_name are two strings set separately, and setting one leaves the other
        /// unchanged.
        /// </summary>
        private string refMD;
        private string refmd_name;
        private string tail_number;
        /// <summary>
        /// Gps_lat and Gps_lon are strings kept apart from the referring and receiving coordinates.
        /// They are not parsed into numbers here.
        /// </summary>
        private string gps_lat;
        private string gps_lon;
        private string selectedTab;
        private string triage;

        #endregion

        #region Properties

        public string DispatchId
        {
            get
            {
                return this.dispatchId;
            }
            set
            {
                this.dispatchId = value;
                // The literal must stay equal to the property's name. The compiler does not check
                // it, so a rename that misses the string would announce the old name.
                this.RaisePropertyChanged("DispatchId");
            }
        }

        public string DispatchTime
        {
            get
            {
                return this.dispatchTime;
            }
            set
            {
                // The field is stored first, so a handler that reads DispatchTime while the notice
                // is being raised gets the new text.
                this.dispatchTime = value;
                this.RaisePropertyChanged("DispatchTime");
            }
        }

        public string Location
        {
            get
            {
                return this.location;
            }
            set
            {
                this.location = value;
                this.RaisePropertyChanged("Location");
            }
        }

        public string Complaint
        {
            get
            {
                return this.complaint;
            }
            set
            {
                this.complaint = value;
                this.RaisePropertyChanged("Complaint");
            }
        }

        public string Status
        {
            get
            {
                return this.status;
            }
            set
            {
                this.status = value;
                this.RaisePropertyChanged("Status");
            }
        }

        public Base BaseDetail
        {
            get
            {
                return this.baseDetail;
            }
            set
            {
                this.baseDetail = value;
                // Only "BaseDetail" is announced here. BaseId and BaseName keep their old values
                // and raise nothing.
                this.RaisePropertyChanged("BaseDetail");
            }
        }

        public decimal BaseId
        {
            get
            {
                return this.baseId;
            }
            set
            {
                this.baseId = value;
                this.RaisePropertyChanged("BaseId");
            }
        }

        public string BaseName
        {
            get
            {
                return this.baseName;
            }
            set
            {
                this.baseName = value;
                this.RaisePropertyChanged("BaseName");
            }
        }

        public Unit UnitDetail
        {
            get
            {
                return this.unitDetail;
            }
            set
            {
                this.unitDetail = value;
                // Only "UnitDetail" is announced. UnitId and UnitName are left untouched.
                this.RaisePropertyChanged("UnitDetail");
            }
        }

        public decimal UnitId
        {
            get
            {
                return this.unitId;
            }
            set
            {
                this.unitId = value;
                this.RaisePropertyChanged("UnitId");
            }
        }

        public string UnitName
        {
            get
            {
                return this.unitName;
            }
            set
            {
                this.unitName = value;
                this.RaisePropertyChanged("UnitName");
            }
        }

        public decimal ResponseCodeId
        {
            get
            {
                return this.responseCodeId;
            }
            set
            {
                // Setting the id performs no lookup, so ResponseCodename keeps whatever text it
                // held before.
                this.responseCodeId = value;
                this.RaisePropertyChanged("ResponseCodeId");
            }
        }

        public string ResponseCodename
        {
            get
            {
                return this.responseCodename;
            }
            set
            {
                this.responseCodename = value;
                this.RaisePropertyChanged("ResponseCodename");
            }
        }

        public decimal CategoryId
        {
            get
            {
                return this.categoryId;
            }
            set
            {
                this.categoryId = value;
                this.RaisePropertyChanged("CategoryId");
            }
        }

        public string CategoryName
        {
            get
            {
                return this.categoryName;
            }
            set
            {
                this.categoryName = value;
                this.RaisePropertyChanged("CategoryName");
            }
        }

        public decimal OutcomeId
        {
            get
            {
                return this.outcomeId;
            }
            set
            {
                this.outcomeId = value;
                this.RaisePropertyChanged("OutcomeId");
            }
        }

        public string OutcomeName
        {
            get
            {
                return this.outcomeName;
            }
            set
            {
                this.outcomeName = value;
                this.RaisePropertyChanged("OutcomeName");
            }
        }

        public DateTime? Received
        {
            get
            {
                return this.received;
            }
            set
            {
                // Assigning null clears the time and still raises the notice. Nothing compares
                // Received with Dispatched or any later time.
                this.received = value;
                this.RaisePropertyChanged("Received");
            }
        }

        public DateTime? Dispatched
        {
            get
            {
                return this.dispatched;
            }
            set
            {
                this.dispatched = value;
                this.RaisePropertyChanged("Dispatched");
            }
        }

        public DateTime? Enroute
        {
            get
            {
                return this.enroute;
            }
            set
            {
                this.enroute = value;
                this.RaisePropertyChanged("Enroute");
            }
        }

        public DateTime? AtReferring
        {
            get
            {
                return this.atReferring;
            }
            set
            {
                this.atReferring = value;
                this.RaisePropertyChanged("AtReferring");
            }
        }

        public DateTime? LeaveReferring
        {
            get
            {
                return this.leaveReferring;
            }
            set
            {
                this.leaveReferring = value;
                this.RaisePropertyChanged("LeaveReferring");
            }
        }

        public DateTime? AtReceiving
        {
            get
            {
                return this.atReceiving;
            }
            set
            {
                this.atReceiving = value;
                this.RaisePropertyChanged("AtReceiving");
            }
        }

        public DateTime? Available
        {
            get
            {
                return this.available;
            }
            set
            {
                // Available and Canceled can both be set on one call; this class does not make
                // them exclusive.
                this.available = value;
                this.RaisePropertyChanged("Available");
            }
        }

        public DateTime? Canceled
        {
            get
            {
                return this.canceled;
            }
            set
            {
                this.canceled = value;
                this.RaisePropertyChanged("Canceled");
            }
        }

        public string ReferringName
        {
            get
            {
                return this.referringName;
            }
            set
            {
                this.referringName = value;
                this.RaisePropertyChanged("ReferringName");
            }
        }

        public string ReferringAddress
        {
            get
            {
                return this.referringAddress;
            }
            set
            {
                this.referringAddress = value;
                this.RaisePropertyChanged("ReferringAddress");
            }
        }

        public string ReferringCity
        {
            get
            {
                return this.referringCity;
            }
            set
            {
                this.referringCity = value;
                this.RaisePropertyChanged("ReferringCity");
            }
        }

        public string ReferringState
        {
            get
            {
                return this.referringState;
            }
            set
            {
                this.referringState = value;
                this.RaisePropertyChanged("ReferringState");
            }
        }

        public string ReferringZip
        {
            get
            {
                return this.referringZip;
            }
            set
            {
                this.referringZip = value;
                this.RaisePropertyChanged("ReferringZip");
            }
        }

        public string ReferringLatitude
        {
            get
            {
                return this.referringLatitude;
            }
            set
            {
                this.referringLatitude = value;
                this.RaisePropertyChanged("ReferringLatitude");
            }
        }

        public string ReferringLongitude
        {
            get
            {
                return this.referringLongitude;
            }
            set
            {
                this.referringLongitude = value;
                this.RaisePropertyChanged("ReferringLongitude");
            }
        }

        public string ReferringLatitudeLongitude
        {
            get
            {
                return this.referringLatitudeLongitude;
            }
            set
            {
                // Like the referring pair, this combined text is only replaced when assigned
                // directly.
                this.referringLatitudeLongitude = value;
                this.RaisePropertyChanged("ReferringLatitudeLongitude");
            }
        }

        public string ReferringGrid
        {
            get
            {
                return this.referringGrid;
            }
            set
            {
                this.referringGrid = value;
                this.RaisePropertyChanged("ReferringGrid");
            }
        }

        public decimal ReferenceType
        {
            get
            {
                return this.referenceType;
            }
            set
            {
                this.referenceType = value;
                this.RaisePropertyChanged("ReferenceType");
            }
        }

        public decimal ReferenceId
        {
            get
            {
                return this.referenceId;
            }
            set
            {
                this.referenceId = value;
                this.RaisePropertyChanged("ReferenceId");
            }
        }

        public decimal ReferenceMode
        {
            get
            {
                return this.referenceMode;
            }
            set
            {
                this.referenceMode = value;
                this.RaisePropertyChanged("ReferenceMode");
            }
        }

        public decimal ReceivedId
        {
            get
            {
                return this.receivedId;
            }
            set
            {
                this.receivedId = value;
                this.RaisePropertyChanged("ReceivedId");
            }
        }

        public string ReceivingName
        {
            get
            {
                return this.receivingName;
            }
            set
            {
                this.receivingName = value;
                this.RaisePropertyChanged("ReceivingName");
            }
        }

        public string ReceivingAddress
        {
            get
            {
                return this.receivingAddress;
            }
            set
            {
                this.receivingAddress = value;
                this.RaisePropertyChanged("ReceivingAddress");
            }
        }

        public string ReceivingCity
        {
            get
            {
                return this.receivingCity;
            }
            set
            {
                this.receivingCity = value;
                this.RaisePropertyChanged("ReceivingCity");
            }
        }

        public string ReceivingState
        {
            get
            {
                return this.receivingState;
            }
            set
            {
                this.receivingState = value;
                this.RaisePropertyChanged("ReceivingState");
            }
        }

        public string ReceivingZip
        {
            get
            {
                return this.receivingZip;
            }
            set
            {
                this.receivingZip = value;
                this.RaisePropertyChanged("ReceivingZip");
            }
        }

        public string ReceivingLatitude
        {
            get
            {
                return this.receivingLatitude;
            }
            set
            {
                this.receivingLatitude = value;
                this.RaisePropertyChanged("ReceivingLatitude");
            }
        }

        public string ReceivingLongitude
        {
            get
            {
                return this.receivingLongitude;
            }
            set
            {
                this.receivingLongitude = value;
                this.RaisePropertyChanged("ReceivingLongitude");
            }
        }

        public string ReceivingLatitudeLongitude
        {
            get
            {
                return this.receivingLatitudeLongitude;
            }
            set
            {
                this.receivingLatitudeLongitude = value;
                // ReceivingLatitudeLongitude is also separate from ReceivingLatitude and
                // ReceivingLongitude and is not rebuilt when either changes.
                this.RaisePropertyChanged("ReceivingLatitudeLongitude");
            }
        }

        public decimal ReceivedMode
        {
            get
            {
                return this.receivedMode;
            }
            set
            {
                this.receivedMode = value;
                this.RaisePropertyChanged("ReceivedMode");
            }
        }

        public decimal ReceivedType
        {
            get
            {
                return this.receivedType;
            }
            set
            {
                this.receivedType = value;
                this.RaisePropertyChanged("ReceivedType");
            }
        }

        public object PatientFirstName
        {
            get
            {
                return this.patientFirstName;
            }
            set
            {
                this.patientFirstName = value;
                this.RaisePropertyChanged("PatientFirstName");
            }
        }

        public object PatientLastName
        {
            get
            {
                return this.patientLastName;
            }
            set
            {
                this.patientLastName = value;
                this.RaisePropertyChanged("PatientLastName");
            }
        }

        public object PatientAddress
        {
            get
            {
                return this.patientAddress;
            }
            set
            {
                this.patientAddress = value;
                this.RaisePropertyChanged("PatientAddress");
            }
        }

        public object PatientCity
        {
            get
            {
                return this.patientCity;
            }
            set
            {
                this.patientCity = value;
                this.RaisePropertyChanged("PatientCity");
            }
        }

        public object PatientState
        {
            get
            {
                return this.patientState;
            }
            set
            {
                this.patientState = value;
                this.RaisePropertyChanged("PatientState");
            }
        }

        public object PatientZip
        {
            get
            {
                return this.patientZip;
            }
            set
            {
                this.patientZip = value;
                this.RaisePropertyChanged("PatientZip");
            }
        }

        /// <summary>
        /// PatientAge is an object, so a number and a text age are both accepted. Comparing ages
        /// needs a conversion by the caller.
        /// </summary>
        public object PatientAge
        {
            get
            {
                return this.patientAge;
            }
            set
            {
                this.patientAge = value;
                this.RaisePropertyChanged("PatientAge");
            }
        }

        public string PatientAgeType
        {
            get
            {
                return this.patientAgeType;
            }
            set
            {
                this.patientAgeType = value;
                this.RaisePropertyChanged("PatientAgeType");
            }
        }

        public string PatientAgeWithType
        {
            get
            {
                return this.patientAgeWithType;
            }
            set
            {
                this.patientAgeWithType = value;
                this.RaisePropertyChanged("PatientAgeWithType");
            }
        }

        /// <summary>
        /// PatientDob is an object rather than a DateTime?, so any date arithmetic on it first
        /// needs a type check and a conversion.
        /// </summary>
        public object PatientDob
        {
            get
            {
                return this.patientDob;
            }
            set
            {
                this.patientDob = value;
                this.RaisePropertyChanged("PatientDob");
            }
        }

        /// <summary>
        /// PatientSSN is stored as given, with no format check or masking in this class.
        /// </summary>
        public string PatientSSN
        {
            get
            {
                return this.patientSSN;
            }
            set
            {
                this.patientSSN = value;
                this.RaisePropertyChanged("PatientSSN");
            }
        }

        /// <summary>
        /// Comments is free text that stays null until set; an empty string and null are kept as
        /// distinct values.
        /// </summary>
        public string Comments
        {
            get
            {
                return this.comments;
            }
            set
            {
                this.comments = value;
                this.RaisePropertyChanged("Comments");
            }
        }

        public DateTime? DtCustom1
        {
            get
            {
                return this.dtCustom1;
            }
            set
            {
                this.dtCustom1 = value;
                this.RaisePropertyChanged("DtCustom1");
            }
        }

        public DateTime? DtCustom2
        {
            get
            {
                return this.dtCustom2;
            }
            set
            {
                this.dtCustom2 = value;
                this.RaisePropertyChanged("DtCustom2");
            }
        }

        public DateTime? DtCustom3
        {
            get
            {
                return this.dtCustom3;
            }
            set
            {
                this.dtCustom3 = value;
                this.RaisePropertyChanged("DtCustom3");
            }
        }

        public DateTime? DtCustom4
        {
            get
            {
                return this.dtCustom4;
            }
            set
            {
                this.dtCustom4 = value;
                this.RaisePropertyChanged("DtCustom4");
            }
        }

        public DateTime? DtFirstResp
        {
            get
            {
                return this.dtFirstResp;
            }
            set
            {
                this.dtFirstResp = value;
                this.RaisePropertyChanged("DtFirstResp");
            }
        }

        public DateTime? DtInjury
        {
            get
            {
                return this.dtInjury;
            }
            set
            {
                this.dtInjury = value;
                this.RaisePropertyChanged("DtInjury");
            }
        }

        public DateTime? DtInquarters
        {
            get
            {
                return this.dtInquarters;
            }
            set
            {
                this.dtInquarters = value;
                this.RaisePropertyChanged("DtInquarters");
            }
        }

        public DateTime? DtLvbed
        {
            get
            {
                return this.dtLvbed;
            }
            set
            {
                this.dtLvbed = value;
                this.RaisePropertyChanged("DtLvbed");
            }
        }

        public DateTime? DtNotified
        {
            get
            {
                return this.dtNotified;
            }
            set
            {
                this.dtNotified = value;
                this.RaisePropertyChanged("DtNotified");
            }
        }

        public DateTime? DtStandby
        {
            get
            {
                return this.dtStandby;
            }
            set
            {
                this.dtStandby = value;
                this.RaisePropertyChanged("DtStandby");
            }
        }

        public DateTime? DtTxCare
        {
            get
            {
                return this.dtTxCare;
            }
            set
            {
                this.dtTxCare = value;
                this.RaisePropertyChanged("DtTxCare");
            }
        }

        /// <summary>
        /// EmdCard is a plain string with no lookup or link to CategoryId or ResponseCodeId.
        /// </summary>
        public string EmdCard
        {
            get
            {
                return this.emdCard;
            }
            set
            {
                this.emdCard = value;
                this.RaisePropertyChanged("EmdCard");
            }
        }

        public decimal Ifr
        {
            get
            {
                return this.ifr;
            }
            set
            {
                this.ifr = value;
                this.RaisePropertyChanged("Ifr");
            }
        }

        public decimal Ih
        {
            get
            {
                return this.ih;
            }
            set
            {
                this.ih = value;
                this.RaisePropertyChanged("Ih");
            }
        }

        public decimal Sched
        {
            get
            {
                return this.sched;
            }
            set
            {
                this.sched = value;
                this.RaisePropertyChanged("Sched");
            }
        }

        /// <summary>
        /// Local_id is a string, separate from the decimal ids above and from DispatchId.
        /// </summary>
        public string Local_id
        {
            get
            {
                return this.local_id;
            }
            set
            {
                this.local_id = value;
                this.RaisePropertyChanged("Local_id");
            }
        }

        public decimal? Lpm
        {
            get
            {
                return this.lpm;
            }
            set
            {
                this.lpm = value;
                this.RaisePropertyChanged("Lpm");
            }
        }

        public decimal? Lpm_atrec
        {
            get
            {
                return this.lpm_atrec;
            }
            set
            {
                this.lpm_atrec = value;
                this.RaisePropertyChanged("Lpm_atrec");
            }
        }

        public decimal? Lpm_atref
        {
            get
            {
                return this.lpm_atref;
            }
            set
            {
                this.lpm_atref = value;
                this.RaisePropertyChanged("Lpm_atref");
            }
        }

        public decimal? Lpm_end
        {
            get
            {
                return this.lpm_end;
            }
            set
            {
                this.lpm_end = value;
                this.RaisePropertyChanged("Lpm_end");
            }
        }

        public decimal? Lpm_start
        {
            get
            {
                return this.lpm_start;
            }
            set
            {
                this.lpm_start = value;
                this.RaisePropertyChanged("Lpm_start");
            }
        }

        public decimal? Lpm_tot
        {
            get
            {
                return this.lpm_tot;
            }
            set
            {
                // Assigning Lpm_tot does not recompute or check it against the other Lpm values.
                this.lpm_tot = value;
                this.RaisePropertyChanged("Lpm_tot");
            }
        }

        public string RefMD
        {
            get
            {
                return this.refMD;
            }
            set
            {
                this.refMD = value;
                this.RaisePropertyChanged("RefMD");
            }
        }

        public string Refmd_name
        {
            get
            {
                return this.refmd_name;
            }
            set
            {
                this.refmd_name = value;
                this.RaisePropertyChanged("Refmd_name");
            }
        }

        public string Tail_number
        {
            get
            {
                return this.tail_number;
            }
            set
            {
                // Tail_number is stored as given, with no format or length check.
                this.tail_number = value;
                this.RaisePropertyChanged("Tail_number");
            }
        }

        public string Gps_lat
        {
            get
            {
                return this.gps_lat;
            }
            set
            {
                this.gps_lat = value;
                this.RaisePropertyChanged("Gps_lat");
            }
        }

        public string Gps_lon
        {
            get
            {
                return this.gps_lon;
            }
            set
            {
                this.gps_lon = value;
                this.RaisePropertyChanged("Gps_lon");
            }
        }

        public string SelectedTab
        {
            get
            {
                return this.selectedTab;
            }
            set
            {
                // Because no old and new values are compared, setting the same tab again still
                // raises the notice.
                this.selectedTab = value;
                this.RaisePropertyChanged("SelectedTab");
            }
        }

        public string Triage
        {
            get
            {
                return this.triage;
            }
            set
            {
                // Triage is stored as free text; no set of allowed values is enforced here.
                this.triage = value;
                this.RaisePropertyChanged("Triage");
            }
        }

        #endregion
    }
}
