/*
 * Holds the unit settings choices: unit, base, unit type, shift and four crew seats, each picked
 * from its own list. Every selection raises a change notification. The constructor registers a
 * validation rule for each crew seat. Whichever seat's rule runs clears any other seat holding the
 * same user, compared with ==, so one user cannot sit in two seats. The rules never report an
 * error; they only correct the other selections.
 */
using telviRo.Domain;
using telviRo.Framework;
using System.Collections.Generic;
using System.Windows.Input;

namespace telviRo.Application.ViewModels
{
    public class UnitSettingsViewModel : ViewModel
    {
        #region Member Variables
        private LookupValue selectedUnit;

        private LookupValue selectedBase;

        private LookupValue selectedUnitType;

        private LookupValue selectedShift;

        private LookupValue selectedCrew1User;

        private LookupValue selectedCrew2User;

        private LookupValue selectedCrew3User;

        private LookupValue selectedCrew4User;

        #endregion

        #region Constructor
        /// <summary>
        /// Rules are keyed by the exact property name strings, which must match the names passed to
        /// RaisePropertyChanged below.
        /// </summary>
        public UnitSettingsViewModel()
        {
            this.DataErrorSupport.AddValidationRule("SelectedCrew1User", this.ValidateCrew1User);
            this.DataErrorSupport.AddValidationRule("SelectedCrew2User", this.ValidateCrew2User);
            this.DataErrorSupport.AddValidationRule("SelectedCrew3User", this.ValidateCrew3User);
            this.DataErrorSupport.AddValidationRule("SelectedCrew4User", this.ValidateCrew4User);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The option lists are plain auto-properties without notification, so they should be set
        /// before the view binds to them.
        /// </summary>
        public IEnumerable<LookupValue> Units { get; set; }

        public IEnumerable<LookupValue> Bases { get; set; }

        public IEnumerable<LookupValue> UnitTypes { get; set; }

        public IEnumerable<LookupValue> Shifts { get; set; }

        public IEnumerable<LookupValue> Crew1Users { get; set; }

        public IEnumerable<LookupValue> Crew2Users { get; set; }

        public IEnumerable<LookupValue> Crew3Users { get; set; }

        public IEnumerable<LookupValue> Crew4Users { get; set; }

        /// <summary>
        /// Unit, base, unit type and shift selections have no validation rule; only the four crew
        /// seats are checked.
        /// </summary>
        public LookupValue SelectedUnit
        {
            get
            {
                return this.selectedUnit;
            }

            set
            {
                this.selectedUnit = value;
                this.RaisePropertyChanged("SelectedUnit");
            }
        }

        public LookupValue SelectedBase
        {
            get
            {
                return this.selectedBase;
            }

            set
            {
                this.selectedBase = value;
                this.RaisePropertyChanged("SelectedBase");
            }
        }

        public LookupValue SelectedUnitType
        {
            get
            {
                return this.selectedUnitType;
            }

            set
            {
                this.selectedUnitType = value;
                this.RaisePropertyChanged("SelectedUnitType");
            }
        }

        public LookupValue SelectedShift
        {
            get
            {
                return this.selectedShift;
            }

            set
            {
                this.selectedShift = value;
                this.RaisePropertyChanged("SelectedShift");
            }
        }

        public LookupValue SelectedCrew1User
        {
            get
            {
                return this.selectedCrew1User;
            }

            set
            {
                this.selectedCrew1User = value;
                this.RaisePropertyChanged("SelectedCrew1User");
            }
        }

        public LookupValue SelectedCrew2User
        {
            get
            {
                return this.selectedCrew2User;
            }

            set
            {
                this.selectedCrew2User = value;
                this.RaisePropertyChanged("SelectedCrew2User");
            }
        }

        public LookupValue SelectedCrew3User
        {
            get
            {
                return this.selectedCrew3User;
            }

            set
            {
                this.selectedCrew3User = value;
                this.RaisePropertyChanged("SelectedCrew3User");
            }
        }

        public LookupValue SelectedCrew4User
        {
            get
            {
                return this.selectedCrew4User;
            }

            set
            {
                this.selectedCrew4User = value;
                this.RaisePropertyChanged("SelectedCrew4User");
            }
        }

        /// <summary>
        /// The clear behaviour is supplied by whoever assigns this command.
        /// </summary>
        public ICommand ClearSettingsCommand { get; set; }

        #endregion

        #region Validate
        /// <summary>
        /// For example, with seat 1 and seat 3 both holding user A, this rule clears seat 3.
        /// Clearing a seat raises its own change, and that seat's rule then returns early because
        /// its value is null.
        /// </summary>
        private string ValidateCrew1User()
        {
            // An empty seat returns at once; otherwise null would equal every other empty seat and
            // reassign them for nothing.
            if (this.SelectedCrew1User == null)
            {
                return string.Empty;
            }

            // Checking the other three seats in turn means any number of duplicates of this seat
            // are cleared in one pass.
            if (this.SelectedCrew1User == this.SelectedCrew2User)
            {
                this.SelectedCrew2User = null;
            }

            if (this.SelectedCrew1User == this.SelectedCrew3User)
            {
                this.SelectedCrew3User = null;
            }

            if (this.SelectedCrew1User == this.SelectedCrew4User)
            {
                this.SelectedCrew4User = null;
            }

            // An empty string means no error text, so the seat is never marked invalid.
            return string.Empty;
        }

        /// <summary>
        /// Mirrors ValidateCrew1User for seat 2: seat 2 keeps the user, and seats 1, 3 and 4 are
        /// cleared on a match.
        /// </summary>
        private string ValidateCrew2User()
        {
            if (this.SelectedCrew2User == null)
            {
                return string.Empty;
            }

            if (this.SelectedCrew2User == this.SelectedCrew1User)
            {
                this.SelectedCrew1User = null;
            }

            if (this.SelectedCrew2User == this.SelectedCrew3User)
            {
                this.SelectedCrew3User = null;
            }

            if (this.SelectedCrew2User == this.SelectedCrew4User)
            {
                this.SelectedCrew4User = null;
            }

            return string.Empty;
        }

        /// <summary>
        /// For seat 3: a match in seat 1, 2 or 4 is cleared, while seat 3 keeps its value.
        /// </summary>
        private string ValidateCrew3User()
        {
            if (this.SelectedCrew3User == null)
            {
                return string.Empty;
            }

            if (this.SelectedCrew3User == this.SelectedCrew1User)
            {
                this.SelectedCrew1User = null;
            }

            if (this.SelectedCrew3User == this.SelectedCrew2User)
            {
                this.SelectedCrew2User = null;
            }

            if (this.SelectedCrew3User == this.SelectedCrew4User)
            {
                this.SelectedCrew4User = null;
            }

            return string.Empty;
        }

        /// <summary>
        /// For seat 4: seats 1 to 3 are cleared on a match, so the seat that was changed always
        /// keeps the user.
        /// </summary>
        private string ValidateCrew4User()
        {
            if (this.SelectedCrew4User == null)
            {
                return string.Empty;
            }

            if (this.SelectedCrew4User == this.SelectedCrew1User)
            {
                this.SelectedCrew1User = null;
            }

            if (this.SelectedCrew4User == this.SelectedCrew2User)
            {
                this.SelectedCrew2User = null;
            }

            if (this.SelectedCrew4User == this.SelectedCrew3User)
            {
                this.SelectedCrew3User = null;
            }

            return string.Empty;
        }
        #endregion
    }
}
