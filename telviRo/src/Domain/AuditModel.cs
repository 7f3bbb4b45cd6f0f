/*
 * Records who made an audit entry, from which device, when, and against which chart, as six
 * properties. Each setter writes its field, then raises RaisePropertyChanged using the property
 * name as a literal, without comparing old and new values.
 */
using System;
using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// An audit entry written for a chart.
    /// </summary>
    public class AuditModel : Model
    {
        #region Fields

        /// <summary>
        /// DateTime.MinValue until assigned, since nothing here sets a default.
        /// </summary>
        private DateTime dt;
        /// <summary>
        /// Non-nullable, so an entry built without a user reads 0.
        /// </summary>
        private decimal userId;
        private string deviceId;
        /// <summary>
        /// Both nullable, so an entry may refer to neither, one or both; each starts null.
        /// </summary>
        private decimal? prid;
        private decimal? ptid;
        /// <summary>
        /// Free text; nothing here restricts its contents.
        /// </summary>
        private string template;

        #endregion

        #region Properties

        public DateTime DT
        {
            get
            {
                return this.dt;
            }
            set
            {
                this.dt = value;
                this.RaisePropertyChanged("DT");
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

        public string DeviceId
        {
            get
            {
                return this.deviceId;
            }
            set
            {
                this.deviceId = value;
                this.RaisePropertyChanged("DeviceId");
            }
        }

        public decimal? PRID
        {
            get
            {
                return this.prid;
            }
            set
            {
                this.prid = value;
                this.RaisePropertyChanged("PRID");
            }
        }

        public decimal? PTID
        {
            get
            {
                return this.ptid;
            }
            set
            {
                this.ptid = value;
                this.RaisePropertyChanged("PTID");
            }
        }

        public string Template
        {
            get
            {
                return this.template;
            }
            set
            {
                this.template = value;
                this.RaisePropertyChanged("Template");
            }
        }

        #endregion
    }
}
