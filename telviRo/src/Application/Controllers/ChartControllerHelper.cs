/*
 * Copies dispatch data from one chart to sibling charts, steps between chart pages, uploads a
 * chart and renumbers its PRID, loads lookups from an XML configuration, and evaluates
 * data-highlight criteria. Most methods share a `tables` dictionary that maps a table name to the
 * open chart's in-memory TableRow. Bulk writes to those rows set IsStopRaiseChange around them so
 * that change notifications are held back. Shared state lives in FenveVoContext.Current: the
 * PR_MAIN snapshot, the ChartViewModels map from view model to PRID, MetadataTables and
 * ChartsPrintUploadStatus. After an upload, communicationNewEmsChartIdEvent must run before
 * chartDetails takes the new PRID, because each of its steps finds rows by the old PRID.
 */
using telviRo.Application.Services;
using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Data.Metadata;
using telviRo.Framework.Dynamic.Models;
using telviRo.Framework.Dynamic.Views;
using telviRo.Framework.Messaging;
using telviRo.Framework.Services.Interfaces;
using telviRo.Wrappers;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Forms;
using System.Xml.Linq;

namespace telviRo.Application.Controllers
{
  public static class ChartControllerHelper
  {
    /// <summary>
    /// Handles one table name from the front of the queue per call, so a caller drains the queue by
    /// calling repeatedly. Sibling charts are the PR_MAIN rows in the global snapshot that share
    /// the current chart's PARENT_PRID but have a different PRID. For each sibling, the current
    /// chart's rows of that table are copied into the sibling's rows through chartService and
    /// saved. The sibling's open window, if there is one, is then told to refresh those columns.
    /// </summary>
    internal static void UpdateDispatchInformationBasedOnParentId(
      Dictionary<string, TableRow> tables,
      IMessenger messenger,
      ref Queue<string> dispatchRelatedColumns,
      ChartDetails chartDetails,
      IChartService chartService)
    {
      string tableName = string.Empty;
      // A null or empty queue ends the call before PR_MAIN is read, so nothing is dequeued or
      // touched.
      if (dispatchRelatedColumns != null && dispatchRelatedColumns.Count > 0)
        tableName = dispatchRelatedColumns.Dequeue();
      else
        return;
      // PR_MAIN must be present in `tables`: the Dictionary indexer throws KeyNotFoundException
      // when the key is absent.
      decimal parentPrid = tables[TableStringDeclarations.PR_MAIN]["PARENT_PRID"].GetDecimal();
      // Exits when there is no parent (PARENT_PRID of 0 or less), when the table is not loaded, or
      // when there is no snapshot or no sibling. Example: current PRID 12 with parent 5, and
      // snapshot rows (12,5), (13,5), (14,7): only PRID 13 qualifies, so the loop below runs once.
      if (parentPrid <= 0M || string.IsNullOrEmpty(tableName) || !tables.ContainsKey(tableName) || chartDetails == null || FenveVoContext.Current.PrMainDataTable == null || FenveVoContext.Current.PrMainDataTable.Select().Where<DataRow>((Func<DataRow, bool>) (dr => dr[ColumnStringDeclarations.PRID].GetDecimal() != chartDetails.PRID && dr["PARENT_PRID"].GetDecimal().Equals(parentPrid))).Count<DataRow>() <= 0)
        return;
      // Re-runs the same sibling filter and handles each matching snapshot row `p`, whose PRID is
      // the target chart.
      FenveVoContext.Current.PrMainDataTable.Select().Where<DataRow>((Func<DataRow, bool>) (dr => dr[ColumnStringDeclarations.PRID].GetDecimal() != chartDetails.PRID && dr["PARENT_PRID"].GetDecimal().Equals(parentPrid))).ForEach<DataRow>((Action<DataRow>) (p =>
      {
        // Holds back change events on the current chart's row for this table while sibling data is
        // written. They are turned back on at the end of each sibling's pass.
        if (tables.ContainsKey(tableName))
          tables[tableName].IsStopRaiseChange = true;
        TableRow sourceRow;
        // Starts as null, so the window refresh at the end gets null when no branch matched or the
        // target row was missing. In the address and crew loops it ends up holding the last row
        // fetched.
        TableRow targetRow = (TableRow) null;
        if (tableName.Equals(TableStringDeclarations.PR_MAIN, StringComparison.InvariantCultureIgnoreCase))
        {
          // Loads the sibling's PR_MAIN row from the store by its PRID, not from the in-memory
          // `tables`.
          targetRow = chartService.GetTableRow(TableStringDeclarations.PR_MAIN, new Dictionary<string, object>()
          {
            {
              ColumnStringDeclarations.PRID,
              p[ColumnStringDeclarations.PRID]
            }
          });
          if (targetRow != null)
          {
            // The dispatch column list is a comma-separated constant. Line breaks are stripped and
            // empty entries dropped, so "A,\r\nB," becomes ["A","B"].
            string[] dispatchColumns = StringDeclarations.PRMAIN_DISPATCH_COLUMNNAME.Replace("\r\n", "").Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            // Copies only the dispatch columns, and never the identity, key, ownership or audit
            // columns listed here. If a column is in both lists, the avoid list wins (see
            // UpdateTableRow).
            ChartControllerHelper.UpdateTableRow(tables[TableStringDeclarations.PR_MAIN], targetRow, new string[11]
            {
              ColumnStringDeclarations.SQL_PR_MAIN_ID,
              ColumnStringDeclarations.PRID,
              ColumnStringDeclarations.PTID,
              "PARTIAL_CHART",
              "PARENT_PRID",
              "EVTEZA_PRID",
              "CREATED_WHEN",
              "CREATED_BY",
              "SERVICE_ID",
              "CMDFAC_ID",
              "REGION_ID"
            }, dispatchColumns);
            // Writes the updated sibling PR_MAIN row back, passing the identity column name in
            // both key positions.
            chartService.SaveTableRow(targetRow, TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.SQL_PR_MAIN_ID, ColumnStringDeclarations.SQL_PR_MAIN_ID);
          }
        }
        else if (tableName.Equals(TableStringDeclarations.PR_ADDRESS, StringComparison.InvariantCultureIgnoreCase))
        {
          // Address rows are keyed by PRID plus REFREC, and only REFREC values 1 and 2 are copied.
          for (int index = 1; index < 3; ++index)
          {
            // The source row is read through chartService for the current PRID rather than taken
            // from `tables`.
            sourceRow = chartService.GetTableRow(TableStringDeclarations.PR_ADDRESS, new Dictionary<string, object>()
            {
              {
                ColumnStringDeclarations.PRID,
                (object) chartDetails.PRID
              },
              {
                ColumnStringDeclarations.REFREC,
                (object) index
              }
            });
            targetRow = chartService.GetTableRow(TableStringDeclarations.PR_ADDRESS, new Dictionary<string, object>()
            {
              {
                ColumnStringDeclarations.PRID,
                p[ColumnStringDeclarations.PRID]
              },
              {
                ColumnStringDeclarations.REFREC,
                (object) index
              }
            });
            if (targetRow != null)
            {
              // Copies every column except the address identity and PRID, so each sibling keeps
              // its own row identity.
              ChartControllerHelper.UpdateTableRow(sourceRow, targetRow, new string[2]
              {
                ColumnStringDeclarations.SQL_PR_ADDRESS_ID,
                ColumnStringDeclarations.PRID
              }, (string[]) null);
              // Sets REFREC and PRID back to the target's key values after the copy, so the saved
              // row stays attached to the sibling and to the same slot.
              targetRow[ColumnStringDeclarations.REFREC] = (object) index;
              targetRow[ColumnStringDeclarations.PRID] = p[ColumnStringDeclarations.PRID];
              chartService.SaveTableRow(targetRow, TableStringDeclarations.PR_ADDRESS, ColumnStringDeclarations.SQL_PR_ADDRESS_ID, ColumnStringDeclarations.SQL_PR_ADDRESS_ID);
            }
          }
        }
        else if (tableName.Equals(TableStringDeclarations.PR_CREW, StringComparison.InvariantCultureIgnoreCase))
        {
          // Crew rows are keyed by PRID plus ID, and only IDs 1 through 4 are copied.
          for (int index = 1; index < 5; ++index)
          {
            sourceRow = chartService.GetTableRow(TableStringDeclarations.PR_CREW, new Dictionary<string, object>()
            {
              {
                ColumnStringDeclarations.PRID,
                (object) chartDetails.PRID
              },
              {
                ColumnStringDeclarations.ID,
                (object) index
              }
            });
            targetRow = chartService.GetTableRow(TableStringDeclarations.PR_CREW, new Dictionary<string, object>()
            {
              {
                ColumnStringDeclarations.PRID,
                p[ColumnStringDeclarations.PRID]
              },
              {
                ColumnStringDeclarations.ID,
                (object) index
              }
            });
            if (targetRow != null)
            {
              // Same copy rule as addresses: everything except the crew identity and PRID.
              ChartControllerHelper.UpdateTableRow(sourceRow, targetRow, new string[2]
              {
                ColumnStringDeclarations.SQL_PR_CREW_ID,
                ColumnStringDeclarations.PRID
              }, (string[]) null);
              // Restores the target's ID and PRID after the copy so the save updates the sibling's
              // own crew slot.
              targetRow[ColumnStringDeclarations.ID] = (object) index;
              targetRow[ColumnStringDeclarations.PRID] = p[ColumnStringDeclarations.PRID];
              chartService.SaveTableRow(targetRow, TableStringDeclarations.PR_CREW, ColumnStringDeclarations.SQL_PR_CREW_ID, ColumnStringDeclarations.SQL_PR_CREW_ID);
            }
          }
        }
        else if (tableName.Equals(TableStringDeclarations.PR_REFREC, StringComparison.InvariantCultureIgnoreCase))
        {
          // Only one refrec row per PRID is looked up, with PRID as the only key.
          sourceRow = chartService.GetTableRow(TableStringDeclarations.PR_REFREC, new Dictionary<string, object>()
          {
            {
              ColumnStringDeclarations.PRID,
              (object) chartDetails.PRID
            }
          });
          // Copies only when the current chart has a non-blank LOCATION_CODE. A blank code leaves
          // every sibling's refrec row unchanged.
          if (!string.IsNullOrWhiteSpace(sourceRow[ColumnStringDeclarations.LOCATION_CODE].ToSafeString()))
          {
            targetRow = chartService.GetTableRow(TableStringDeclarations.PR_REFREC, new Dictionary<string, object>()
            {
              {
                ColumnStringDeclarations.PRID,
                p[ColumnStringDeclarations.PRID]
              }
            });
            if (targetRow != null)
            {
              // Only PRID is excluded here, so all other columns, including SQL_PR_REFREC_ID, are
              // taken from the source.
              ChartControllerHelper.UpdateTableRow(sourceRow, targetRow, new string[1]
              {
                ColumnStringDeclarations.PRID
              }, (string[]) null);
              // Saves the sibling's refrec row, passing SQL_PR_REFREC_ID as both key arguments.
              chartService.SaveTableRow(targetRow, TableStringDeclarations.PR_REFREC, ColumnStringDeclarations.SQL_PR_REFREC_ID, ColumnStringDeclarations.SQL_PR_REFREC_ID);
            }
          }
        }
        // ChartViewModels maps each open ChartViewModel (key) to its PRID (value). If the sibling
        // has an open window, that window gets this table's new row values.
        if (FenveVoContext.Current.ChartViewModels.Where<KeyValuePair<object, object>>((Func<KeyValuePair<object, object>, bool>) (c => c.Value.Compare(p[ColumnStringDeclarations.PRID]))).Count<KeyValuePair<object, object>>() > 0)
          (FenveVoContext.Current.ChartViewModels.Where<KeyValuePair<object, object>>((Func<KeyValuePair<object, object>, bool>) (c => c.Value.Compare(p[ColumnStringDeclarations.PRID]))).FirstOrDefault<KeyValuePair<object, object>>().Key as ChartViewModel).UpdateDispatchTableColumnsData(tableName, targetRow);
        // Turns change notifications back on for the current chart's row after this sibling is
        // done.
        if (tables.ContainsKey(tableName))
          tables[tableName].IsStopRaiseChange = false;
      }));
    }

