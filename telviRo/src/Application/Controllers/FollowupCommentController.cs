using System;
using System.Collections.Generic;
using System.ComponentModel;
using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Data.Repositories;
using telviRo.Framework;
using telviRo.Framework.Services.Interfaces;

namespace telviRo.Application.Controllers
{
    /// <summary>
    /// Popup of one follow-up comment (a PR_PT_FOLLOWUP row): a new comment is written and saved,
    /// a saved one is only shown.
    /// </summary>
    public class FollowupCommentController : Controller
    {
        private FollowupCommentViewModel model;
        private IMessageBoxService messageBoxService;
        private IFollowupService followupService;
        private TableRow followupCommentRow;
        private Dictionary<string, TableRow> Tables = new Dictionary<string, TableRow>();

        public FollowupCommentController(FollowupCommentViewModel model, ILookupService lookupService, IFollowupService followupService, IMessageBoxService messageBoxService, TableRow followupCommentRow)
        {
            this.model = model;
            this.messageBoxService = messageBoxService;
            this.followupService = followupService;
            this.followupCommentRow = followupCommentRow;
        }

        /// <summary>
        /// Puts the comment row of the patient on the model and sets the commands.
        /// </summary>
        internal void AttachModel(decimal? patientId)
        {
            Tables[TableStringDeclarations.PR_PT_FOLLOWUP] = followupCommentRow;
            Tables[TableStringDeclarations.PR_PT_FOLLOWUP][ColumnStringDeclarations.PTID] = patientId;
            // The keys set by the caller and here are the baseline, so only typed text counts as
            // an edit.
            Tables[TableStringDeclarations.PR_PT_FOLLOWUP].AcceptChanges();

            Tables.ForEach(t => model.Tables.AddTableProperty(t.Key, t.Value));

            model.SaveCommand = new RelayCommand<FollowupCommentViewModel>(o => SaveCommand(), o => !string.IsNullOrWhiteSpace(Tables[TableStringDeclarations.PR_PT_FOLLOWUP][StringDeclarations.COMMENT].ToSafeString()));
            model.CancelCommand = new RelayCommand<FollowupCommentViewModel>(o => CancelCommand());
            model.CloseCommand = new RelayCommand<FollowupCommentViewModel>(o => model.Close());
        }

        private void SaveCommand()
        {
            // The comment is stamped with the time and the user who wrote it.
            Tables[TableStringDeclarations.PR_PT_FOLLOWUP][ColumnStringDeclarations.DT] = DateTime.Now;
            Tables[TableStringDeclarations.PR_PT_FOLLOWUP][ColumnStringDeclarations.USER_ID] = FenveVoContext.Current.CurrentUser.UserId;
            followupService.SaveExtRptDetails(Tables[TableStringDeclarations.PR_PT_FOLLOWUP], ColumnStringDeclarations.SQL_PR_PT_FOLLOWUP_ID, TableStringDeclarations.PR_PT_FOLLOWUP, ColumnStringDeclarations.SQL_PR_PT_FOLLOWUP_ID);
            model.Close();
        }

        private void CancelCommand()
        {
            // Typed text is only dropped after the user confirms it.
            if (string.IsNullOrEmpty(Tables[TableStringDeclarations.PR_PT_FOLLOWUP][StringDeclarations.COMMENT].ToSafeString()) ||
                messageBoxService.ShowYesNo(StringDeclarations.Confirmation, MessageDeclarations.WindowCancel, CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No) == CustomDialogResult.Yes)
            {
                Tables[TableStringDeclarations.PR_PT_FOLLOWUP].RejectChanges();
                model.Close();
            }
        }

        #region Public Methods

        /// <summary>
        /// Shows the comment; a new one can be written and saved, an open one is read only.
        /// </summary>
        public bool? ShowNewWindow(IView parentWindow, string chartTitle, bool isNewComment)
        {
            model.DisplayTitle = chartTitle;
            model.IsSaveVisible = isNewComment;
            model.IsCancelVisible = isNewComment;
            model.IsKeyPadVisible = isNewComment;
            model.IsCloseVisible = !isNewComment;
            return model.ShowDialog(parentWindow) == true;
        }

        #endregion
    }
}
