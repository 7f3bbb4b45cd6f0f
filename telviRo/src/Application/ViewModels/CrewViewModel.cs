/*
 * Holds the editable state of four crew slots, each with its own list of selectable users, a
 * chosen user, preceptor and student flags, a chosen role and a certificate text, plus an
 * other-crew text and visibility flags for the view. Each settable property except the four role
 * lists stores its value and then passes its own name to RaisePropertyChanged. The constructor
 * registers one delegate per selected-user property with DataErrorSupport. These delegates return
 * no error text; they stop one user object from sitting in two slots by clearing the other slots.
 * The lists, flags and command are supplied from outside.
 */
using telviRo.Domain;
using System.Collections.Generic;
using System.Windows.Input;

namespace telviRo.Application.ViewModels
{
    public class CrewViewModel : BaseViewModel
    {
        /// <summary>
        /// Candidate users for each slot. Each slot has its own list, so the four lists may or may
        /// not share LookupValue instances, and that decides whether the duplicate check below can
        /// match anything.
        /// </summary>
        private IEnumerable<LookupValue> crew1Users;
        private IEnumerable<LookupValue> crew2Users;
        private IEnumerable<LookupValue> crew3Users;
        private IEnumerable<LookupValue> crew4Users;
        /// <summary>
        /// The chosen user for each slot, null when the slot is empty; the validators compare these
        /// four by reference.
        /// </summary>
        private LookupValue selectedCrew1User;
        private LookupValue selectedCrew2User;
        private LookupValue selectedCrew3User;
        private LookupValue selectedCrew4User;
        /// <summary>
        /// Preceptor and student flags for each slot; nothing in this class ties them to each other
        /// or to the chosen user.
        /// </summary>
        private bool isCheckedCrew1Preceptor;
        private bool isCheckedCrew2Preceptor;
        private bool isCheckedCrew3Preceptor;
        private bool isCheckedCrew4Preceptor;
        private bool isCheckedCrew1Student;
        private bool isCheckedCrew2Student;
        private bool isCheckedCrew3Student;
        private bool isCheckedCrew4Student;
        /// <summary>
        /// Typed object, so any value assigned here is stored without a type check.
        /// </summary>
        private object selectedCrew1Role;
        private object selectedCrew2Role;
        private object selectedCrew3Role;
        private object selectedCrew4Role;
        private string crew1Certificate;
        private string crew2Certificate;
        private string crew3Certificate;
        private string crew4Certificate;
        private string crewOther;
        /// <summary>
        /// View flags that are only stored and announced here; this class never sets them itself or
        /// derives them from the crew data.
        /// </summary>
        private bool isRoleVisible;
        private bool isMultipleCrewRole;
        private bool isSingleCrewRole;
        private bool isPSVisible;
        private ICommand clearAllCommand;

        public CrewViewModel()
        {
            // Each rule is keyed by the exact property name string, so renaming a
            // SelectedCrewNUser property without changing its string here would detach its rule.
            // The calls chain because AddValidationRule returns an object that accepts the next
            // call.
            DataErrorSupport.AddValidationRule("SelectedCrew1User", () => ValidateCrew1User()).
                AddValidationRule("SelectedCrew2User", () => ValidateCrew2User()).
                AddValidationRule("SelectedCrew3User", () => ValidateCrew3User()).
                AddValidationRule("SelectedCrew4User", () => ValidateCrew4User());
        }

        /// <summary>
        /// Replacing the whole list announces Crew1Users but does not clear SelectedCrew1User, so a
        /// selection taken from the old list stays in place.
        /// </summary>
        public IEnumerable<LookupValue> Crew1Users
        {
            get { return crew1Users; }
            set
            {
                crew1Users = value;
                RaisePropertyChanged("Crew1Users");
            }
        }

        public IEnumerable<LookupValue> Crew2Users
        {
            get { return crew2Users; }
            set
            {
                crew2Users = value;
                RaisePropertyChanged("Crew2Users");
            }
        }

        public IEnumerable<LookupValue> Crew3Users
        {
            get { return crew3Users; }
            set
            {
                crew3Users = value;
                RaisePropertyChanged("Crew3Users");
            }
        }

        public IEnumerable<LookupValue> Crew4Users
        {
            get { return crew4Users; }
            set
            {
                crew4Users = value;
                RaisePropertyChanged("Crew4Users");
            }
        }

        /// <summary>
        /// Auto-properties with no RaisePropertyChanged call, so assigning a new role list after
        /// the view has read it is not announced.
        /// </summary>
        public IEnumerable<LookupValue> Crew1Role { get; set; }

        public IEnumerable<LookupValue> Crew2Role { get; set; }

        public IEnumerable<LookupValue> Crew3Role { get; set; }

        public IEnumerable<LookupValue> Crew4Role { get; set; }