    /// <summary>
    /// Walks the target's PropertyNames, not the source's, so columns that exist only in the source
    /// are ignored. Names are compared with ordinal, case-sensitive equality. Example: target
    /// columns ID,A,B,C with avoid [ID] and copy [A,B] copies A and B only; with copy null or
    /// empty, A, B and C are copied.
    /// </summary>
    internal static void UpdateTableRow(
      TableRow copyFrom,
      TableRow copyTo,
      string[] avoidColumns = null,
      string[] columnsToCopy = null)
    {
      // A null avoid list is treated as empty, so every column is eligible.
      avoidColumns = avoidColumns ?? new string[0];
      // A non-empty copy list switches to whitelist mode. An exclusion still wins when a name is
      // in both lists.
      if (columnsToCopy != null && ((IEnumerable<string>) columnsToCopy).Count<string>() > 0)
        copyTo.PropertyNames.ForEach<string>((Action<string>) (p =>
        {
          if (((IEnumerable<string>) avoidColumns).Where<string>((Func<string, bool>) (c => c == p)).Count<string>() != 0 || !((IEnumerable<string>) columnsToCopy).Contains<string>(p))
            return;
          copyTo[p] = copyFrom[p];
        }));
      else
        copyTo.PropertyNames.ForEach<string>((Action<string>) (p =>
        {
          if (((IEnumerable<string>) avoidColumns).Where<string>((Func<string, bool>) (c => c == p)).Count<string>() != 0)
            return;
          copyTo[p] = copyFrom[p];
        }));
    }

    /// <summary>
    /// Moves one step backward when incrementOrDecrement is "-1" and forward for any other value.
    /// It starts from the current page's index and returns the first page that is enabled, visible,
    /// visible by configuration, and not switched off by its extra property. It returns null when
    /// none is found. Crossing into another page group expands that group.
    /// </summary>
    internal static telviRo.Framework.Dynamic.Views.Page GetNextPreviousPage(
      string incrementOrDecrement,
      telviRo.Framework.Dynamic.Views.Page currentPage,
      Collection<telviRo.Framework.Dynamic.Views.Page> pageList,
      string currentPageGroup,
      ChartViewModel viewModel)
    {
      telviRo.Framework.Dynamic.Views.Page page = (telviRo.Framework.Dynamic.Views.Page) null;
      string pageGroup = string.Empty;
      // Starting at -1 means a missing current page makes a forward search begin at index 0, while
      // a backward search returns null at once.
      int loopIteration = -1;
      if (currentPage != null)
        loopIteration = pageList.IndexOf(currentPage);
      if (incrementOrDecrement.ToSafeString().Equals("-1"))
      {
        // Stops after index 0 has been checked, so going back from the first page returns null.
        while (loopIteration > 0)
        {
          --loopIteration;
          if (pageList[loopIteration].IsEnabled && pageList[loopIteration].IsVisible && pageList[loopIteration].IsVisibleByConfiguration)
          {
            bool isVisible = true;
            // A page can also be hidden by an extra property on the view model, named by its
            // VisibleCollapsedPropertyPath.
            if (!string.IsNullOrWhiteSpace(pageList[loopIteration].VisibleCollapsedPropertyPath))
            {
              // Upper-cases first and then strips the prefix, so "properties.ShowVitals" becomes
              // "SHOWVITALS" whatever the case of the prefix.
              string property = pageList[loopIteration].VisibleCollapsedPropertyPath.ToUpper().Replace("PROPERTIES.", "");
              if (!string.IsNullOrEmpty(property))
              {
                ExtraProperty extraProperty = ((IEnumerable<ExtraProperty>) viewModel.ExtraProperties).FirstOrDefault<ExtraProperty>((Func<ExtraProperty, bool>) (p => p.Name.Equal(property, StringComparison.InvariantCultureIgnoreCase)));
                // An unknown property counts as "true" and leaves the page visible. A blank
                // DefaultValue also leaves it visible. Convert.ToBoolean throws FormatException
                // for text other than true or false in any case.
                string str = extraProperty != null ? ((IEnumerable<ExtraProperty>) viewModel.ExtraProperties).FirstOrDefault<ExtraProperty>((Func<ExtraProperty, bool>) (p => p.Name.Equal(property, StringComparison.InvariantCultureIgnoreCase))).DefaultValue.ToSafeString() : "true";
                if (!string.IsNullOrWhiteSpace(str))
                  isVisible = Convert.ToBoolean(str);
              }
            }
            if (isVisible)
            {
              // The first qualifying page wins, and its group id is kept for the group-change
              // check below.
              page = pageList[loopIteration];
              pageGroup = page.PageGroupId;
              break;
            }
          }
        }
      }
      else
      {
        // Stops after the last index has been checked, so going forward from the last page returns
        // null.
        while (loopIteration < pageList.Count - 1)
        {
          ++loopIteration;
          if (pageList[loopIteration].IsEnabled && pageList[loopIteration].IsVisible && pageList[loopIteration].IsVisibleByConfiguration)
          {
            bool isVisible = true;
            if (!string.IsNullOrWhiteSpace(pageList[loopIteration].VisibleCollapsedPropertyPath))
            {
              string property = pageList[loopIteration].VisibleCollapsedPropertyPath.ToUpper().Replace("PROPERTIES.", "");
              if (!string.IsNullOrEmpty(property))
              {
                ExtraProperty extraProperty = ((IEnumerable<ExtraProperty>) viewModel.ExtraProperties).FirstOrDefault<ExtraProperty>((Func<ExtraProperty, bool>) (p => p.Name.Equal(property, StringComparison.InvariantCultureIgnoreCase)));
                string str = extraProperty != null ? ((IEnumerable<ExtraProperty>) viewModel.ExtraProperties).FirstOrDefault<ExtraProperty>((Func<ExtraProperty, bool>) (p => p.Name.Equal(property, StringComparison.InvariantCultureIgnoreCase))).DefaultValue.ToSafeString() : "true";
                if (!string.IsNullOrWhiteSpace(str))
                  isVisible = Convert.ToBoolean(str);
              }
            }
            if (isVisible)
            {
              page = pageList[loopIteration];
              pageGroup = page.PageGroupId;
              break;
            }
          }
        }
      }
      // Compares group ids with ordinal, case-sensitive equality. Nothing is expanded when no page
      // was found or the group is unchanged.
      if (page != null && !currentPageGroup.Equals(pageGroup))
      {
        // IsPageGroupChanged is true only while the expansion runs, so handlers on the view model
        // can tell a group switch from a user click.
        viewModel.IsPageGroupChanged = true;
        ChartControllerHelper.ExpandExpander(pageGroup, page.DisplayName.ToUpper(), viewModel);
        viewModel.IsPageGroupChanged = false;
      }
      return page;
    }

