/*
 * Loads and sends the chat messages for one chart through a REST client and shows them in a dialog
 * bound to the view model. ShowWindow stores the chart and receiving identifiers on the model
 * before the first fetch, and both the send and the load requests read them from there. Sending
 * posts the typed text, clears the input and reloads the list. Failures while sending or loading
 * are logged to file rather than passed to the caller.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using telviRo.Application.ViewModels;
using telviRo.Framework;

namespace telviRo.Application.Controllers
{
    public class ERMobileChatController : Controller
    {
        private ERMobileChatViewModel model;

        /// <summary>
        /// Wires the view model's send command to SendChatCommand; the command argument is ignored.
        /// </summary>
        public ERMobileChatController(ERMobileChatViewModel model)
        {
            this.model = model;

            model.SendChatCommand = new RelayCommand<object>((o) =>
            {
                SendChatCommand();
            });

        }
        internal void ShowWindow(decimal ChartId,decimal RecHospId)
        {
            model.DisplayTitle = "ChartID#" + ChartId;
            model.PRID = ChartId;
            model.RecId = RecHospId;
            // GetMsgDetails fills each row's PRID from the model, not from its argument, so the
            // assignments above must come first.
            GetMsgDetails(model.PRID);
        }

        internal void SendChatCommand()
        {
            try
            {
                // Blank or whitespace-only input sends nothing; a null input makes Trim throw,
                // which the outer catch logs.
                if (!string.IsNullOrEmpty(model.EnterMobileMsgtoER.Trim()))
                {
                    try
                    {
                        string RestAPIURL = System.Configuration.ConfigurationManager.AppSettings.Get("RestAPIURL");
                        string EncodedBasicKey = System.Configuration.ConfigurationManager.AppSettings.Get("EncodedBasicKey");

                        RestClient objRestService = new RestClient();
                        objRestService.PostMobileMessage(model.PRID.ToString(), model.EnterMobileMsgtoER, model.RecId.ToString(), RestAPIURL, EncodedBasicKey);

                        // The input is cleared only after the post returns without throwing, so a
                        // failed send keeps the typed text.
                        model.EnterMobileMsgtoER = string.Empty;
                        GetMsgDetails(model.PRID);

                    }
                    catch (Exception)
                    {
                        throw;
                    }


                }
            }
            catch (Exception exc)
            {
                FileLogger logger = new FileLogger();
                logger.LogApplicationError("SendERChatMessage", exc);
            }
        }

        /// <summary>
        /// On any failure the error is logged and the dialog is not shown, and the grid may be left
        /// empty or partly filled because it is cleared first.
        /// </summary>
        internal void GetMsgDetails(decimal PRID)
        {
            try
            {
                string RestAPIURL = System.Configuration.ConfigurationManager.AppSettings.Get("RestAPIURL");
                string EncodedBasicKey = System.Configuration.ConfigurationManager.AppSettings.Get("EncodedBasicKey");

                RestClient objRestService = new RestClient();
                string strResult = objRestService.GetMobileMessage(PRID.ToSafeString(), RestAPIURL, EncodedBasicKey);
                MessageRsp Msg = Newtonsoft.Json.JsonConvert.DeserializeObject<MessageRsp>(strResult);


                model.GridValue.Clear();
                ObservableCollection<ERMobileChatModel> O = new ObservableCollection<ERMobileChatModel>();
                Msg.value.ForEach(d =>
                {
                    // Date is DT_SENT formatted, and the same string is stored into
                    // DT_RECEIVED_Converted; a 25-character message previews as its first 20
                    // characters plus "...", and one of exactly 20 also gets "...".
                    ERMobileChatModel objERMobileChatModel = new ERMobileChatModel
                    {
                        PRID = model.PRID.ToString(),
                        ID = d.ID,
                        MessageType = d.MESSAGE_TYPE,
                        Date = d.DT_RECEIVED_Converted = d.DT_SENT.DateTime.ToString("MM-dd-yyyy HH:mm:ss"),
                        Message = d.MESSAGE,
                        MessagePreview =  !string.IsNullOrWhiteSpace(d.MESSAGE) && d.MESSAGE.Length >= 20 ? d.MESSAGE.Substring(0, 20) + "..." : d.MESSAGE,
                        AckDate = d.DT_ACK.ToString() ,
                        
                        

                    };

                    model.GridValue.Add(objERMobileChatModel);
                });




                // Sorting parses Date back with the same format it was written in, so the two
                // format strings must match.
                O.AddRange(model.GridValue.OrderByDescending(p => DateTime.ParseExact(p.Date, "MM-dd-yyyy HH:mm:ss", null)));

                model.GridValue.Clear();
                model.GridValue.AddRange(O);


                model.ShowDialog();
            }
            catch (Exception Ex)
            {
                FileLogger logger = new FileLogger();
                logger.LogApplicationError("Get MSG API", Ex);
            }
        }
    }

    public class ExceptionMessage
    {

        public string NewPRID { get; set; }
        public string CustomMessage { get; set; }
        public string Message { get; set; }
    }
}
