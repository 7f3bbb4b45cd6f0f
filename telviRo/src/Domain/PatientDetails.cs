namespace telviRo.Domain
{
    using System;

    using Application;
    using Framework;

    /// <summary>
    /// Defines the <see cref="PatientDetails"/>.
    /// </summary>
    public class PatientDetails : Model
    {
        /// <summary>
        /// Defines the hospitalMCRN.
        /// </summary>
        private decimal hospitalMCRN;

        /// <summary>
        /// Defines the medicalCmdRunId.
        /// </summary>
        private decimal medicalCmdRunId;

        /// <summary>
        /// Defines the servicePatientId.
        /// </summary>
        private string servicePatientId;

        /// <summary>
        /// Defines the patientRunId.
        /// </summary>
        private string patientRunId;

        /// <summary>
        /// Defines the suffix.
        /// </summary>
        private string suffix;

        /// <summary>
        /// Defines the lastName.
        /// </summary>
        private string lastName;

        /// <summary>
        /// Defines the firstName.
        /// </summary>
        private string firstName;

        /// <summary>
        /// Defines the middleName.
        /// </summary>
        private string middleName;

        /// <summary>
        /// Defines the isNameUnknown.
        /// </summary>
        private bool isNameUnknown;

        /// <summary>
        /// Defines the address1.
        /// </summary>
        private string address1;

        /// <summary>
        /// Defines the address2.
        /// </summary>
        private string address2;

        /// <summary>
        /// Defines the city.
        /// </summary>
        private string city;

        /// <summary>
        /// Defines the state.
        /// </summary>
        private string state;

        /// <summary>
        /// Defines the zip.
        /// </summary>
        private string zip;

        /// <summary>
        /// Defines the stateZipLabel.
        /// </summary>
        private string stateZipLabel;

        /// <summary>
        /// Defines the county.
        /// </summary>
        private string county;

        /// <summary>
        /// Defines the country.
        /// </summary>
        private string country;

        /// <summary>
        /// Defines the isAddressUnknown.
        /// </summary>
        private bool isAddressUnknown;

        /// <summary>
        /// Defines the phone.
        /// </summary>
        private string phone;

        /// <summary>
        /// Defines the isInternationalAddress.
        /// </summary>
        private bool isInternationalAddress;

        /// <summary>
        /// Defines the bloodType.
        /// </summary>
        private string bloodType;

        /// <summary>
        /// Defines the sSN.
        /// </summary>
        private string sSN;

        /// <summary>
        /// Defines the dOB.
        /// </summary>
        private DateTime dOB;

        /// <summary>
        /// Defines the age.
        /// </summary>
        private Nullable<decimal> age;

        /// <summary>
        /// Defines the ageType.
        /// </summary>
        private string ageType;

        /// <summary>
        /// Defines the sex.
        /// </summary>
        private string sex;

        /// <summary>
        /// Defines the weight.
        /// </summary>
        private string weight;

        /// <summary>
        /// Defines the race.
        /// </summary>
        private string race;

        /// <summary>
        /// Defines the citizen
        /// </summary>
        private string citizen;
        /// <summary>
        /// Defines the dLState.
        /// </summary>
        private string dLState;

        /// <summary>
        /// Defines the dLNumber.
        /// </summary>
        private string dLNumber;

        /// <summary>
        /// Defines the dNR.
        /// </summary>
        private string dNR;

        /// <summary>
        /// Defines the barriersToCare.
        /// </summary>
        private string barriersToCare;

        /// <summary>
        /// Defines the driversLicense.
        /// </summary>
        private string driversLicense;

        /// <summary>
        /// Defines the dobDisplay 
        /// </summary>
        private string dobDisplay;

        /// <summary>
        /// Defines the ageDisplay
        /// </summary>
        private string ageDisplay;

        /// <summary>
        /// Defines the prid
        /// </summary>
        private Nullable<decimal> prid;

        /// <summary>
        /// Defines the ptid.
        /// </summary>
        private Nullable<decimal> ptid;

        /// <summary>
        /// Defines the parentPtid.
        /// </summary>
        private Nullable<decimal> parentPtid;

        /// <summary>
        /// Defines the relationship
        /// </summary>
        private string relationship;

        /// <summary>
        /// Defines the isPatient
        /// </summary>
        private bool isPatient;

        /// <summary>
        /// Defines the relativeId
        /// </summary>
        private int relativeId;

        /// <summary>
        /// Defines the nameUnknown
        /// </summary>
        private decimal nameUnknown;

        /// <summary>
        /// Defines the addressUnknown
        /// </summary>
        private decimal addressUnknown;

        /// <summary>
        /// Defines the internationalAddressUnknown
        /// </summary>
        private decimal internationalAddressUnknown;

        /// <summary>
        /// Defines the relatedPTID
        /// </summary>
        private decimal relatedPTID;

        /// <summary>
        /// Defines the reversedRelationship
        /// </summary>
        private decimal reversedRelationship;

        /// <summary>
        /// Defines the relatednok
        /// </summary>
        private decimal relatednok;

        /// <summary>
        /// Gets or sets the HospitalMCRN.
        /// </summary>
        public decimal HospitalMCRN
        {
            get { return this.hospitalMCRN; }
            set
            {
                this.hospitalMCRN = value;
                this.RaisePropertyChanged("HospitalMCRN");
            }
        }

        /// <summary>
        /// Gets or sets the MedicalCmdRunId.
        /// </summary>
        public decimal MedicalCmdRunId
        {
            get { return this.medicalCmdRunId; }
            set
            {
                this.medicalCmdRunId = value;
                this.RaisePropertyChanged("MedicalCmdRunId");
            }
        }

        /// <summary>
        /// Gets or sets the ServicePatientId.
        /// </summary>
        public string ServicePatientId
        {
            get { return this.servicePatientId; }
            set
            {
                this.servicePatientId = value;
                // The notification name has spaces ("Service Patient ID"), so it will not match a
                // binding to ServicePatientId.
                this.RaisePropertyChanged("Service Patient ID");
            }
        }

        /// <summary>
        /// Gets or sets the PatientRunId.
        /// </summary>
        public string PatientRunId
        {
            get { return this.patientRunId; }
            set
            {
                this.patientRunId = value;
                // The notification name has spaces ("Patient Run ID"), so it will not match a
                // binding to PatientRunId.
                this.RaisePropertyChanged("Patient Run ID");
            }
        }

        /// <summary>
        /// Gets or sets the Suffix.
        /// </summary>
        public string Suffix
        {
            get { return this.suffix; }
            set
            {
                this.suffix = value;
                // Several setters take their notification names from LookupStringDeclarations or
                // ColumnStringDeclarations, so a binding refreshes only if those constants equal
                // the property name.
                this.RaisePropertyChanged(LookupStringDeclarations.Suffix);
            }
        }

        /// <summary>
        /// Gets or sets the LastName.
        /// </summary>
        public string LastName
        {
            get { return this.lastName; }
            set
            {
                this.lastName = value;
                this.RaisePropertyChanged("LastName");
            }
        }

        /// <summary>
        /// Gets or sets the FirstName.
        /// </summary>
        public string FirstName
        {
            get { return this.firstName; }
            set
            {
                this.firstName = value;
                this.RaisePropertyChanged("FirstName");
            }
        }

        /// <summary>
        /// Gets or sets the MiddleName.
        /// </summary>
        public string MiddleName
        {
            get { return this.middleName; }
            set
            {
                this.middleName = value;
                this.RaisePropertyChanged("MiddleName");
            }
        }


        /// <summary>
        /// Gets or sets the IsNameUnknown.
        /// </summary>
        public bool IsNameUnknown
        {
            get { return this.isNameUnknown; }
            set
            {
                this.isNameUnknown = value;
                // "NameUnknown" is also raised because screens may bind to the decimal
                // NameUnknown, even though this setter does not change that field.
                this.RaisePropertyChanged("IsNameUnknown");
                this.RaisePropertyChanged("NameUnknown");
            }
        }

        /// <summary>
        /// Gets or sets the Address1.
        /// </summary>
        public string Address1
        {
            get { return this.address1; }
            set
            {
                this.address1 = value;
                this.RaisePropertyChanged("Address1");
            }
        }

        /// <summary>
        /// Gets or sets the Address2.
        /// </summary>
        public string Address2
        {
            get { return this.address2; }
            set
            {
                this.address2 = value;
                this.RaisePropertyChanged("Address2");
            }
        }

        /// <summary>
        /// Gets or sets the City.
        /// </summary>
        public string City
        {
            get { return this.city; }
            set
            {
                this.city = value;
                this.RaisePropertyChanged("City");
            }
        }

        /// <summary>
        /// Gets or sets the State.
        /// </summary>
        public string State
        {
            get { return this.state; }
            set
            {
                this.state = value;
                this.RaisePropertyChanged(LookupStringDeclarations.State);
            }
        }

        /// <summary>
        /// Gets or sets the Zip.
        /// </summary>
        public string Zip
        {
            get { return this.zip; }
            set
            {
                this.zip = value;
                this.RaisePropertyChanged("Zip");
            }
        }

        /// <summary>
        /// Gets or sets the StateZipLabel.
        /// </summary>
        public string StateZipLabel
        {
            get { return this.stateZipLabel; }
            set
            {
                this.stateZipLabel = value;
                this.RaisePropertyChanged("StateZipLabel");
            }
        }

        /// <summary>
        /// Gets or sets the County.
        /// </summary>
        public string County
        {
            get { return this.county; }
            set
            {
                this.county = value;
                this.RaisePropertyChanged("County");
            }
        }

        /// <summary>
        /// Gets or sets the Country.
        /// </summary>
        public string Country
        {
            get { return this.country; }
            set
            {
                this.country = value;
                this.RaisePropertyChanged("Country");
            }
        }


        /// <summary>
        /// Gets or sets the IsAddressUnknown.
        /// </summary>
        public bool IsAddressUnknown
        {
            get { return this.isAddressUnknown; }
            set
            {
                this.isAddressUnknown = value;
                // "AddressUnknown" is raised as well, but the decimal addressUnknown field is left
                // unchanged.
                this.RaisePropertyChanged("IsAddressUnknown");
                this.RaisePropertyChanged("AddressUnknown");
            }
        }

        /// <summary>
        /// Gets or sets the Phone.
        /// </summary>
        public string Phone
        {
            get { return this.phone; }
            set
            {
                this.phone = value;
                this.RaisePropertyChanged("Phone");
            }
        }


        /// <summary>
        /// Gets or sets the IsInternationalAddress.
        /// </summary>
        public bool IsInternationalAddress
        {
            get { return this.isInternationalAddress; }
            set
            {
                this.isInternationalAddress = value;
                // This raises "InternationalAddressUnknown", which is a separate decimal field
                // that this setter does not change.
                this.RaisePropertyChanged("IsInternationalAddress");
                this.RaisePropertyChanged("InternationalAddressUnknown");
            }
        }

        /// <summary>
        /// Gets or sets the BloodType.
        /// </summary>
        public string BloodType
        {
            get { return this.bloodType; }
            set
            {
                this.bloodType = value;
                this.RaisePropertyChanged(LookupStringDeclarations.BLOODTYPE);
            }
        }

        /// <summary>
        /// Gets or sets the SSN.
        /// </summary>
        public string SSN
        {
            get { return this.sSN; }
            set
            {
                this.sSN = value;
                this.RaisePropertyChanged("SSN");
            }
        }

        /// <summary>
        /// Gets or sets the DOB.
        /// </summary>
        public DateTime DOB
        {
            get { return this.dOB; }
            set
            {
                this.dOB = value;

                // The display text is always set first, then cleared for year 1, so
                // DateTime.MinValue, which is year 1, shows as blank instead of "01/01/0001".
                this.DOBDisplay = this.DOB.ToString("MM/dd/yyyy");

                // Any date in year 1 is blanked, not only DateTime.MinValue itself.
                if (this.dOB.Year.Equals(1))
                {
                    DOBDisplay = string.Empty;
                }

                this.RaisePropertyChanged(ColumnStringDeclarations.DOB);
                this.RaisePropertyChanged("DOBDisplay");
            }
        }

        /// <summary>
        /// Gets or sets the Age.
        /// </summary>
        public Nullable<decimal> Age
        {
            get { return this.age; }
            set
            {
                this.age = value;

                // When age is null, the helper result is overwritten with an empty string below,
                // so a null age always displays as empty whatever the helper returns.
                this.AgeDisplay = this.age.ToSafeString();

                if (this.Age == null)
                {
                    this.AgeDisplay = string.Empty;
                }

                this.RaisePropertyChanged(ColumnStringDeclarations.AGE);
                // AgeDisplay is already notified by its own setter above, so this is a second
                // notification for the same change.
                this.RaisePropertyChanged("AgeDisplay");
            }
        }

        /// <summary>
        /// Gets or sets the AgeType.
        /// </summary>
        public string AgeType
        {
            get { return this.ageType; }
            set
            {
                this.ageType = value;
                this.RaisePropertyChanged(LookupStringDeclarations.AgeType);
            }
        }

        /// <summary>
        /// Gets or sets the Sex.
        /// </summary>
        public string Sex
        {
            get { return this.sex; }
            set
            {
                this.sex = value;
                this.RaisePropertyChanged("Sex");
            }
        }

        /// <summary>
        /// Gets or sets the Weight.
        /// </summary>
        public string Weight
        {
            get { return this.weight; }
            set
            {
                this.weight = value;
                this.RaisePropertyChanged("Weight");
            }
        }


        /// <summary>
        /// Gets or sets the Race.
        /// </summary>
        public string Race
        {
            get { return this.race; }
            set
            {
                this.race = value;
                this.RaisePropertyChanged(LookupStringDeclarations.Race);
            }
        }

        /// <summary>
        /// Gets or sets the Citizen.
        /// </summary>
        public string Citizen
        {
            get { return this.citizen; }
            set
            {
                this.citizen = value;
                this.RaisePropertyChanged("Citizen");
            }
        }

        /// <summary>
        /// Gets or sets the DLState.
        /// </summary>
        public string DLState
        {
            get { return this.dLState; }
            set
            {
                this.dLState = value;
                this.RaisePropertyChanged(LookupStringDeclarations.DLState);
            }
        }

        /// <summary>
        /// Gets or sets the DLNumber.
        /// </summary>
        public string DLNumber
        {
            get { return this.dLNumber; }
            set
            {
                this.dLNumber = value;
                this.RaisePropertyChanged("DLNumber");
            }
        }

        /// <summary>
        /// Gets or sets the DNR.
        /// </summary>
        public string DNR
        {
            get { return this.dNR; }
            set
            {
                this.dNR = value;
                this.RaisePropertyChanged(LookupStringDeclarations.DNR);
            }
        }


        /// <summary>
        /// Gets or sets the BarriersToCare.
        /// </summary>
        public string BarriersToCare
        {
            get { return this.barriersToCare; }
            set
            {
                this.barriersToCare = value;
                this.RaisePropertyChanged(LookupStringDeclarations.BarriersToCare);
            }
        }

        /// <summary>
        /// Gets or sets the DriversLicense.
        /// </summary>
        public string DriversLicense
        {
            get { return this.driversLicense; }
            set
            {
                this.driversLicense = value;
                // The notification name ends in a space, so it does not match a binding to
                // DriversLicense.
                this.RaisePropertyChanged("DriversLicense ");
            }
        }

        /// <summary>
        /// Gets or sets the PTID.
        /// </summary>
        public Nullable<decimal> PTID
        {
            get { return this.ptid; }
            set
            {
                this.ptid = value;
                // PTID, PRID and ParentPtid are nullable here, so null means not yet assigned,
                // while the same identifiers are non-nullable decimals on ChartDetails and
                // DispatchDetails.
                this.RaisePropertyChanged(ColumnStringDeclarations.PTID);
            }
        }

        /// <summary>
        /// Gets or sets the ParentPtid.
        /// </summary>
        public Nullable<decimal> ParentPtid
        {
            get { return this.parentPtid; }
            set
            {
                this.parentPtid = value;
                this.RaisePropertyChanged("ParentPtid");
            }
        }

        /// <summary>
        /// Gets or sets the DOBDisplay.
        /// </summary>
        public string DOBDisplay
        {
            get { return this.dobDisplay; }
            set
            {
                this.dobDisplay = value;
                this.RaisePropertyChanged("DOBDisplay");
            }
        }

        /// <summary>
        /// Gets or sets the AgeDisplay.
        /// </summary>
        public string AgeDisplay
        {
            get { return this.ageDisplay; }
            set
            {
                this.ageDisplay = value;
                this.RaisePropertyChanged("AgeDisplay");
            }
        }

        /// <summary>
        /// Gets or sets the PRID
        /// </summary>
        public Nullable<decimal> PRID
        {
            get { return this.prid; }
            set
            {
                this.prid = value;
                this.RaisePropertyChanged(ColumnStringDeclarations.PRID);
            }
        }

        /// <summary>
        /// Gets or sets the Relationship
        /// </summary>
        public string Relationship
        {
            get { return this.relationship; }
            set
            {
                this.relationship = value;
                this.RaisePropertyChanged("Relationship");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsPatient
        /// </summary>
        public bool IsPatient
        {
            get { return this.isPatient; }
            set
            {
                this.isPatient = value;
                this.RaisePropertyChanged("IsPatient");
            }
        }

        /// <summary>
        /// Gets or sets the RelativeId
        /// </summary>
        public int RelativeId
        {
            get { return this.relativeId; }
            set
            {
                this.relativeId = value;
                this.RaisePropertyChanged("RelativeId");
            }
        }

        /// <summary>
        /// Gets or sets the NameUnknown
        /// </summary>
        public decimal NameUnknown
        {
            get { return this.nameUnknown; }
            set
            {
                this.nameUnknown = value;
                this.RaisePropertyChanged("NameUnknown");
            }
        }

        /// <summary>
        /// Gets or sets the AddressUnknown
        /// </summary>
        public decimal AddressUnknown
        {
            get { return this.addressUnknown; }
            set
            {
                this.addressUnknown = value;
                this.RaisePropertyChanged("AddressUnknown");
            }
        }

        /// <summary>
        /// Gets or sets the InternationalAddressUnknown
        /// </summary>
        public decimal InternationalAddressUnknown
        {
            get { return this.internationalAddressUnknown; }
            set
            {
                this.internationalAddressUnknown = value;
                this.RaisePropertyChanged("InternationalAddressUnknown");
            }
        }

        /// <summary>
        /// Gets or sets the RelatedPTID
        /// </summary>
        public decimal RelatedPTID
        {
            get { return this.relatedPTID; }
            set
            {
                this.relatedPTID = value;
                this.RaisePropertyChanged("RelatedPTID");
            }
        }

        /// <summary>
        /// Gets or sets the ReversedRelationship
        /// </summary>
        public decimal ReversedRelationship
        {
            get { return this.reversedRelationship; }
            set
            {
                this.reversedRelationship = value;
                this.RaisePropertyChanged("ReversedRelationship");
            }
        }

        /// <summary>
        /// Gets or sets the Relatednok
        /// </summary>
        public decimal Relatednok
        {
            get { return this.relatednok; }
            set
            {
                this.relatednok = value;
                this.RaisePropertyChanged("Relatednok");
            }
        }
    }
}
