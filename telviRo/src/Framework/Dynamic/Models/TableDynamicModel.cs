/*
 * Wraps a table row as a dynamic model.
 */
using System;
using System.Collections.Generic;
using telviRo.Data.Repositories;

namespace telviRo.Framework.Dynamic.Models {
    public class TableDynamicModel : DynamicModel{

		public TableDynamicModel(TableRow row) {
			// Each property reads and writes the row on every access.
			row.PropertyNames.ForEach(p => this.Property(p, 
				row.Type(p), 
				() => row[p], 
				v => row[p] = v));
		}
    }
}