    /// <summary>
    /// Expands every group whose id matches pageGroups, ignoring case, and collapses all the
    /// others. With no match, every group ends up collapsed.
    /// </summary>
    internal static void ExpandExpander(
      string pageGroups,
      string strPagedisplayname,
      ChartViewModel viewModel)
    {
      viewModel.PageGroups.ForEach<telviRo.Framework.Dynamic.Views.PageGroup>((Action<telviRo.Framework.Dynamic.Views.PageGroup>) (g =>
      {
        int num = g.PageGroupId.Equals(pageGroups, StringComparison.InvariantCultureIgnoreCase) ? 1 : 0;
        g.IsExpanded = num != 0;
      }));
    }

    /// <summary>
    /// Marks the group whose id matches exactly as expanded and selected, and deselects the rest
    /// without collapsing them. It then checks every page in every group whose PageId equals
    /// pageName and unchecks all the others.
    /// </summary>
    internal static void SetSelectedPage(string pageGroup, string pageName, ChartViewModel viewModel)
    {
      viewModel.PageGroups.ForEach<telviRo.Framework.Dynamic.Views.PageGroup>((Action<telviRo.Framework.Dynamic.Views.PageGroup>) (pg =>
      {
        if (pg.PageGroupId.Equals(pageGroup))
        {
          pg.IsExpanded = true;
          pg.IsSelected = true;
        }
        else
          pg.IsSelected = false;
        pg.Pages.ForEach<telviRo.Framework.Dynamic.Views.Page>((Action<telviRo.Framework.Dynamic.Views.Page>) (p =>
        {
          int num = p.PageId.Equals(pageName) ? 1 : 0;
          p.IsChecked = num != 0;
        }));
      }));
    }

    /// <summary>
    /// Runs after the user confirms. It marks the chart as partial and saves it, closes the chart
    /// service connection, and hides the other chart windows. It then runs the upload controller
    /// synchronously and reopens the connection. If the communication layer reports a new PRID, the
    /// chart is renumbered. Failures go through the catch block, which also reopens the connection
    /// and renumbers if a new PRID arrived.
    /// </summary>
    internal static void UploadChart(
      IMessenger messenger,
      telviRo.Wrappers.Communications communication,
      IChartService iChartService,
      IMessageBoxService iMessageBoxService,
      ChartViewModel chartViewModel,
      System.Func<ChartUploadStatusController> lazyLoadChartUploadStatusController,
      ChartDetails chartDetails,
      Dictionary<string, TableRow> tables)
    {
      // If the connection cannot be opened, only the connection error message is shown at the else
      // branch.
      if (communication.OpenConnection())
      {
        try
        {
          if (iMessageBoxService.ShowYesNo(StringDeclarations.Information, "This will upload a temporary copy of Chart #" + chartDetails.ChartId.ToString() + " to the web. Do you want to continue?", CustomDialogIcon.Information) == CustomDialogResult.Yes)
          {
            // Writes PARTIAL_CHART only when it is not already 1, so an upload that is repeated
            // does not save PR_MAIN again.
            if (!tables[TableStringDeclarations.PR_MAIN]["PARTIAL_CHART"].GetDecimal().Equals(Decimal.One))
            {
              // Change notifications are held back just for the flag assignment, so setting
              // PARTIAL_CHART does not fire the row's change handling.
              tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = true;
              tables[TableStringDeclarations.PR_MAIN]["PARTIAL_CHART"] = (object) 1;
              tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = false;
              iChartService.SaveTableRow(tables[TableStringDeclarations.PR_MAIN], tables[TableStringDeclarations.PR_MAIN].TableName, tables[TableStringDeclarations.PR_MAIN].IdentityColumn, string.Empty);
            }
            // The global uploading flag is cleared again in the finally block on every path,
            // including when the user answers No.
            FenveVoContext.Current.IsChartUploading = true;
            // The chart service connection stays closed while the upload controller runs. It is
            // reopened on success and in the catch block.
            iChartService.CloseConnection();
            Cursor.Current = Cursors.WaitCursor;
            // Hides and flags every other open chart window. The one whose mapped PRID equals this
            // chart is skipped. This method does not show them again.
            FenveVoContext.Current.ChartViewModels.Keys.Cast<ChartViewModel>().ForEach<ChartViewModel>((Action<ChartViewModel>) (m =>
            {
              if (FenveVoContext.Current.ChartViewModels[(object) m].GetDecimal() == chartDetails.PRID)
                return;
              m.ShowHide(false);
              m.IsChartUploading = true;
            }));
            // Both status indicators are cleared first. Green is set only when a new PRID comes
            // back, and red is set in the catch block.
            chartViewModel.IsShowUpRed = false;
            chartViewModel.IsShowUpGreen = false;
            // The status controller is created through the supplied factory only when an upload
            // actually runs.
            ChartUploadStatusController controller = lazyLoadChartUploadStatusController();
            Exception exception = (Exception) null;
            // Upload errors come back through the ref parameter rather than being thrown. The
            // decimal PRID is truncated to int for the call.
            controller.UploadChart((int) chartDetails.PRID, FenveVoContext.Current.CurrentDatabaseName, ref exception, chartViewModel.View, null);
            if (controller != null)
            {
              // The controller is disposed as soon as the upload call returns, before any error is
              // examined.
              controller.Dispose();
              controller = (ChartUploadStatusController) null;
            }
            // Rethrowing sends the upload error to the catch block, which reopens the connection
            // and shows the message.
            if (exception != null)
              throw exception;
            iChartService.OpenConnection();
            // A positive NewPrid means the communication layer assigned a new chart id. It is
            // reset to 0 after it is applied so it cannot be applied twice.
            if (communication.NewPrid > 0)
            {
              ChartControllerHelper.communicationNewEmsChartIdEvent(messenger, iChartService, chartDetails, communication.NewPrid, tables);
              communication.NewPrid = 0;
              chartViewModel.IsShowUpGreen = true;
              new FileLogger().LogApplicationError(new Exception("Chart # " + chartDetails.PRID.ToString() + " has been partial uploaded."));
            }
          }
        }
        catch (Exception ex)
        {
          // The connection is reopened even after a failure, because renumbering below and later
          // chart work need it.
          iChartService.OpenConnection();
          // A new PRID may have been assigned before the failure, so it is still applied, and the
          // chart title is refreshed through the messenger.
          if (communication.NewPrid > 0)
          {
            ChartControllerHelper.communicationNewEmsChartIdEvent(messenger, iChartService, chartDetails, communication.NewPrid, tables);
            communication.NewPrid = 0;
            messenger.Send<object, ChartController>((object) StringDeclarations.UpdateChartTitle);
          }
          chartViewModel.IsShowUpRed = true;
          // The cursor is reset before the modal message so the user does not see a wait cursor on
          // the dialog.
          Cursor.Current = Cursors.Default;
          iMessageBoxService.ShowOk(StringDeclarations.Information, ex.Message, CustomDialogIcon.Information);
        }
        finally
        {
          Cursor.Current = Cursors.Default;
          FenveVoContext.Current.IsChartUploading = false;
        }
      }
      else
      {
        iMessageBoxService.ShowOk(StringDeclarations.Information, communication.ConnectionException.Message.ToSafeString(), CustomDialogIcon.Information);
      }
    }