        /// <summary>
        /// This setter only stores and announces the value; duplicate clearing comes from the
        /// ValidateCrew1User delegate registered under this name.
        /// </summary>
        public LookupValue SelectedCrew1User
        {
            get { return selectedCrew1User; }
            set
            {
                selectedCrew1User = value;
                RaisePropertyChanged("SelectedCrew1User");
            }
        }

        public LookupValue SelectedCrew2User
        {
            get { return selectedCrew2User; }
            set
            {
                selectedCrew2User = value;
                RaisePropertyChanged("SelectedCrew2User");
            }
        }

        public LookupValue SelectedCrew3User
        {
            get { return selectedCrew3User; }
            set
            {
                selectedCrew3User = value;
                RaisePropertyChanged("SelectedCrew3User");
            }
        }

        public LookupValue SelectedCrew4User
        {
            get { return selectedCrew4User; }
            set
            {
                selectedCrew4User = value;
                RaisePropertyChanged("SelectedCrew4User");
            }
        }

        public bool IsCheckedCrew1Preceptor
        {
            get { return isCheckedCrew1Preceptor; }
            set
            {
                isCheckedCrew1Preceptor = value;
                RaisePropertyChanged("IsCheckedCrew1Preceptor");
            }
        }

        public bool IsCheckedCrew2Preceptor
        {
            get { return isCheckedCrew2Preceptor; }
            set
            {
                isCheckedCrew2Preceptor = value;
                RaisePropertyChanged("IsCheckedCrew2Preceptor");
            }
        }

        public bool IsCheckedCrew3Preceptor
        {
            get { return isCheckedCrew3Preceptor; }
            set
            {
                isCheckedCrew3Preceptor = value;
                RaisePropertyChanged("IsCheckedCrew3Preceptor");
            }
        }

        public bool IsCheckedCrew4Preceptor
        {
            get { return isCheckedCrew4Preceptor; }
            set
            {
                isCheckedCrew4Preceptor = value;
                RaisePropertyChanged("IsCheckedCrew4Preceptor");
            }
        }

        public bool IsCheckedCrew1Student
        {
            get { return isCheckedCrew1Student; }
            set
            {
                isCheckedCrew1Student = value;
                RaisePropertyChanged("IsCheckedCrew1Student");
            }
        }

        public bool IsCheckedCrew2Student
        {
            get { return isCheckedCrew2Student; }
            set
            {
                isCheckedCrew2Student = value;
                RaisePropertyChanged("IsCheckedCrew2Student");
            }
        }

        public bool IsCheckedCrew3Student
        {
            get { return isCheckedCrew3Student; }
            set
            {
                isCheckedCrew3Student = value;
                RaisePropertyChanged("IsCheckedCrew3Student");
            }
        }

        public bool IsCheckedCrew4Student
        {
            get { return isCheckedCrew4Student; }
            set
            {
                isCheckedCrew4Student = value;
                RaisePropertyChanged("IsCheckedCrew4Student");
            }
        }

        public string Crew1Certificate
        {
            get { return crew1Certificate; }
            set
            {
                crew1Certificate = value;
                RaisePropertyChanged("Crew1Certificate");
            }
        }

        public string Crew2Certificate
        {
            get { return crew2Certificate; }
            set
            {
                crew2Certificate = value;
                RaisePropertyChanged("Crew2Certificate");
            }
        }

        public string Crew3Certificate
        {
            get { return crew3Certificate; }
            set
            {
                crew3Certificate = value;
                RaisePropertyChanged("Crew3Certificate");
            }
        }

        public string Crew4Certificate
        {
            get { return crew4Certificate; }
            set
            {
                crew4Certificate = value;
                RaisePropertyChanged("Crew4Certificate");
            }
        }

        public string CrewOther
        {
            get { return crewOther; }
            set
            {
                crewOther = value;
                RaisePropertyChanged("CrewOther");
            }
        }

        /// <summary>
        /// Stores whatever object is assigned, including null, and announces it; no rule checks it
        /// against the other slots' roles.
        /// </summary>
        public object SelectedCrew1Role
        {
            get { return selectedCrew1Role; }
            set
            {
                selectedCrew1Role = value;
                RaisePropertyChanged("SelectedCrew1Role");
            }
        }

        public object SelectedCrew2Role
        {
            get { return selectedCrew2Role; }
            set
            {
                selectedCrew2Role = value;
                RaisePropertyChanged("SelectedCrew2Role");
            }
        }

        public object SelectedCrew3Role
        {
            get { return selectedCrew3Role; }
            set
            {
                selectedCrew3Role = value;
                RaisePropertyChanged("SelectedCrew3Role");
            }
        }

        public object SelectedCrew4Role
        {
            get { return selectedCrew4Role; }
            set
            {
                selectedCrew4Role = value;
                RaisePropertyChanged("SelectedCrew4Role");
            }
        }

