/*
 * Runs a modal dialog for editing one IABP procedure row that the caller passes in; the row is
 * stored and edited in place, not loaded or persisted through a service here. The overridden hooks
 * supply the parts: CreateTable registers the row under PR_IABP and fixes its starting state, the
 * lookup hooks gather the drop-down lists, and PerformSpecificAction binds a combo property to
 * each column. Save and Cancel both end by closing the model. Save accepts edits into the shared
 * row, while Cancel compares current against original values and rolls them back after a yes
 * answer.
 */
namespace telviRo.Application.Controllers
{
    using System;
    using System.Collections.Generic;
    using telviRo.Application.Services.Interfaces;
    using telviRo.Application.ViewModels;
    using telviRo.Domain;
    using telviRo.Framework;
    using telviRo.Framework.Services.Interfaces;
    using telviRo.Application.Views.Interfaces;
    using telviRo.Data.Repositories;

    public class IabpMaintenanceController : BaseController<IabpMaintenanceViewModel,IIabpMaintenanceView>
    {
        /// <summary>
        /// Task value written into the TASK column when the incoming row has none; declared decimal
        /// so it matches the numeric column values.
        /// </summary>
        private const decimal DefaultTask = 1;

        private IMessageBoxService messageBoxService;

        /// <summary>
        /// Row owned by the caller; every edit, AcceptChanges and RejectChanges in this controller
        /// acts on that same object, so the caller sees the result after the dialog closes.
        /// </summary>
        private TableRow iabpMaintenanceRow;
      
        public IabpMaintenanceController(IabpMaintenanceViewModel model, ILookupService lookupService, IMessageBoxService messageBoxService, TableRow iabpMaintenanceRow)
        {
            this.Model = model;
            this.messageBoxService = messageBoxService;
            this.LookupService = lookupService;
            this.iabpMaintenanceRow = iabpMaintenanceRow;
            // The title is set on the model here, before any dialog is shown, so ShowDialog needs
            // no title argument.
            model.DisplayTitle = "Critical Care Procedure";
          
        }

        /// <summary>
        /// Returns the model's dialog result, which may be null, or false when no model was
        /// supplied, so callers must treat null and false alike as "not confirmed".
        /// </summary>
        public bool? ShowDialog()
        {
            if (this.Model != null)
            {
                return Model.ShowDialog();
            }

            return false;
        }

        protected override void CreateCommands()
        {            
            // Both relay commands ignore their parameter and call the private handlers, so the
            // bound view can pass anything or nothing.
            Commands = new Dictionary<string, System.Windows.Input.ICommand> 
            {
                { "SaveCommand", new RelayCommand<IabpMaintenanceViewModel>(o =>
                                                                                {
                                                                                    SaveCommand();
                                                                                }) },
                { "CancelCommand", new RelayCommand<IabpMaintenanceViewModel>(o =>
                                                                                  {
                                                                                      CancelCommand();
                                                                                  }) }
            };           
        }

        protected override void CreateTable()
        {
            // The injected row is placed in the shared Tables dictionary, which the other methods
            // reach through the PR_IABP key rather than through the field.
            this.Tables[TableStringDeclarations.PR_IABP] = this.iabpMaintenanceRow;
            
            // An empty TASK is detected through its string form, so both null and an empty value
            // get the default; an existing value such as 3 is left alone.
            if (string.IsNullOrEmpty(Tables[TableStringDeclarations.PR_IABP][ColumnStringDeclarations.TASK].ToSafeString()))
            {
                this.Tables[TableStringDeclarations.PR_IABP][ColumnStringDeclarations.TASK] = DefaultTask;
            }                     
            
            // Accepting here makes the defaulted TASK part of the original values, so
            // IsRowModified does not report the default as a user change and Cancel closes without
            // prompting.
            Tables[TableStringDeclarations.PR_IABP].AcceptChanges();
        }

        protected override void CreateUniqueProperties()
        {
        }

        protected override void CreateLookups()
        {
            // Each entry uses the same lookup name as key and value; adding a drop-down column
            // that needs another server list means adding its name here.
            this.LookupsRequired = new Dictionary<string, string> 
            {              
                { LookupStringDeclarations.TASK, LookupStringDeclarations.TASK },
                { LookupStringDeclarations.TRANSDUCER, LookupStringDeclarations.TRANSDUCER },
                { LookupStringDeclarations.TRIGGER, LookupStringDeclarations.TRIGGER },
                { LookupStringDeclarations.IABPFREQUENCY, LookupStringDeclarations.IABPFREQUENCY },
                { LookupStringDeclarations.GASLEAKALARM, LookupStringDeclarations.GASLEAKALARM },
                { LookupStringDeclarations.IABPTIMING, LookupStringDeclarations.IABPTIMING },
                { LookupStringDeclarations.INSERTIONSITE, LookupStringDeclarations.INSERTIONSITE },
            };
        }

