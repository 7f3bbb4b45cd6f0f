/*
 * Tears down a vitals controller, but only when Dispose runs with disposing true; otherwise
 * nothing happens. It clears the message box service, closes and drops the model, and removes the
 * weak property-change listeners held on the vitals table, the procedures view model and every
 * table. It then disposes whichever child controllers were created. A delegate type for toolbox
 * events is also declared here.
 */
namespace telviRo.Application.Controllers
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Threading;
    using telviRo.Application.ViewModels;
    using telviRo.Application.Views.Interfaces;
    using telviRo.Data;
    using telviRo.Framework.Services.Interfaces;
    using log4net;

    public partial class VitalController : BaseController<VitalsViewModel, IVitalsView>
    {
        /// <summary>
        /// Service reference held by the controller; it is set to null during disposal.
        /// </summary>
        private IMessageBoxService messageBoxService;

        /// <summary>
        /// All teardown sits inside the disposing branch, so a call with false does no work here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Base cleanup runs first, and this class's own teardown follows it.
                base.Dispose(disposing);
                messageBoxService = null;

                // The model is closed before the reference to it is cleared.
                Model.Close();
                this.Model = null;

                // Each call names the handler and the column it watched on the vitals table. The
                // two blood pressure columns share one handler, and the three GCS columns share
                // another.
                RemoveWeakEventListener((INotifyPropertyChanged)Tables[Constants.TableStringDeclarations.PR_VITALS], OnBPSystolicPropertyChanged, Constants.ColumnStringDeclarations.VS_BPS);
                RemoveWeakEventListener((INotifyPropertyChanged)Tables[Constants.TableStringDeclarations.PR_VITALS], OnBPSystolicPropertyChanged, Constants.ColumnStringDeclarations.VS_BPD);
                RemoveWeakEventListener((INotifyPropertyChanged)Tables[Constants.TableStringDeclarations.PR_VITALS], OnGCSPropertyChanged, Constants.ColumnStringDeclarations.GCS_E);
                RemoveWeakEventListener((INotifyPropertyChanged)Tables[Constants.TableStringDeclarations.PR_VITALS], OnGCSPropertyChanged, Constants.ColumnStringDeclarations.GCS_M);
                RemoveWeakEventListener((INotifyPropertyChanged)Tables[Constants.TableStringDeclarations.PR_VITALS], OnGCSPropertyChanged, Constants.ColumnStringDeclarations.GCS_V);
                RemoveWeakEventListener((INotifyPropertyChanged)Tables[Constants.TableStringDeclarations.PR_VITALS], OnBasicVitalProprtyChanged, Constants.ColumnStringDeclarations.RHY_ID);
                RemoveWeakEventListener((INotifyPropertyChanged)Tables[Constants.TableStringDeclarations.PR_VITALS], OnPainProprtyChanged, Constants.ColumnStringDeclarations.PAIN);
                RemoveWeakEventListener((INotifyPropertyChanged)Tables[Constants.TableStringDeclarations.PR_VITALS], OnAdvancedVitalPulseProprtyChanged, Constants.ColumnStringDeclarations.PULSE);
                RemoveWeakEventListener((INotifyPropertyChanged)Tables[Constants.TableStringDeclarations.PR_VITALS], OnAdvancedVitalRespirationProprtyChanged, Constants.ColumnStringDeclarations.RESPIRATION);
                RemoveWeakEventListener((INotifyPropertyChanged)Tables[Constants.TableStringDeclarations.PR_VITALS], OnAdvancedVitalActivityProprtyChanged, Constants.ColumnStringDeclarations.ACTIVITY);
                RemoveWeakEventListener((INotifyPropertyChanged)Tables[Constants.TableStringDeclarations.PR_VITALS], OnAdvancedVitalIrritabilityProprtyChanged, Constants.ColumnStringDeclarations.IRRITABILITY);
                RemoveWeakEventListener((INotifyPropertyChanged)Tables[Constants.TableStringDeclarations.PR_VITALS], OnAdvancedVitalApearanceProprtyChanged, Constants.ColumnStringDeclarations.APPEARANCE);
                RemoveWeakEventListener((INotifyPropertyChanged)Tables[Constants.TableStringDeclarations.PR_VITALS], OnTempDegreePropertyChanged, Constants.ColumnStringDeclarations.VS_TEMP_DEGREES);

                // Stops listening for changes to the SelectedProcedure property of the procedures
                // view model.
                RemoveWeakEventListener((INotifyPropertyChanged)ViewModels[ViewModelsResource.Procedures], OnProcedureChanged, "SelectedProcedure");

                // Removes the OnTablePropertyChanged listener from each table in Tables, with no
                // column name given.
                Tables.ForEach(t => RemoveWeakEventListener((INotifyPropertyChanged)t.Value, OnTablePropertyChanged));

                // Child controllers may never have been created, so each one is disposed only when
                // it is not null.
                if (painQualityController != null)
                {
                    painQualityController.Dispose();
                }

                if (sedationController != null)
                {
                    sedationController.Dispose();
                }

                if (pediatricTraumaScoreController != null)
                {
                    pediatricTraumaScoreController.Dispose();
                }
            }
        }

        /// <summary>
        /// Handler signature for toolbox events; it carries only the sender, with no event
        /// arguments.
        /// </summary>
        public delegate void ToolboxEventHandler(object sender);
    }
}