    /// <summary>
    /// Renames chart PRID chartDetails.PRID (the old id) to prId in memory, in the store and in
    /// global state. Every lookup here keys on the old value, so chartDetails is changed only at
    /// the end. Example: old 120 and new 987. Each row and map entry holding 120 is moved to 987,
    /// then chartDetails becomes 987.
    /// </summary>
    private static void communicationNewEmsChartIdEvent(
      IMessenger messenger,
      IChartService iChartService,
      ChartDetails chartDetails,
      int prId,
      Dictionary<string, TableRow> tables)
    {
      // Sets both PRID and EVTEZA_PRID on PR_MAIN to the new id, with notifications held back.
      tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = true;
      tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PRID] = (object) prId;
      tables[TableStringDeclarations.PR_MAIN]["EVTEZA_PRID"] = (object) prId;
      tables[TableStringDeclarations.PR_MAIN].IsStopRaiseChange = false;
      // Updates stored PARENT_PRID references from the old id to the new one, and the next line
      // does the same in every open view model.
      iChartService.UpdateParentPrId(Convert.ToInt32(chartDetails.PRID), prId);
      FenveVoContext.Current.ChartViewModels.Keys.Cast<ChartViewModel>().ForEach<ChartViewModel>((Action<ChartViewModel>) (c => c.UpdateParentPrid(chartDetails.PRID, (decimal) prId)));
      // Every metadata table with a PRID column is updated in the store. Its in-memory row is
      // updated too when `tables` holds it under the upper-cased table name.
      FenveVoContext.Current.MetadataTables.ForEach<TableMetadata>((Action<TableMetadata>) (t =>
      {
        if (!t.Columns.Exists((Predicate<ColumnMetadata>) (c => c.ColumnName.Equals(ColumnStringDeclarations.PRID, StringComparison.InvariantCultureIgnoreCase))))
          return;
        if (tables.ContainsKey(t.TableName.ToUpper()))
        {
          tables[t.TableName.ToUpper()].IsStopRaiseChange = true;
          tables[t.TableName.ToUpper()][ColumnStringDeclarations.PRID] = (object) prId;
          tables[t.TableName.ToUpper()].IsStopRaiseChange = false;
        }
        iChartService.UpdatePrId(t.TableName.ToUpper(), (int) chartDetails.PRID, prId);
      }));
      TableRow tableRow = tables[TableStringDeclarations.PR_MAIN];
      string tableName = tableRow.TableName;
      string identityColumn = tableRow.IdentityColumn;
      // Saves PR_MAIN using the row's own table name and identity column, with an empty string in
      // the last key position.
      iChartService.SaveTableRow(tables[TableStringDeclarations.PR_MAIN], tableName, identityColumn, string.Empty);
      // Moves the print/upload status entry from the old key to the new key and keeps its value.
      // Example: {120: 2} becomes {987: 2}.
      if (FenveVoContext.Current.ChartsPrintUploadStatus.Where<KeyValuePair<int, int>>((Func<KeyValuePair<int, int>, bool>) (c => c.Key == (int) chartDetails.PRID)).Count<KeyValuePair<int, int>>() > 0)
      {
        lock (FenveVoContext.Current.ChartsPrintUploadStatus)
        {
          KeyValuePair<int, int> keyValuePair = FenveVoContext.Current.ChartsPrintUploadStatus.Where<KeyValuePair<int, int>>((Func<KeyValuePair<int, int>, bool>) (c => c.Key == (int) chartDetails.PRID)).FirstOrDefault<KeyValuePair<int, int>>();
          FenveVoContext.Current.ChartsPrintUploadStatus.Remove(keyValuePair.Key);
          FenveVoContext.Current.ChartsPrintUploadStatus[prId] = keyValuePair.Value;
        }
      }
      // ChartViewModels values are PRIDs converted with Convert.ToDecimal. The first view model
      // mapped to the old id is changed to the new id, and its key stays the same.
      if (FenveVoContext.Current.ChartViewModels.Where<KeyValuePair<object, object>>((Func<KeyValuePair<object, object>, bool>) (c => Convert.ToDecimal(c.Value) == chartDetails.PRID)).Count<KeyValuePair<object, object>>() > 0)
      {
        lock (FenveVoContext.Current.ChartViewModels)
        {
          KeyValuePair<object, object> keyValuePair = FenveVoContext.Current.ChartViewModels.Where<KeyValuePair<object, object>>((Func<KeyValuePair<object, object>, bool>) (c => Convert.ToDecimal(c.Value) == chartDetails.PRID)).FirstOrDefault<KeyValuePair<object, object>>();
          FenveVoContext.Current.ChartViewModels[keyValuePair.Key] = (object) Convert.ToDecimal(prId);
        }
      }
      // Updated last, because every step above finds rows by the old PRID.
      chartDetails.PRID = (Decimal) prId;
      chartDetails.ChartId = prId;
      // Reloads the global PR_MAIN snapshot with an empty criteria dictionary so later sibling
      // searches see the new PRID.
      FenveVoContext.Current.PrMainDataTable = iChartService.GetDataTable(TableStringDeclarations.PR_MAIN, new Dictionary<string, object>());
      FenveVoContext.Current.IsChartUploading = false;
      // Tells the patient record list and the chart window collection to refresh after the
      // renumbering.
      messenger.Send<object, PatientRecordController>((object) StringDeclarations.UpdateRecords);
      messenger.Send<object, ChartController>((object) StringDeclarations.UpdateChartWindowCollection);
    }