        protected override void CreateConstantLookups()
        {
            // Augmentation is a fixed list rather than a fetched one. The leading blank entry has
            // a null Value, so picking it clears the bound column; the others map display
            // "1".."10" to the integers 1 to 10.
            this.Lookups.Add(LookupStringDeclarations.IABPAUGMENTATION, new System.Collections.ObjectModel.ObservableCollection<object> 
            {
                new LookupValue { Display = string.Empty, Value = null },
                new LookupValue { Display = "1", Value = 1 },
                new LookupValue { Display = "2", Value = 2 },
                new LookupValue { Display = "3", Value = 3 },
                new LookupValue { Display = "4", Value = 4 },
                new LookupValue { Display = "5", Value = 5 },
                new LookupValue { Display = "6", Value = 6 },
                new LookupValue { Display = "7", Value = 7 },
                new LookupValue { Display = "8", Value = 8 },
                new LookupValue { Display = "9", Value = 9 },
                new LookupValue { Display = "10", Value = 10 }
            });
            
            // Every lookup on this controller is copied into the shared CommentGenerator.Lookups,
            // but only under keys not yet present, so a list registered earlier under the same key
            // is kept and this one is ignored.
            this.Lookups.ForEach(
                l =>
                {
                    if (!CommentGenerator.Lookups.ContainsKey(l.Key))
                    {
                        CommentGenerator.Lookups.Add(l.Key, l.Value);
                    }
                });
        }

        protected override void CreateViewModels()
        {
        }

