/*
 * Holds one follow-up comment with its sequence number, two nullable dates, the user and hospital
 * unit each as an id and a name, the comment text, a type and a nullable Prid. Each setter stores
 * the value and then calls RaisePropertyChanged with a fixed property name, so every assignment
 * notifies, even when the value is unchanged.
 */
using System;
using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// A follow-up comment of a chart.
    /// </summary>
    public class FollowupCommentData : Model
    {
        #region Fields

        /// <summary>
        /// Reads 0 until Seq is assigned.
        /// </summary>
        private int seq;
        /// <summary>
        /// date and commentDate are separate fields; assigning one never changes the other, and
        /// both stay null until set.
        /// </summary>
        private DateTime? date;
        /// <summary>
        /// userId and userName are stored independently, so setting the id does not fill in the
        /// name; the same holds for hospitalUnitID and hospitalUnit.
        /// </summary>
        private decimal? userId;
        private string comment;
        private string type;
        private DateTime? commentDate;
        private decimal? hospitalUnitID;
        private string userName;
        private string hospitalUnit;
        private decimal? prid;

        #endregion

        #region Properties

        public int Seq
        {
            get
            {
                return this.seq;
            }
            set
            {
                this.seq = value;
                this.RaisePropertyChanged("Seq");
            }
        }

        public DateTime? Date
        {
            get
            {
                return this.date;
            }
            set
            {
                this.date = value;
                this.RaisePropertyChanged("Date");
            }
        }

        public decimal? UserId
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

        public string Comment
        {
            get
            {
                return this.comment;
            }
            set
            {
                this.comment = value;
                this.RaisePropertyChanged("Comment");
            }
        }

        public string Type
        {
            get
            {
                return this.type;
            }
            set
            {
                this.type = value;
                this.RaisePropertyChanged("Type");
            }
        }

        public DateTime? CommentDate
        {
            get
            {
                return this.commentDate;
            }
            set
            {
                this.commentDate = value;
                this.RaisePropertyChanged("CommentDate");
            }
        }

        public decimal? HospitalUnitID
        {
            get
            {
                return this.hospitalUnitID;
            }
            set
            {
                this.hospitalUnitID = value;
                // This string is spelled "HospitalUnitID" with a capital ID, while UserId uses
                // "Id"; each string must match its own property's spelling exactly.
                this.RaisePropertyChanged("HospitalUnitID");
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

        public string HospitalUnit
        {
            get
            {
                return this.hospitalUnit;
            }
            set
            {
                this.hospitalUnit = value;
                this.RaisePropertyChanged("HospitalUnit");
            }
        }

        public decimal? Prid
        {
            get
            {
                return this.prid;
            }
            set
            {
                this.prid = value;
                // Prid is nullable here, so an unset value reads as null rather than 0.
                this.RaisePropertyChanged("Prid");
            }
        }

        #endregion
    }
}
