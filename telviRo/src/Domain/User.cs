/*
 * Holds a user who may sign in as a bindable record: each stored property raises a notification
 * under its own name when set, and FullName is computed on each read from FirstName and LastName
 * rather than stored.
 */
using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// A user who may sign in on this unit.
    /// </summary>
    public class User : Model
    {
        #region Fields

        private string firstName;
        private string lastName;
        private string password;
        private string userName;
        private decimal userId;
        /// <summary>
        /// IsAdmin defaults to false, so a user built without setting it has no admin flag.
        /// </summary>
        private bool isAdmin;

        #endregion

        #region Properties

        public string FirstName
        {
            get
            {
                return this.firstName;
            }
            set
            {
                this.firstName = value;
                this.RaisePropertyChanged("FirstName");
            }
        }

        public string LastName
        {
            get
            {
                return this.lastName;
            }
            set
            {
                this.lastName = value;
                this.RaisePropertyChanged("LastName");
            }
        }

        public string Password
        {
            get
            {
                return this.password;
            }
            set
            {
                this.password = value;
                this.RaisePropertyChanged("Password");
            }
        }

        public string UserName
        {
            get
            {
                return this.userName;
            }
            set
            {
                this.userName = value;
                this.RaisePropertyChanged("UserName");
            }
        }

        public decimal UserId
        {
            get
            {
                return this.userId;
            }
            set
            {
                this.userId = value;
                this.RaisePropertyChanged("UserId");
            }
        }

        public bool IsAdmin
        {
            get
            {
                return this.isAdmin;
            }
            set
            {
                this.isAdmin = value;
                this.RaisePropertyChanged("IsAdmin");
            }
        }

        #endregion

        #region Computed Properties

        /// <summary>
        /// First and last name.
        /// </summary>
        public string FullName
        {
            // Format then Trim drops a missing half: FirstName "Ann" with LastName null gives "Ann
            // " and then "Ann"; both null give " " and then the empty string. The FirstName and
            // LastName setters raise notifications only under their own names, so a binding to
            // FullName is not told when either changes.
            get { return string.Format("{0} {1}", this.FirstName, this.LastName).Trim(); }
        }

        #endregion
    }
}
