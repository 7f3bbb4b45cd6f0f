/*
 * Describes one fluid by id, name and unit, and holds two TableRow references, one for before and
 * one for during the transport. Every setter stores the value and calls RaisePropertyChanged with
 * the property name.
 */
using telviRo.Data.Repositories;
using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// A fluid of the fluids grid, with its rows for before and during the transport.
    /// </summary>
    public class Fluid : Model
    {
        #region Fields

        private decimal id;
        private string name;
        private string unit;
        /// <summary>
        /// Both rows are held by reference; the setter swaps the reference, and changes made inside
        /// a TableRow do not pass through these setters, so Fluid raises no notification for them.
        /// </summary>
        private TableRow fluidsBeforeTable;
        /// <summary>
        /// Either row is null until assigned, so code reading FluidsDuringTable or
        /// FluidsBeforeTable has to allow for a missing row.
        /// </summary>
        private TableRow fluidsDuringTable;

        #endregion

        #region Properties

        public decimal Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
                this.RaisePropertyChanged("Id");
            }
        }

        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
                this.RaisePropertyChanged("Name");
            }
        }

        public string Unit
        {
            get
            {
                return this.unit;
            }
            set
            {
                this.unit = value;
                this.RaisePropertyChanged("Unit");
            }
        }

        public TableRow FluidsBeforeTable
        {
            get
            {
                return this.fluidsBeforeTable;
            }
            set
            {
                this.fluidsBeforeTable = value;
                this.RaisePropertyChanged("FluidsBeforeTable");
            }
        }

        public TableRow FluidsDuringTable
        {
            get
            {
                return this.fluidsDuringTable;
            }
            set
            {
                this.fluidsDuringTable = value;
                this.RaisePropertyChanged("FluidsDuringTable");
            }
        }

        #endregion
    }
}
