/*
 * Runs a chart upload on a worker thread while a modal progress dialog blocks the caller, then
 * hands any failure back. UploadChart stores the chart id and database name in fields, starts the
 * worker and waits in ShowDialog. The worker's CallUpload retries on IOException, and its finally
 * block closes the dialog. Progress from the shared Communications instance and from SplashMessage
 * broadcasts updates the view model's status text and progress value.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using telviRo.Application.ViewModels;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Messaging;
using telviRo.Framework.Services.Interfaces;
using telviRo.Wrappers;

namespace telviRo.Application.Controllers
{
    public class ChartUploadStatusController : Controller
    {
        private IMessenger messenger;
        private ChartUploadStatusViewModel model;
        private Communications communication;
        /// <summary>
        /// Set on the worker thread and read by UploadChart once ShowDialog has returned.
        /// </summary>
        private Exception uploadChartException;
        private int chartId;
        /// <summary>
        /// Counts IOException retries in CallUpload. UploadChartDetails compares it with
        /// UploadWaitAttempts to recognise exhausted retries.
        /// </summary>
        private int index;
        private bool uploadSucceeded;
        private string databaseName = string.Empty;

        public ChartUploadStatusController(ChartUploadStatusViewModel model, IMessenger messenger, IMessageBoxService messageBoxService)
        {
            this.messenger = messenger;
            this.model = model;
            // Undone in Dispose, together with the progress event subscription below.
            this.messenger.Register<SplashMessage>(this, OnSplashMessage);

            communication = Communications.GetInstanceOfEmsCommunication;
            communication.ChartUploadProgressEvent += new Communications.ChartUploadProgressEventHandler(communication_ChartUploadProgressEvent);
        }

        private void communication_NewEmsChartIdEvent(int id)
        {
            if (model != null)
            {
                model.StatusMessage = "Upload complete. New PRID is  " + id;
                (model.View as Window).Dispatcher.BeginInvoke(DispatcherPriority.Background,
                    new Action(() => 
                    { 
                        model.View.UpdateLayout();
                    }));
                Thread.Sleep(50);
            }
        }

        private void communication_ChartUploadProgressEvent(int status, string message)
        {
            model.StatusMessage = status.ToSafeString() + "% " + message;
            // The same status number drives both the percentage text and the progress bar.
            model.ProgressValue = status;
            (model.View as Window).Dispatcher.BeginInvoke(DispatcherPriority.Background,
                    new Action(() =>
                    {
                        model.View.UpdateLayout();
                    }));
        }

        private void OnSplashMessage(SplashMessage message)
        {
            ExecuteAction.OnUIThread(() =>
            {
                model.StatusMessage = message.StatusMessage;
                model.ProgressValue = message.ProgressValue;

                if (model != null)
                {
                    (model.View as Window).Dispatcher.BeginInvoke(DispatcherPriority.Background,
                        new Action(() =>
                        {
                            model.View.UpdateLayout();
                        }));
                }
            }, false);
        }

        public void UploadChart(int chartId, string databaseName, ref Exception ex, IView parentWindow, String chartTitle)
        {
            this.chartId = chartId;
            this.databaseName = databaseName;
            // The upload must run off the UI thread because the UI thread stays blocked inside
            // ShowDialog until the worker finishes.
            var t = new Thread(() => { UploadChartDetails(); });
            t.Start();
            // Returns only after UploadChartDetails sets DialogResult in its finally block.
            model.ShowDialog(parentWindow);

            // If no failure was recorded, the caller's ex is left as it was passed in.
            if (uploadChartException != null)
            {
                ex = uploadChartException;
            }
        }

        private void UploadChartDetails()
        {
            try
            {
                uploadSucceeded = false;
                CallUpload();

                // Retries are exhausted only when index reached UploadWaitAttempts without a
                // completed upload; then the IOException was swallowed in CallUpload, so this is
                // the only way the caller learns the upload failed.
                if (!uploadSucceeded && index > 0 && index == FenveVoContext.Current.UploadWaitAttempts)
                {
                    uploadChartException = new Exception(MessageDeclarations.UploadPrintAvoidMessage);
                }
            }
            catch (Exception ex)
            {
                // Receives exceptions other than IOException, because CallUpload swallows
                // IOException.
                uploadChartException = ex;
            }
            finally
            {
                (model.View as Window).Dispatcher.BeginInvoke(DispatcherPriority.Background,
                    new Action(() =>
                    {
                        // Runs on both success and failure. Setting DialogResult through the
                        // Dispatcher closes the modal dialog on its own thread, which lets
                        // UploadChart continue.
                        model.View.DialogResult = true;
                    }));
            }
        }

        private void CallUpload()
        {
            try
            {
                communication.UploadChart(chartId, databaseName);
                // Reached only when UploadChart returned without throwing, so the new PRID is
                // reported only for a completed upload.
                uploadSucceeded = true;
                communication_NewEmsChartIdEvent(communication.NewPrid);
            }
            catch (IOException)
            {
                // With UploadWaitAttempts at 3, the upload is tried once and then retried up to
                // three times. After that the IOException is dropped and index stays at 3.
                if (index < FenveVoContext.Current.UploadWaitAttempts)
                {
                    Thread.Sleep(FenveVoContext.Current.UploadWaitTime);
                    index++;
                    // The recursion depth is bounded by UploadWaitAttempts.
                    CallUpload();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                base.Dispose(disposing);

                // Stops the messenger from delivering SplashMessage to this controller once it is
                // disposed.
                messenger.Unregister<SplashMessage>(this);

                model.Close();

                messenger = null;

                // Communications is a shared instance, so the handler must be detached; otherwise
                // later progress events would reach a model that has been set to null.
                communication.ChartUploadProgressEvent -= communication_ChartUploadProgressEvent;

                model = null;
            }
        }
    }
}