        protected override void PerformSpecificAction()
        {
            // Each call binds a named combo property on the PR_IABP table to one lookup list and
            // one column. Pre and post pairs share a list but write to separate columns.
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_IABP, "TASKVALUE", LookupStringDeclarations.TASK, ColumnStringDeclarations.TASK);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_IABP, "TRANSDUCERPREVALUE", LookupStringDeclarations.TRANSDUCER, ColumnStringDeclarations.ZEROED_PRE);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_IABP, "TRANSDUCERPOSTVALUE", LookupStringDeclarations.TRANSDUCER, ColumnStringDeclarations.ZEROED_POST);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_IABP, "TRIGGERPREVALUE", LookupStringDeclarations.TRIGGER, ColumnStringDeclarations.TRIGGER_PRE);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_IABP, "TRIGGERPOSTVALUE", LookupStringDeclarations.TRIGGER, ColumnStringDeclarations.TRIGGER_POST);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_IABP, "IABPFREQUENCYPREVALUE", LookupStringDeclarations.IABPFREQUENCY, ColumnStringDeclarations.FREQ_PRE);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_IABP, "IABPFREQUENCYPOSTVALUE", LookupStringDeclarations.IABPFREQUENCY, ColumnStringDeclarations.FREQ_POST);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_IABP, "IABPFREQUENCYPREVALUE", LookupStringDeclarations.IABPFREQUENCY, ColumnStringDeclarations.FREQ_PRE);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_IABP, "IABPFREQUENCYPOSTVALUE", LookupStringDeclarations.IABPFREQUENCY, ColumnStringDeclarations.FREQ_POST);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_IABP, "IABPAUGMENTATIONPREVALUE", LookupStringDeclarations.IABPAUGMENTATION, ColumnStringDeclarations.AUGMENT_PRE);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_IABP, "IABPAUGMENTATIONPOSTVALUE", LookupStringDeclarations.IABPAUGMENTATION, ColumnStringDeclarations.AUGMENT_POST);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_IABP, "GASLEAKALARMPREVALUE", LookupStringDeclarations.GASLEAKALARM, ColumnStringDeclarations.SLOWGAS_PRE);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_IABP, "GASLEAKALARMPOSTVALUE", LookupStringDeclarations.GASLEAKALARM, ColumnStringDeclarations.SLOWGAS_POST);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_IABP, "IABPTIMINGPREVALUE", LookupStringDeclarations.IABPTIMING, ColumnStringDeclarations.TIMING_PRE);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_IABP, "IABPTIMINGPOSTVALUE", LookupStringDeclarations.IABPTIMING, ColumnStringDeclarations.TIMING_POST);
            // The fill columns reuse the IABPTIMING list, and the alarm, pulse and extremity
            // columns below reuse the TRANSDUCER list, so editing either list changes the choices
            // for all those columns.
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_IABP, "IABPFILLPREVALUE", LookupStringDeclarations.IABPTIMING, ColumnStringDeclarations.FILL_PRE);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_IABP, "IABPFILLPOSTVALUE", LookupStringDeclarations.IABPTIMING, ColumnStringDeclarations.FILL_POST);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_IABP, "AUGALARMPREVALUE", LookupStringDeclarations.TRANSDUCER, ColumnStringDeclarations.AUGALARM_PRE);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_IABP, "AUGALARMPOSTVALUE", LookupStringDeclarations.TRANSDUCER, ColumnStringDeclarations.AUGALARM_POST);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_IABP, "BRACHPULSEPREVALUE", LookupStringDeclarations.TRANSDUCER, ColumnStringDeclarations.BRACHPULSE_PRE);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_IABP, "BRACHPULSEPOSTVALUE", LookupStringDeclarations.TRANSDUCER, ColumnStringDeclarations.BRACHPULSE_POST);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_IABP, "DISTALPULSEPREVALUE", LookupStringDeclarations.TRANSDUCER, ColumnStringDeclarations.DISTALPULSE_PRE);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_IABP, "DISTALPULSEPOSTVALUE", LookupStringDeclarations.TRANSDUCER, ColumnStringDeclarations.DISTALPULSE_POST);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_IABP, "EXTREMITYPREVALUE", LookupStringDeclarations.TRANSDUCER, ColumnStringDeclarations.RESTRAIN_PRE);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_IABP, "EXTREMITYPOSTVALUE", LookupStringDeclarations.TRANSDUCER, ColumnStringDeclarations.RESTRAIN_POST);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_IABP, "INSERTIONSITEPREVALUE", LookupStringDeclarations.INSERTIONSITE, ColumnStringDeclarations.INS_PRE);
            this.AddPropertyForComboBox(this.Model.Tables, TableStringDeclarations.PR_IABP, "INSERTIONSITEPOSTVALUE", LookupStringDeclarations.INSERTIONSITE, ColumnStringDeclarations.INS_POST);
        }

        protected override void GetSelectedProcedureData()
        {
        }

        protected override void CreateFilterLookups()
        {
        }

        protected override void CreateProperties()
        {
        }

        private void SaveCommand()
        {
            using (new Tracer("IabpMaintainanceController-SaveCommand"))
            {
                // Only a row in the Updated state is accepted; otherwise the dialog just closes
                // with the row state untouched.
                if (this.Tables[TableStringDeclarations.PR_IABP].RowState == TableRowState.Updated)
                {
                    this.Tables[TableStringDeclarations.PR_IABP].AcceptChanges();
                }

                // Closing happens whether or not changes were accepted, and nothing here writes
                // the row to storage.
                this.Model.Close();
            }
        }

        private void CancelCommand()
        {
            using (new Tracer("IabpMaintainanceController-CancelCommand"))
            {
                // The prompt appears only when some column differs from its original value; an
                // unchanged row closes at once.
                if (this.IsRowModified())
                {
                    var answer = messageBoxService.ShowYesNo(StringDeclarations.WindowClose, MessageDeclarations.WindowCancel, CustomDialogIcon.Information, StringDeclarations.Yes, StringDeclarations.No);
                    // A No answer leaves the edits in place and the dialog open.
                    if (answer == CustomDialogResult.Yes)
                    {
                        // RejectChanges restores the original values before closing, so the
                        // caller's row is left as it was after CreateTable's AcceptChanges.
                        this.Tables[TableStringDeclarations.PR_IABP].RejectChanges();
                        Model.Close();
                    }
                }
                else
                {
                    Model.Close();
                }
            }
        }

        /// <summary>
        /// Walks every property name on the row and returns true at the first column whose current
        /// value differs from its original, or false once all match.
        /// </summary>
        private bool IsRowModified()
        {
            object changedValue = null;
            for (int i = 0; i < this.Tables[TableStringDeclarations.PR_IABP].PropertyNames.Length; i++)
            {
                var e = this.Tables[TableStringDeclarations.PR_IABP].GetOriginalValue(this.Tables[TableStringDeclarations.PR_IABP].PropertyNames[i]);
                {
                    changedValue = this.Tables[TableStringDeclarations.PR_IABP][this.Tables[TableStringDeclarations.PR_IABP].PropertyNames[i]];
                }

                // Values are compared by their string forms, not by type. For example, an original
                // decimal 1 and a current int 1 both give "1", so they count as unchanged.
                if (e.ToSafeString() != changedValue.ToSafeString())
                {
                    return true;
                }
            }

            return false;
        }
    }
}