    /// <summary>
    /// Returns false only when all of these hold: PT_MAIN and SERVICES are loaded, communication is
    /// present, FORCE_PT_SEARCH is 1, the chart has no patient (PTID 0), and the connection is
    /// alive. Example: forced search is on, PTID is 0 and the link is up gives false. The same case
    /// with PTID 55 gives true.
    /// </summary>
    internal static bool CanNoPatientCommandEnable(
      Dictionary<string, TableRow> tables,
      Communications communication)
    {
      return !tables.ContainsKey(TableStringDeclarations.PT_MAIN) || !tables.ContainsKey(TableStringDeclarations.SERVICES) || communication == null || tables[TableStringDeclarations.SERVICES]["FORCE_PT_SEARCH"].GetDecimal() != Decimal.One || tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.PTID].GetDecimal() != 0M || !communication.IsEmsConnectionAlive;
    }

    internal static bool CanNoMessageCommandEnable(
      Decimal PRID,
      Dictionary<string, TableRow> tables)
    {
      // True only when both EVTEZA_PRID and REC_ID on PR_MAIN are positive. PR_MAIN must be
      // loaded, or the indexer throws.
      return tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.EVTEZA_PRID].GetDecimal() > 0M && tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REC_ID].GetDecimal() > 0M;
    }

    /// <summary>
    /// Adds one template entry per file, after any entries already in Templates. The display text
    /// is the name up to the first dot and the value is the full file name, so "Trauma.v2.xml"
    /// shows as "Trauma". A missing directory returns before IsTemplateHasFiles is set.
    /// </summary>
    internal static void LoadTemplateList(ChartViewModel viewModel, string path)
    {
      if (!Directory.Exists(path))
        return;
      ((IEnumerable<FileInfo>) new DirectoryInfo(path).GetFiles()).ForEach<FileInfo>((Action<FileInfo>) (f => viewModel.Templates.Add(new LookupValue()
      {
        Display = f.Name.Split('.')[0],
        Value = (object) f.Name
      })));
      // Lists the directory a second time to set the has-files flag.
      viewModel.IsTemplateHasFiles = ((IEnumerable<string>) Directory.GetFiles(path)).Count<string>() != 0;
    }

    /// <summary>
    /// Reads PageGroup ids from the configuration's lookup sections and loads each group's table
    /// lookups and value lookups. Value lookups are cached in `lookups` and published on the view
    /// model. Afterwards the care-factor list gets its other entry, OTHEREMS is refreshed, and four
    /// visibility properties are registered that read the lookup counts.
    /// </summary>
    internal static void LoadLookupsInThread(
      ChartViewModel viewModel,
      Dictionary<string, ObservableCollection<object>> lookups,
      IChartService ChartService,
      object fileContent,
      ILookupService lookupService,
      ChartDetails chartDetails)
    {
      // fileContent is converted with ToSafeString and parsed as XML. Invalid XML makes
      // XDocument.Parse throw before anything is loaded.
      XDocument configuration = XDocument.Parse(fileContent.ToSafeString());
      // Group ids come from PageGroup elements under the lookups section only. A PageGroup with no
      // PageGroupId attribute throws NullReferenceException when .Value is read.
      IEnumerable<string> pageGroupIds = configuration.Root.Elements((XName) StringDeclarations.Lookups).SelectMany<XElement, XElement>((Func<XElement, IEnumerable<XElement>>) (g => g.Elements((XName) StringDeclarations.PageGroup))).Select<XElement, string>((Func<XElement, string>) (g => g.Attribute((XName) "PageGroupId").Value));
      // The SERVICES row's PR_PERTNEG value decides whether the pertinent-table lookups are
      // loaded. Only the value 1 enables them.
      bool isPertinentApplied = Convert.ToInt32(ChartService.GetTableRow(TableStringDeclarations.SERVICES, new Dictionary<string, object>())[ColumnStringDeclarations.PR_PERTNEG]) == 1;
      // Group ids are wrapped with AsParallel before each group's definitions are built and
      // loaded.
      pageGroupIds.AsParallel<string>().ForEach<string>((Action<string>) (gp =>
      {
        // Builds this group's value-lookup definitions keyed by Name. A duplicate Name within the
        // group makes ToDictionary throw ArgumentException. A missing Query attribute gives null.
        // The boolean attributes must be text that bool.Parse accepts.
        Dictionary<string, LookupDefinition> lookupDefinitions = configuration.Root.Elements((XName) StringDeclarations.Lookups).SelectMany<XElement, XElement>((Func<XElement, IEnumerable<XElement>>) (g => g.Elements((XName) StringDeclarations.PageGroup))).Where<XElement>((Func<XElement, bool>) (c => c.Attribute((XName) "PageGroupId").Value.Equals(gp))).Elements<XElement>((XName) StringDeclarations.Page).Elements<XElement>((XName) StringDeclarations.Lookup).ToDictionary<XElement, string, LookupDefinition>((Func<XElement, string>) (l => l.Attribute((XName) StringDeclarations.Name).Value), (Func<XElement, LookupDefinition>) (e => new LookupDefinition()
        {
          Query = e.Attribute((XName) StringDeclarations.Query) == null ? (string) null : e.Attribute((XName) StringDeclarations.Query).Value,
          HasInputParameters = e.Attribute((XName) StringDeclarations.HasInputParameters) != null && bool.Parse(e.Attribute((XName) StringDeclarations.HasInputParameters).Value),
          InputParameters = e.Elements((XName) StringDeclarations.InputParameters) == null ? (Dictionary<string, string>) null : e.Elements((XName) StringDeclarations.InputParameters).Elements<XElement>((XName) StringDeclarations.InputParameter).ToDictionary<XElement, string, string>((Func<XElement, string>) (c => c.Attribute((XName) StringDeclarations.ParameterName).Value), (Func<XElement, string>) (k => k.Attribute((XName) StringDeclarations.Value).Value)),
          IsConstantLookup = e.Attribute((XName) StringDeclarations.IsConstantLookup) != null && bool.Parse(e.Attribute((XName) StringDeclarations.IsConstantLookup).Value)
        }));
        // Table definitions sit under the tables section with the same shape. Only their Query is
        // used, to fill multi-select lookups on the view model.
        configuration.Root.Elements((XName) StringDeclarations.Tables).SelectMany<XElement, XElement>((Func<XElement, IEnumerable<XElement>>) (g => g.Elements((XName) StringDeclarations.PageGroup))).Where<XElement>((Func<XElement, bool>) (c => c.Attribute((XName) "PageGroupId").Value.Equals(gp))).Elements<XElement>((XName) StringDeclarations.Page).Elements<XElement>((XName) StringDeclarations.Table).ToDictionary<XElement, string, LookupDefinition>((Func<XElement, string>) (l => l.Attribute((XName) StringDeclarations.Name).Value), (Func<XElement, LookupDefinition>) (e => new LookupDefinition()
        {
          Query = e.Attribute((XName) StringDeclarations.Query) == null ? (string) null : e.Attribute((XName) StringDeclarations.Query).Value,
          HasInputParameters = e.Attribute((XName) StringDeclarations.HasInputParameters) != null && bool.Parse(e.Attribute((XName) StringDeclarations.HasInputParameters).Value),
          InputParameters = e.Elements((XName) StringDeclarations.InputParameters) == null ? (Dictionary<string, string>) null : e.Elements((XName) StringDeclarations.InputParameters).Elements<XElement>((XName) StringDeclarations.InputParameter).ToDictionary<XElement, string, string>((Func<XElement, string>) (c => c.Attribute((XName) StringDeclarations.ParameterName).Value), (Func<XElement, string>) (k => k.Attribute((XName) StringDeclarations.Value).Value)),
          IsConstantLookup = e.Attribute((XName) StringDeclarations.IsConstantLookup) != null && bool.Parse(e.Attribute((XName) StringDeclarations.IsConstantLookup).Value)
        })).ForEach<KeyValuePair<string, LookupDefinition>>((Action<KeyValuePair<string, LookupDefinition>>) (l =>
        {
          // These five keys use the pertinent query method and are loaded only when pertinent
          // handling is on. When it is off they are skipped entirely, and the other keys go
          // through the plain table query.
          if (l.Key == "TB_NHTSA_DRUGUSE" || l.Key == "TB_PRMVI_IMPACT" || l.Key == "TB_PRMENTAL_ASSESS" || l.Key == "TB_PRNEURO_ASSESS" || l.Key == "TB_NEMSIS3_EXAM_VALUES")
          {
            if (isPertinentApplied)
              viewModel.Lookups.AddLookupsProperty(l.Key, new ObservableCollection<MultiSelectionTable>((IEnumerable<MultiSelectionTable>) lookupService.GetPertinentTableFromQuery(l.Value.Query)));
          }
          else
            viewModel.Lookups.AddLookupsProperty(l.Key, new ObservableCollection<MultiSelectionTable>((IEnumerable<MultiSelectionTable>) lookupService.GetTableFromQuery(l.Value.Query)));
        }));
        lookupDefinitions.ForEach<KeyValuePair<string, LookupDefinition>>((Action<KeyValuePair<string, LookupDefinition>>) (l =>
        {
          // A key already in the cache is neither queried again nor published to the view model
          // again in this pass.
          if (lookups.ContainsKey(l.Key))
            return;
          // Constant lookups are built in code and ignore the Query attribute. The cases below
          // cover three keys.
          if (l.Value.IsConstantLookup)
          {
            switch (l.Key)
            {
              case "SEAT_ROW_OF_PATIENT":
                // A blank entry with null value, then 1 through 50, for 51 entries in all.
                ObservableCollection<object> seatRows = new ObservableCollection<object>();
                seatRows.Add((object) new LookupValue()
                {
                  Display = "",
                  Value = (object) null
                });
                for (int row = 1; row <= 50; ++row)
                  seatRows.Add((object) new LookupValue()
                  {
                    Display = row.ToSafeString(),
                    Value = (object) row
                  });
                lookups.Add(l.Key, seatRows);
                break;
              case "IABP_AUGMENTATION":
                // A blank entry with null value, then 1 through 10, for 11 entries in all.
                ObservableCollection<object> augmentationValues = new ObservableCollection<object>();
                augmentationValues.Add((object) new LookupValue()
                {
                  Display = "",
                  Value = (object) null
                });
                for (int level = 1; level <= 10; ++level)
                  augmentationValues.Add((object) new LookupValue()
                  {
                    Display = level.ToSafeString(),
                    Value = (object) level
                  });
                lookups.Add(l.Key, augmentationValues);
                break;
              case "CARDIO_TEMP_UNIT":
                // The stored values are the chars 'C' and 'F', not strings.
                ObservableCollection<object> temperatureUnits = new ObservableCollection<object>();
                temperatureUnits.Add((object) new LookupValue()
                {
                  Display = "C",
                  Value = (object) 'C'
                });
                temperatureUnits.Add((object) new LookupValue()
                {
                  Display = "F",
                  Value = (object) 'F'
                });
                lookups.Add(l.Key, temperatureUnits);
                break;
            }
          }
          else if (l.Value.HasInputParameters)
          {
            // Copies each configured parameter. The value of "@PRID" (any case) is replaced by the
            // current chart's PRID as text. Example: {"@prid":"0","@type":"X"} with PRID 12
            // becomes {"@prid":"12","@type":"X"}.
            Dictionary<string, object> inputParameters = new Dictionary<string, object>();
            if (l.Value.InputParameters != null)
              l.Value.InputParameters.ForEach<KeyValuePair<string, string>>((Action<KeyValuePair<string, string>>) (p => inputParameters[p.Key] = (object) (p.Key.ToUpper() == "@PRID" ? chartDetails.PRID.ToString() : p.Value)));
            lookups.Add(l.Key, new ObservableCollection<object>((IEnumerable<object>) ChartService.GetLookupFromQuery(l.Value.Query, inputParameters)));
          }
          else
            lookups.Add(l.Key, new ObservableCollection<object>((IEnumerable<object>) ChartService.GetLookupFromQuery(l.Value.Query)));
          viewModel.Lookups.AddLookupsProperty(l.Key, lookups[l.Key]);
        }));
      }));
      // Needs TB_PRCARE_FACTORS in the cache, since the indexer throws otherwise. When no entry's
      // Display equals the other text (ignoring case), an Other1 entry with value 0 is added and
      // the list is sorted by Display.
      if (((IEnumerable) lookups[LookupStringDeclarations.TB_PRCARE_FACTORS]).Cast<LookupValue>().FirstOrDefault<LookupValue>((Func<LookupValue, bool>) (l => l.Display.Equals(StringDeclarations.other, StringComparison.InvariantCultureIgnoreCase))) == null)
      {
        lookups[LookupStringDeclarations.TB_PRCARE_FACTORS].Add((object) new LookupValue()
        {
          Display = StringDeclarations.Other1,
          Value = (object) 0
        });
        // The source collection is captured here. The OrderBy runs lazily at the ForEach below,
        // after the dictionary slot has been swapped.
        IOrderedEnumerable<LookupValue> lookupValues = ((IEnumerable) lookups[LookupStringDeclarations.TB_PRCARE_FACTORS]).Cast<LookupValue>().OrderBy<LookupValue, string>((Func<LookupValue, string>) (t => t.Display));
        lookups[LookupStringDeclarations.TB_PRCARE_FACTORS] = (ObservableCollection<object>) null;
        // A new collection goes into the slot rather than sorting in place. Holders of the old
        // instance keep the unsorted list, so the new one is pushed to the view model with
        // SetValue.
        lookups[LookupStringDeclarations.TB_PRCARE_FACTORS] = new ObservableCollection<object>();
        lookupValues.ForEach<LookupValue>((Action<LookupValue>) (l => lookups[LookupStringDeclarations.TB_PRCARE_FACTORS].Add((object) l)));
        viewModel.Lookups.SetValue<ObservableCollection<object>>(LookupStringDeclarations.TB_PRCARE_FACTORS, lookups[LookupStringDeclarations.TB_PRCARE_FACTORS]);
      }
      // OTHEREMS is always replaced from the filtered lookup, overwriting anything loaded for that
      // key earlier in this method.
      lookups["OTHEREMS"] = new ObservableCollection<object>((IEnumerable<object>) lookupService.GetFilteredLookupFor(LookupStringDeclarations.OTHEREMS));
      viewModel.Lookups.SetValue<ObservableCollection<object>>("OTHEREMS", lookups["OTHEREMS"]);
      // A section counts as having choices only when its lookup has more than one entry. Example:
      // TB_PRAIRWAY_ASSESS with a single entry makes ISAIRWAYEXAMVISIBLE false.
      Func<string, bool> airwayExamCount = (Func<string, bool>) (p => lookups[p].Count > 1);
      Func<string, bool> respExamCount = (Func<string, bool>) (p => lookups[p].Count > 1);
      Func<string, bool> shiftCount = (Func<string, bool>) (p => lookups[p].Count > 1);
      // Each flag is registered once per view model. Its getter reads the `lookups` dictionary
      // each time it is evaluated, so later replacements of those entries are reflected. Assigned
      // values are discarded.
      lock (viewModel.Properties)
      {
        if (viewModel.Properties.Properties.Where<IPropertyDefinition>((Func<IPropertyDefinition, bool>) (p => p.Name.Equals("ISAIRWAYEXAMVISIBLE", StringComparison.InvariantCultureIgnoreCase))).Count<IPropertyDefinition>() == 0)
          viewModel.Properties.Property<bool>("ISAIRWAYEXAMVISIBLE", (Func<bool>) (() => airwayExamCount("TB_PRAIRWAY_ASSESS")), (Action<bool>) (d => { }));
        if (viewModel.Properties.Properties.Where<IPropertyDefinition>((Func<IPropertyDefinition, bool>) (p => p.Name.Equals("ISRESPEXAMVISIBLE", StringComparison.InvariantCultureIgnoreCase))).Count<IPropertyDefinition>() == 0)
          viewModel.Properties.Property<bool>("ISRESPEXAMVISIBLE", (Func<bool>) (() => respExamCount("TB_PRRESP_ASSESS")), (Action<bool>) (d => { }));
        if (viewModel.Properties.Properties.Where<IPropertyDefinition>((Func<IPropertyDefinition, bool>) (p => p.Name.Equals("ISSHIFTVISIBLE", StringComparison.InvariantCultureIgnoreCase))).Count<IPropertyDefinition>() == 0)
          viewModel.Properties.Property<bool>("ISSHIFTVISIBLE", (Func<bool>) (() => shiftCount("SHIFT")), (Action<bool>) (d => { }));
        // The cardiac flag uses the same count rule, applied to TB_PRCV_ASSESS.
        if (viewModel.Properties.Properties.Where<IPropertyDefinition>((Func<IPropertyDefinition, bool>) (p => p.Name.Equals("ISVISIBLECARDIAOEXAM", StringComparison.InvariantCultureIgnoreCase))).Count<IPropertyDefinition>() == 0)
          viewModel.Properties.Property<bool>("ISVISIBLECARDIAOEXAM", (Func<bool>) (() => shiftCount("TB_PRCV_ASSESS")), (Action<bool>) (d => { }));
      }
    }

    /// <summary>
    /// Evaluates one highlight criterion against the open chart. Like operators compare the
    /// in-memory value with wildcard patterns. Date criteria compare in-memory field values, either
    /// with a literal date or with a second field. Custom-where, multi-select, unloaded-table and
    /// procedures criteria are counted through SQL. All others use the operator switch on the
    /// in-memory value.
    /// </summary>
    internal static bool GetCriteriaResult(
      DataValidationCriteria criteria,
      Dictionary<string, TableRow> tables,
      IChartService chartService,
      ChartDetails chartDetails)
    {
      object datavalue = (object) null;
      string ptidOrPrid = string.Empty;
      // Builds the scope filter for SQL checks. A view listed in the MDT gets " PRID = n".
      // Otherwise a metadata table with a PRID column gets a PRID filter, one with a PTID column
      // gets a PTID filter, and any other table gets no filter at all.
      ptidOrPrid = ((Func<string, string>) (tableName =>
      {
        if (ApplicationController.isViewExistInMDT(criteria.TableName))
          return " PRID = " + chartDetails.PRID.ToString();
        TableMetadata tableMetadata = FenveVoContext.Current.MetadataTables.FirstOrDefault<TableMetadata>((Func<TableMetadata, bool>) (t => t.TableName.Equals(tableName, StringComparison.InvariantCultureIgnoreCase)));
        if (tableMetadata != null)
        {
          if (tableMetadata.Columns.Where<ColumnMetadata>((Func<ColumnMetadata, bool>) (c => c.ColumnName.Equals("PRID", StringComparison.InvariantCultureIgnoreCase))).Count<ColumnMetadata>() > 0)
            return "PRID = " + chartDetails.PRID.ToString();
          if (tableMetadata.Columns.Where<ColumnMetadata>((Func<ColumnMetadata, bool>) (c => c.ColumnName.Equals("PTID", StringComparison.InvariantCultureIgnoreCase))).Count<ColumnMetadata>() > 0)
            return "PTID = " + chartDetails.PTID.ToString();
        }
        return string.Empty;
      }))(criteria.TableName);
      // Fills datavalue from the loaded row when the criterion's table is in `tables`. The flag
      // tells later branches whether an in-memory value is available.
      bool isTableExist = ChartControllerHelper.IsCriteriaTableExistForDatahighlightingRules(criteria, tables, chartService, chartDetails.PRID, ref datavalue);
      bool result = false;
      DataValidationCompareOperator compOperator = criteria.CompOperator;
      if (compOperator == DataValidationCompareOperator.Like && isTableExist)
      {
        // Strips quotes from the criterion object itself, so the stored CompValue stays stripped
        // for later evaluations.
        criteria.CompValue = criteria.CompValue.ToSafeString().Replace("'", "").Replace("\"", "");
        datavalue = (object) datavalue.ToSafeString().Replace("'", "").Replace("\"", "");
        // Plain comparison, ignoring case. It is replaced by the regex result when the pattern
        // holds any of the wildcard tokens checked next.
        result = datavalue.ToSafeString().Equals(criteria.CompValue.ToSafeString(), StringComparison.InvariantCultureIgnoreCase);
        if (criteria.CompValue.ToSafeString().Contains("_") || criteria.CompValue.ToSafeString().Contains("[d]") || criteria.CompValue.ToSafeString().Contains("[c]") || criteria.CompValue.ToSafeString().Contains("[a]"))
        {
          // "_" becomes one non-space character, "[d]" a digit, "[c]" a letter and "[a]" a letter
          // or digit, and "%" is dropped. The pattern is always anchored at the start. Example:
          // "A[d]" gives "^A[0-9]$", which matches "A7" but not "A77". "[d][d]_%" gives
          // "^[0-9][0-9]\S", which matches "12A-x". The regex match is case-sensitive.
          string pattern = "^" + criteria.CompValue.ToSafeString().Replace("_", "\\S").Replace("%", "").Replace("[d]", "[0-9]").Replace("[c]", "[a-zA-Z]").Replace("[a]", "[0-9a-zA-Z]");
          if (!criteria.CompValue.ToSafeString().Contains("%"))
            pattern += "$";
          result = Regex.IsMatch(datavalue.ToSafeString(), pattern);
        }
      }
      else
      {
        // Only these five operators take the date path. Equal, In and the others on date fields
        // fall through to the general handling below.
        if (criteria.CompValueDataType != null && criteria.CompValueDataType.ToLower().Equals("datetime") && isTableExist)
        {
          if (compOperator == DataValidationCompareOperator.Negative || compOperator == DataValidationCompareOperator.LessThen || compOperator == DataValidationCompareOperator.LessThenEqual || compOperator == DataValidationCompareOperator.GreaterThen || compOperator == DataValidationCompareOperator.GreaterThenEqual)
          {
            DateTime dt1;
            // When CompValue is a date literal, the field named by FieldId in the highlight column
            // table is compared with that date.
            if (DateTime.TryParse(criteria.CompValue.ToSafeString(), out dt1))
            {
              DataRow dataRow = FenveVoContext.Current.DataHighlightRulesAllTableColumn.Select().FirstOrDefault<DataRow>((Func<DataRow, bool>) (r => r["ID"].Equals((object) criteria.FieldId)));
              if (dataRow != null && tables.ContainsKey(dataRow["TABLE_NAME"].ToSafeString().ToUpper()))
              {
                DateTime dt2 = ((Func<string, DateTime>) (str =>
                {
                  DateTime parsed;
                  DateTime.TryParse(str, out parsed);
                  return parsed;
                }))(tables[dataRow["TABLE_NAME"].ToSafeString().ToUpper()][dataRow["COLUMN_NAME"].ToSafeString().ToUpper()].ToSafeString());
                // An unparseable or empty field value leaves the default DateTime, which yields
                // false instead of a comparison.
                result = !(dt2 != new DateTime()) ? false : ChartControllerHelper.CompareDateValidation(compOperator, dt2, dt1, criteria.DiffValue.GetDouble());
              }
              // Returns here whether or not the field row was found. A missing row or unloaded
              // table gives false.
              return result;
            }
            // When CompValue is not a date, it is taken as the ID of a second field, and the two
            // in-memory date values are compared. Example: field A 10:00 and field B 10:20 with
            // Negative and DiffValue 30 gives a 20-minute gap, so true.
            DataRow dataRow1 = FenveVoContext.Current.DataHighlightRulesAllTableColumn.Select().FirstOrDefault<DataRow>((Func<DataRow, bool>) (r => r["ID"].Equals((object) criteria.FieldId)));
            DataRow dataRow2 = FenveVoContext.Current.DataHighlightRulesAllTableColumn.Select().FirstOrDefault<DataRow>((Func<DataRow, bool>) (r => r["ID"].ToSafeString().Equals(criteria.CompValue.ToSafeString())));
            if (dataRow1 != null && dataRow2 != null && tables.ContainsKey(dataRow1["TABLE_NAME"].ToSafeString().ToUpper()) && tables.ContainsKey(dataRow2["TABLE_NAME"].ToSafeString().ToUpper()))
            {
              Func<string, DateTime> func = (Func<string, DateTime>) (str =>
              {
                DateTime parsed;
                DateTime.TryParse(str, out parsed);
                return parsed;
              });
              DateTime dt2 = func(tables[dataRow1["TABLE_NAME"].ToSafeString().ToUpper()][dataRow1["COLUMN_NAME"].ToSafeString().ToUpper()].ToSafeString());
              DateTime dt3 = func(tables[dataRow2["TABLE_NAME"].ToSafeString().ToUpper()][dataRow2["COLUMN_NAME"].ToSafeString().ToUpper()].ToSafeString());
              // Only the first field is checked for the default date before comparing.
              result = !(dt2 != new DateTime()) ? false : ChartControllerHelper.CompareDateValidation(compOperator, dt2, dt3, criteria.DiffValue.GetDouble());
            }
            return result;
          }
        }
        // Falls back to a SQL count when in-memory evaluation is not possible or not used: a
        // custom where clause, a multi-select column, a table that is not loaded, or the
        // procedures table.
        if (!string.IsNullOrEmpty(criteria.Custom_Where) || criteria.IsMultiSelectTableColumn || !isTableExist || criteria.TableName.Equal(TableStringDeclarations.PR_PROCEDURES, StringComparison.InvariantCultureIgnoreCase))
        {
          result = ChartControllerHelper.GetQueryResultForDatahighlight(criteria, chartService, ptidOrPrid);
        }
        else
        {
          switch (criteria.CompOperator)
          {
            case DataValidationCompareOperator.Equal:
              // Equal and NotEqual compare the text forms exactly, with case counting.
              result = datavalue.ToSafeString().Equals(criteria.CompValue.ToSafeString());
              break;
            case DataValidationCompareOperator.NotEqual:
              result = !datavalue.ToSafeString().Equals(criteria.CompValue.ToSafeString());
              break;
            case DataValidationCompareOperator.LessThen:
              // Numeric operators first require a non-empty value, so an empty field never
              // satisfies a less-than or greater-than rule.
              result = !string.IsNullOrEmpty(datavalue.ToSafeString()) && datavalue.GetDecimal() < criteria.CompValue.GetDecimal();
              break;
            case DataValidationCompareOperator.GreaterThen:
              result = !string.IsNullOrEmpty(datavalue.ToSafeString()) && datavalue.GetDecimal() > criteria.CompValue.GetDecimal();
              break;
            case DataValidationCompareOperator.In:
              // The stored value is split on ';' and CompValue on ','. The result is true when any
              // stored token appears exactly in the list. Example: "3;7" against "1,7" is true,
              // but against "1, 7" it is false, because " 7" keeps its space.
              result = ((IEnumerable<string>) datavalue.ToSafeString().Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries)).Any<string>((Func<string, bool>) (t => ((IEnumerable<string>) criteria.CompValue.ToSafeString().Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries)).Contains<string>(t)));
              break;
            case DataValidationCompareOperator.NotIn:
              result = !((IEnumerable<string>) datavalue.ToSafeString().Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries)).Any<string>((Func<string, bool>) (t => ((IEnumerable<string>) criteria.CompValue.ToSafeString().Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries)).Contains<string>(t)));
              break;
            case DataValidationCompareOperator.LessThenEqual:
              result = !string.IsNullOrEmpty(datavalue.ToSafeString()) && datavalue.GetDecimal() <= criteria.CompValue.GetDecimal();
              break;
            case DataValidationCompareOperator.GreaterThenEqual:
              result = !string.IsNullOrEmpty(datavalue.ToSafeString()) && datavalue.GetDecimal() >= criteria.CompValue.GetDecimal();
              break;
            case DataValidationCompareOperator.IsNotNull:
              // IsNotNull and IsNull test the text form, so an empty string counts as null.
              // Operators without a case here leave the result false.
              result = !string.IsNullOrEmpty(datavalue.ToSafeString());
              break;
            case DataValidationCompareOperator.IsNull:
              result = string.IsNullOrEmpty(datavalue.ToSafeString());
              break;
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Compares dt1 with dt2. Negative is true when the absolute gap in minutes is below diffValue:
    /// the sign is removed from the text form and the text is parsed back. Example: 09:00 against
    /// 09:45 gives "-45", then 45, and 45 &lt; 60 is true. Any other operator throws.
    /// </summary>
    private static bool CompareDateValidation(
      DataValidationCompareOperator compOp,
      DateTime dt1,
      DateTime dt2,
      double diffValue = 0.0)
    {
      if (compOp == DataValidationCompareOperator.GreaterThen)
        return dt1 > dt2;
      if (compOp == DataValidationCompareOperator.GreaterThenEqual)
        return dt1 >= dt2;
      if (compOp == DataValidationCompareOperator.LessThen)
        return dt1 < dt2;
      if (compOp == DataValidationCompareOperator.LessThenEqual)
        return dt1 <= dt2;
      if (compOp == DataValidationCompareOperator.Negative)
        return dt1.Subtract(dt2).TotalMinutes.ToSafeString().Replace("-", "").GetDouble() < diffValue;
      throw new Exception("Invalid Date Comparison Operator");
    }

    private static bool IsCriteriaTableExistForDatahighlightingRules(
      DataValidationCriteria criteria,
      Dictionary<string, TableRow> tables,
      IChartService chartService,
      Decimal ptidOrPrid,
      ref object datavalue)
    {
      // Multi-select criteria read the multi-select table and column instead of the criterion's
      // own table and column.
      if (criteria.IsMultiSelectTableColumn)
      {
        // An unloaded table returns false and leaves datavalue unchanged. Table keys are matched
        // exactly, with case counting.
        if (!tables.ContainsKey(criteria.MultiSelectTableName))
          return false;
        datavalue = tables[criteria.MultiSelectTableName][criteria.MultiSelectColumnName];
        return true;
      }
      if (!tables.ContainsKey(criteria.TableName))
        return false;
      datavalue = tables[criteria.TableName][criteria.ColumnName];
      return true;
    }

    /// <summary>
    /// The service must be a PatientRecordService, because the cast throws InvalidCastException
    /// otherwise. Row ids for the PRID are joined with ';', the separator that the In operator
    /// splits on. Example: ids 4 and 9 give "4;9", and no rows give null.
    /// </summary>
    private static string GetDestinationBasisValues(IChartService chartService, Decimal prid)
    {
      TableRow[] tableRows = ((PatientRecordService) chartService).GetTableRows("pr_destination_basis", new string[1]
      {
        "id"
      }, new Dictionary<string, object>() { { "prid", (object) prid } });
      string values = "";
      bool flag = true;
      foreach (TableRow tableRow in tableRows)
      {
        if (flag)
        {
          values += tableRow[ColumnStringDeclarations.ID];
          flag = false;
        }
        else
          values = values + ";" + tableRow[ColumnStringDeclarations.ID];
      }
      return string.IsNullOrEmpty(values) ? (string) null : values;
    }

    /// <summary>
    /// Builds a SELECT COUNT(*) query for the criterion and returns what GetValueFromQuery reports
    /// for it. Any exception is logged together with the query text, and the result is false.
    /// </summary>
    internal static bool GetQueryResultForDatahighlight(
      DataValidationCriteria criteria,
      IChartService chartService,
      string ptidOrPrid)
    {
      bool result = false;
      string query = string.Empty;
      // Asks whether the table name is a non-hidden view in TB_MDT_DATABASE_VIEWS. The name is
      // trimmed, upper-cased, and has its quotes doubled for the literal.
      string viewQuery = "SELECT COUNT(*) from TB_MDT_DATABASE_VIEWS where HIDDEN = 0 AND NAME='" + criteria.TableName.Trim().ToUpper().Replace("'", "''") + "'";
      try
      {
        if (chartService.GetValueFromQuery(viewQuery))
        {
          query = chartService.GetTableRow("TB_MDT_DATABASE_VIEWS", new Dictionary<string, object>()
          {
            {
              "name",
              (object) criteria.TableName.Trim().ToUpper()
            }
          })["VIEW_TEXT"].ToSafeString();
          // For a view, the stored VIEW_TEXT becomes a subquery aliased viewq, and the WHERE
          // clause is added after it.
          query = "SELECT COUNT(*) FROM ( " + query + " ) as viewq WHERE ";
        }
        else
          query = "SELECT COUNT(*) FROM [" + criteria.TableName.Replace("]", "]]") + "] WHERE ";
        // Removes brackets from the criterion's ColumnName (changing the criterion) before
        // wrapping it again, so "[Age]" and "Age" both give "[Age]".
        if (criteria.ColumnName.Contains<char>('['))
          criteria.ColumnName = criteria.ColumnName.Replace("[", "");
        if (criteria.ColumnName.Contains<char>(']'))
          criteria.ColumnName = criteria.ColumnName.Replace("]", "");
        string columnName = "[" + criteria.ColumnName + "]";
        // A null CompValue, or a database operator containing "IS", appends only the column and
        // operator, as in "[C] IS NULL".
        if (criteria.CompValue == null || criteria.CompOperatorDatabase.Contains("IS"))
        {
          query = query + columnName + " " + criteria.CompOperatorDatabase;
        }
        else
        {
          criteria.CompValueDataType = criteria.CompValueDataType.ToSafeString();
          object compValue = criteria.CompValue;
          DateTime parsedDate;
          // A datetime value that parses is replaced by the parsed DateTime before it is quoted
          // below.
          if (criteria.CompValueDataType.Equals("datetime", StringComparison.InvariantCulture) && DateTime.TryParse(compValue.ToSafeString(), out parsedDate))
            compValue = (object) parsedDate;
          // An IN-style operator with an unquoted value has each comma item quoted. Example:
          // "1,2,3" with NOT IN gives "[C] NOT IN ('1','2','3')".
          if (criteria.CompOperatorDatabase.Contains("IN") && !((string) compValue).Contains("'"))
          {
            string[] strArray = compValue.ToString().Split(',');
            compValue = (object) "";
            for (int index = 0; index < strArray.Length; ++index)
            {
              if (index > 0)
                compValue = compValue + ",";
              compValue = compValue + "'" + strArray[index] + "'";
            }
          }
          else if (criteria.CompValueDataType.Equals("datetime", StringComparison.InvariantCulture))
            compValue = (object) ("'" + compValue.ToSafeString() + "'");
          else if (!compValue.ToString().Contains("'"))
            compValue = (object) ("'" + compValue.ToSafeString() + "'");
          // Example result: "SELECT COUNT(*) FROM [T] WHERE [C] > '120'". The scope filter and any
          // custom where are then each added with AND.
          query = !criteria.CompOperatorDatabase.Contains("IN") ? query + columnName + " " + criteria.CompOperatorDatabase + " " + compValue.ToString() : query + columnName + " " + criteria.CompOperatorDatabase + " (" + compValue + ")";
        }
        if (!string.IsNullOrEmpty(ptidOrPrid))
          query = query + " AND " + ptidOrPrid;
        if (!string.IsNullOrEmpty(criteria.Custom_Where))
          query = query + " AND " + criteria.Custom_Where;
        result = chartService.GetValueFromQuery(query);
      }
      catch (Exception ex)
      {
        // The log entry appends the failing query to the message. The method then returns false.
        new FileLogger().LogApplicationError(new Exception(ex.Message + ":" + query, ex));
      }
      return result;
    }

    /// <summary>
    /// Fills defaults only where the value is null and keeps existing values: PR_IABP gets SEQ 0
    /// and PTA 1, and PR_VENT gets PTA 1. Tables that are not loaded are skipped.
    /// </summary>
    internal static void SetSeqPtaValues(Dictionary<string, TableRow> tables)
    {
      if (tables.ContainsKey("PR_IABP"))
      {
        if (tables["PR_IABP"]["SEQ"] == null)
          tables["PR_IABP"]["SEQ"] = (object) 0;
        if (tables["PR_IABP"]["PTA"] == null)
          tables["PR_IABP"]["PTA"] = (object) 1;
      }
      if (!tables.ContainsKey("PR_VENT") || tables["PR_VENT"]["PTA"] != null)
        return;
      tables["PR_VENT"]["PTA"] = (object) 1;
    }

    internal static void SetAddPatientNoPatientText(
      Dictionary<string, TableRow> tables,
      ChartViewModel model)
    {
      // A chart with no patient (PTID 0) offers "Add Patient". Any linked patient shows "No
      // Patient".
      if (tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.PTID].GetDecimal() == 0M)
        model.NoPatientContent = "Add Patient";
      else
        model.NoPatientContent = "No Patient";
    }

    /// <summary>
    /// Reads the message counts for the PRID from the REST summary search, using the RestAPIURL and
    /// EncodedBasicKey app settings, and takes the first returned patient's counts. Any failure is
    /// logged and the counts stay 0.
    /// </summary>
    internal static void SetNewMessageNoMessageText(
      Dictionary<string, TableRow> tables,
      ChartViewModel model,
      Decimal PRID)
    {
      int? unreadMessageCount = new int?(0);
      int? messageCount = new int?(0);
      string baseUrl = ConfigurationManager.AppSettings.Get("RestAPIURL");
      string encodedKey = ConfigurationManager.AppSettings.Get("EncodedBasicKey");
      try
      {
        RestClient restClient = new RestClient();
        // The decimal PRID is converted to long for the request, and the JSON reply is
        // deserialized with Newtonsoft.Json.
        PatientRsp patientRsp = JsonConvert.DeserializeObject<PatientRsp>(restClient.SummarySearchByPRID(new long?(Convert.ToInt64(PRID)), baseUrl, encodedKey));
        List<Patient> patients = new List<Patient>();
        patientRsp.value.ForEach((Action<Patient>) (a =>
        {
          a.MessageCount = a.MessageCount;
          a.UnreadMobileMessageCount = a.UnreadMobileMessageCount;
          patients.Add(a);
        }));
        // With no patients returned, both counts stay at 0.
        if (patients.Count > 0)
        {
          unreadMessageCount = patients[0].UnreadMobileMessageCount;
          messageCount = patients[0].MessageCount;
        }
      }
      catch (Exception ex)
      {
        new FileLogger().LogApplicationError("SummarySearch API", ex);
      }
      // REC_ID of 0 or less always gives "No Message". Otherwise the label depends on EVTEZA_PRID
      // and the counts.
      if (tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.REC_ID].GetDecimal() > 0M)
      {
        if (tables[TableStringDeclarations.PR_MAIN][ColumnStringDeclarations.EVTEZA_PRID].GetDecimal() > 0M)
        {
          // Nullable comparisons: a null count is not equal to 0 and not greater than 0. Example:
          // unread null and total 3 sets no label here, and the branches below also leave
          // NoMessage unchanged.
          if (unreadMessageCount == 0 && messageCount == 0)
          {
            model.NoMessage = "Message";
            return;
          }
        }
        // Example: unread 2 gives "New Message", and unread 0 with total 5 gives "Read Message".
        // When EVTEZA_PRID is 0 and both counts are 0, NoMessage keeps its current value.
        if (unreadMessageCount > 0)
          model.NoMessage = "New Message";
        else if (unreadMessageCount == 0 && messageCount > 0)
          model.NoMessage = "Read Message";
      }
      else
        model.NoMessage = "No Message";
    }

    /// <summary>
    /// Detaches the patient from the chart. It visits every metadata table with a PRID or PTID
    /// column. PT_MAIN is cleared and deleted only when the patient has no charts. PR_MAIN is kept.
    /// Every other table's stored rows are deleted, and its loaded row is emptied except for PRID
    /// and PTID.
    /// </summary>
    internal static void UpdateTableRowForNoPatient(
      System.Action<TableRow, string[]> updateRow,
      Dictionary<string, TableRow> tables,
      IChartService chartService,
      ChartDetails chartDetails)
    {
      FenveVoContext.Current.MetadataTables.ForEach<TableMetadata>((Action<TableMetadata>) (t =>
      {
        if (!t.Columns.Exists((Predicate<ColumnMetadata>) (c => c.ColumnName.Equals(ColumnStringDeclarations.PRID, StringComparison.InvariantCultureIgnoreCase) || c.ColumnName.Equals(ColumnStringDeclarations.PTID, StringComparison.InvariantCultureIgnoreCase))))
          return;
        if (t.TableName.Equals(TableStringDeclarations.PT_MAIN, StringComparison.InvariantCultureIgnoreCase))
        {
          // A patient who still has charts keeps the PT_MAIN row. The method returns for this
          // table before any change.
          if (chartService.GetPatientChartCount(chartDetails.PTID) != 0)
            return;
          tables[TableStringDeclarations.PT_MAIN].IsStopRaiseChange = true;
          string[] avoidColumns = new string[2]
          {
            ColumnStringDeclarations.SQL_PT_MAIN_ID,
            ColumnStringDeclarations.PTID
          };
          // The caller's delegate does the row update. The identity column and PTID are passed as
          // the columns to avoid.
          updateRow(tables[TableStringDeclarations.PT_MAIN], avoidColumns);
          tables[TableStringDeclarations.PT_MAIN][ColumnStringDeclarations.PTID] = (object) 0;
          // PTID is set to 0 on the loaded row, and the patient row is deleted from the store by
          // the old PTID.
          chartService.DeleteRow(TableStringDeclarations.PT_MAIN, ColumnStringDeclarations.PTID + "  = " + chartDetails.PTID.ToString());
        }
        else
        {
          // PR_MAIN is skipped, so the chart record itself survives.
          if (t.TableName.Equals(TableStringDeclarations.PR_MAIN, StringComparison.InvariantCultureIgnoreCase))
            return;
          // Tables that have a PRID column are cleared by PRID, even if they also have PTID. Only
          // tables with PTID alone are cleared by patient.
          if (t.Columns.Exists((Predicate<ColumnMetadata>) (c => c.ColumnName.Equals(ColumnStringDeclarations.PRID, StringComparison.InvariantCultureIgnoreCase))))
            chartService.DeleteRow(t.TableName, ColumnStringDeclarations.PRID + "  = " + chartDetails.PRID.ToString());
          else if (t.Columns.Exists((Predicate<ColumnMetadata>) (c => c.ColumnName.Equals(ColumnStringDeclarations.PTID, StringComparison.InvariantCultureIgnoreCase))))
            chartService.DeleteRow(t.TableName, ColumnStringDeclarations.PTID + "  = " + chartDetails.PTID.ToString());
          // The loaded row is found by the metadata table name exactly as written.
          if (!tables.ContainsKey(t.TableName))
            return;
          tables[t.TableName].IsStopRaiseChange = true;
          // Empties every column except those named exactly "PRID" and "PTID", with notifications
          // held back.
          tables[t.TableName].PropertyNames.Where<string>((Func<string, bool>) (p => !p.Equals("PRID") && !p.Equals("PTID"))).ForEach<string>((Action<string>) (p => tables[t.TableName][p] = (object) null));
          tables[t.TableName].IsStopRaiseChange = false;
        }
      }));
    }

    internal static void SetNewChartAutoMaximized(bool newChartAutoMaximized, ChartViewModel chartViewModel)
    {
      // False leaves the window state unchanged.
      if (!newChartAutoMaximized)
        return;
      chartViewModel.View.WindowState = System.Windows.WindowState.Maximized;
      // Resets the size-changed flag after maximizing, so this programmatic resize is not counted
      // as a user resize.
      chartViewModel.View.IsWindowSizeChanged = false;
    }
  }
}
