/*
 * Holds one Apgar row for a patient: five component strings (Pulse, Respiration, Activity,
 * Irritability, Appearance), an Apgar text and a nullable total, a patient id, an interval with
 * its display text, and a TableRow with a row id. Each setter stores its value and raises a change
 * notification under the property's name through the Model base class. No property is computed
 * from another. ApgarTotal is not summed from the components here, and DisplayInterval is not
 * derived from Interval, so each must be set on its own.
 */
using telviRo.Application;
using telviRo.Data.Repositories;
using telviRo.Framework;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
namespace telviRo.Domain
{
    public class PatientNeonatalApgar : Framework.Model
    {
        private string apgar;
        /// <summary>
        /// Null means no total has been stored, which differs from a stored total of zero.
        /// </summary>
        private decimal? apgarTotal;
        private decimal? ptid;
        /// <summary>
        /// This is the backing field for Interval and stays null until set.
        /// </summary>
        private decimal? time;
        private string displayInterval;
        private string pulse;
        private string respiration;
        private string activity;
        private string irritability;
        private string appearance;
        private TableRow patientNeonatalRow;
        /// <summary>
        /// The row id is an int that reads zero until set, and nothing here keeps it in step with
        /// PatientNeonatalRow.
        /// </summary>
        private int neonatalApgarRowId;

        /// <summary>
        /// The component scores are strings, so whatever text is assigned is stored and announced
        /// unchanged.
        /// </summary>
        public string Pulse
        {
            get
            {
                return pulse;
            }
            set
            {
                pulse = value;
                RaisePropertyChanged("Pulse");
            }
        }
        public string Respiration
        {
            get
            {
                return respiration;
            }
            set
            {
                respiration = value;
                RaisePropertyChanged("Respiration");
            }
        }
        public string Activity
        {
            get
            {
                return activity;
            }
            set
            {
                activity = value;
                RaisePropertyChanged("Activity");
            }
        }
        public string Irritability
        {
            get
            {
                return irritability;
            }
            set
            {
                irritability = value;
                RaisePropertyChanged("Irritability");
            }
        }
        public string Appearance
        {
            get
            {
                return appearance;
            }
            set
            {
                appearance = value;
                RaisePropertyChanged("Appearance");
            }
        }
        public string Apgar
        {
            get
            {
                return apgar;
            }
            set
            {
                apgar = value;
                RaisePropertyChanged("Apgar");
            }
        }

        /// <summary>
        /// Any value, including a negative number or null, is stored as given, with no range check
        /// and no sum of the five components.
        /// </summary>
        public decimal? ApgarTotal
        {
            get
            {
                return apgarTotal;
            }
            set
            {
                apgarTotal = value;
                RaisePropertyChanged("ApgarTotal");
            }
        }

        public decimal? PatientId
        {
            get
            {
                return ptid;
            }
            set
            {
                ptid = value;
                RaisePropertyChanged("PatientId");
            }
        }

        public decimal? Interval
        {
            get
            {
                return time;
            }
            set
            {
                time = value;
                RaisePropertyChanged("Interval");
            }
        }

        /// <summary>
        /// Assigning Interval does not refresh this text, so the two can disagree until both have
        /// been set.
        /// </summary>
        public string DisplayInterval
        {
            get
            {
                return displayInterval;
            }
            set
            {
                displayInterval = value;
                RaisePropertyChanged("DisplayInterval");
            }
        }

        public TableRow PatientNeonatalRow
        {
            get
            {
                return patientNeonatalRow;
            }
            set
            {
                patientNeonatalRow = value;
                RaisePropertyChanged("PatientNeonatalRow");
            }
        }

        public int NeonatalApgarRowId
        {
            get
            {
                return neonatalApgarRowId;
            }
            set
            {
                neonatalApgarRowId = value;
                RaisePropertyChanged("NeonatalApgarRowId");
            }
        }
    }
}
