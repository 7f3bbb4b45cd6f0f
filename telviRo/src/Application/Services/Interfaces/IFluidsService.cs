/*
 * Declares reads of editable fluid and PTMain rows by nullable id, a generic TableRow save and
 * lookup, and separate intake and output Fluid sequences selected by a nullable cmdfacId.
 */
using System;
using System.Collections.Generic;
using telviRo.Data.Repositories;
using telviRo.Domain;

namespace telviRo.Application.Services.Interfaces
{
    public interface IFluidsService
    {
        TableRow GetEditableFluids(Decimal? prid);
        TableRow GetEditablePTMain(Decimal? ptid);
        bool SaveFluids(TableRow row, string tableName, string criteriaColumn, string columnToBeUpdatedWithIdentity);
        TableRow GetTableRow(string tableName, Dictionary<string, dynamic> criteria);

        IEnumerable<Fluid> GetFluidsIntakeCollection(Decimal? cmdfacId);
        IEnumerable<Fluid> GetFluidsOutputCollection(Decimal? cmdfacId);

    }
}