        /// <summary>
        /// The command object is assigned from outside and this class defines no clear-all
        /// behaviour itself; its setter announces the replacement.
        /// </summary>
        public ICommand ClearAllCommand
        {
            get { return clearAllCommand; }
            set
            {
                clearAllCommand = value;
                RaisePropertyChanged("ClearAllCommand");
            }
        }

        public bool IsRoleVisible
        {
            get { return isRoleVisible; }
            set
            {
                isRoleVisible = value;
                RaisePropertyChanged("IsRoleVisible");
            }
        }

        /// <summary>
        /// IsSingleCrewRole and IsMultipleCrewRole are independent booleans that the class never
        /// links, so both can end up true or both false if only one is set.
        /// </summary>
        public bool IsSingleCrewRole
        {
            get { return isSingleCrewRole; }
            set
            {
                isSingleCrewRole = value;
                RaisePropertyChanged("IsSingleCrewRole");
            }
        }

        public bool IsMultipleCrewRole
        {
            get { return isMultipleCrewRole; }
            set
            {
                isMultipleCrewRole = value;
                RaisePropertyChanged("IsMultipleCrewRole");
            }
        }

        public bool IsPSVisible
        {
            get { return isPSVisible; }
            set
            {
                isPSVisible = value;
                RaisePropertyChanged("IsPSVisible");
            }
        }

        /// <summary>
        /// Runs for SelectedCrew1User and clears any of slots 2 to 4 that hold the very same
        /// LookupValue object, so the slot just chosen keeps the user. It returns string.Empty on
        /// every path, so it never reports a validation message. For example, if one instance A is
        /// in slots 1 and 3, this leaves slot 1 as A and sets slot 3 to null through its setter,
        /// which raises its own notification.
        /// </summary>
        private string ValidateCrew1User()
        {
            // Needed because ReferenceEquals(null, null) is true. Without this return, an empty
            // slot 1 would match every other empty slot and reassign null to each, raising
            // needless notifications.
            if (SelectedCrew1User == null)
            {
                return string.Empty;
            }
            // This is a reference comparison only. Two distinct LookupValue objects describing the
            // same user are not detected, so duplicates are caught only when the slots' lists
            // share instances.
            if (ReferenceEquals(SelectedCrew1User, SelectedCrew2User))
            {
                // Assigning through the property rather than the field raises the
                // SelectedCrew2User notification, so the cleared slot is announced like any other
                // change.
                SelectedCrew2User = null;
            }
            if (ReferenceEquals(SelectedCrew1User, SelectedCrew3User))
            {
                SelectedCrew3User = null;
            }
            if (ReferenceEquals(SelectedCrew1User, SelectedCrew4User))
            {
                SelectedCrew4User = null;
            }
            return string.Empty;
        }

        /// <summary>
        /// Follows the same pattern as ValidateCrew1User from slot 2's side: slot 2 keeps the user,
        /// and slots 1, 3 and 4 are cleared if they hold the same object.
        /// </summary>
        private string ValidateCrew2User()
        {
            if (SelectedCrew2User == null)
            {
                return string.Empty;
            }
            if (ReferenceEquals(SelectedCrew2User, SelectedCrew1User))
            {
                SelectedCrew1User = null;
            }
            if (ReferenceEquals(SelectedCrew2User, SelectedCrew3User))
            {
                SelectedCrew3User = null;
            }
            if (ReferenceEquals(SelectedCrew2User, SelectedCrew4User))
            {
                SelectedCrew4User = null;
            }
            return string.Empty;
        }

        /// <summary>
        /// Mirrors the slot 1 rule for slot 3, clearing slots 1, 2 and 4 on a reference match.
        /// </summary>
        private string ValidateCrew3User()
        {
            if (SelectedCrew3User == null)
            {
                return string.Empty;
            }
            if (ReferenceEquals(SelectedCrew3User, SelectedCrew1User))
            {
                SelectedCrew1User = null;
            }
            if (ReferenceEquals(SelectedCrew3User, SelectedCrew2User))
            {
                SelectedCrew2User = null;
            }
            if (ReferenceEquals(SelectedCrew3User, SelectedCrew4User))
            {
                SelectedCrew4User = null;
            }
            return string.Empty;
        }

        /// <summary>
        /// Mirrors the slot 1 rule for slot 4, clearing slots 1, 2 and 3. If a user sits in several
        /// slots, whichever slot's rule runs keeps it.
        /// </summary>
        private string ValidateCrew4User()
        {
            if (SelectedCrew4User == null)
            {
                return string.Empty;
            }
            if (ReferenceEquals(SelectedCrew4User, SelectedCrew1User))
            {
                SelectedCrew1User = null;
            }
            if (ReferenceEquals(SelectedCrew4User, SelectedCrew2User))
            {
                SelectedCrew2User = null;
            }
            if (ReferenceEquals(SelectedCrew4User, SelectedCrew3User))
            {
                SelectedCrew3User = null;
            }
            return string.Empty;
        }
    }
}
