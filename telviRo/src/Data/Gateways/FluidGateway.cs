using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using telviRo.Data.Gateways.Interfaces;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Data.SqlCE;

namespace telviRo.Data.Gateways
{
    /// <summary>
    /// Fluid Gateway This will all the fluid event data.
    /// </summary>
    public class FluidGateway : IFluidGateway
    {
        private IDatabase database;

        /// <summary>
        /// Initializes a new instance of the <see cref="FluidGateway" /> class.
        /// </summary>
        /// <param name="database"></param>
        internal FluidGateway(IDatabase database)
        {
            this.database = database;
        }

        /// <summary>
        /// Gets the fluids output collection.
        /// </summary>
        /// <param name="cmdfacId">The CMDFAC_ID.</param>
        /// <returns></returns>
        public IEnumerable<Fluid> GetFluidsOutputCollection(decimal? cmdfacId)
        {
            // The query runs and is fully read into an array inside the tracer scope, so the
            // caller gets no deferred reader.
            using (new Tracer("FluidGateway-GetFluidsOutputCollection"))
            {
                // Only visible output fluids are returned: INTAKE_OUTPUT = 2 marks output and
                // HIDDEN = 1 rows are skipped. A null cmdfacId becomes a NULL parameter, and
                // CMDFAC_ID = NULL matches no row, so the result is then empty.
                return database.CreateCommand("SELECT ID,NAME,UNIT FROM TB_FLUIDS WHERE HIDDEN <> 1 and CMDFAC_ID = @CMDFACID and INTAKE_OUTPUT = 2")
                    .AddParameter("@CMDFACID", SqlDbType.Decimal, cmdfacId).AsResult(p => new Fluid
                    {
                        Id = p.GetValue<decimal>(0),
                        Name = p.GetValue<string>(1),
                        Unit = p.GetValue<string>(2)
                    }).ToArray();
            }
        }

        /// <summary>
        /// Gets the fluids intake collection.
        /// </summary>
        /// <param name="cmdfacId">The CMDFAC_ID.</param>
        /// <returns></returns>
        public IEnumerable<Fluid> GetFluidsIntakeCollection(decimal? cmdfacId)
        {
            using (new Tracer("FluidGateway-GetFluidsIntakeCollection"))
            {
                // Intake is INTAKE_OUTPUT = 1; apart from that flag this must stay the same filter
                // as the output query, including the HIDDEN <> 1 check.
                return database.CreateCommand("SELECT ID,NAME,UNIT FROM TB_FLUIDS WHERE HIDDEN <> 1 and CMDFAC_ID = @CMDFACID and INTAKE_OUTPUT = 1")
                   .AddParameter("@CMDFACID", SqlDbType.Decimal, cmdfacId).AsResult(p => new Fluid
                   {
                       Id = p.GetValue<decimal>(0),
                       Name = p.GetValue<string>(1),
                       Unit = p.GetValue<string>(2)
                   }).ToArray();
            }
        }
    }
}
