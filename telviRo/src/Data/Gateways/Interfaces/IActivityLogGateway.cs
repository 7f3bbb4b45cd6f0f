namespace telviRo.Data.Gateways.Interfaces
{
   using System;
   using System.Collections.Generic;
   using System.Windows;
   using telviRo.Data.Repositories;
   using telviRo.Domain;

   /// <summary>
   /// Used to provide activity related operations in the database.
   /// </summary>
   public interface IActivityLogGateway
   {
      /// <summary>
      /// To get all the activites added by the user.
      /// </summary>
      Activity[] GetAllActivities(decimal patientId);

      /// <summary>
      /// To delete activity.
      /// </summary>
      /// <param name="activityDetails">Object containing the activity details.</param>
      bool DeleteActivity(Activity activityDetails);
      /// <summary>
      /// Gets the signature form sequence for the prid and form; the result may be null.
      /// </summary>
      decimal? GetSignatureFormSequence(decimal? prid, decimal? formId);
      /// <summary>
      /// Gets the PDF signature form sequence for the prid and form; the result may be null.
      /// </summary>
      decimal? GetPdfSignatureFormSequence(decimal? prid, decimal? formId);
      /// <summary>
      /// Gets the lookup lists of saved forms, saved PDF forms and edited PDF forms for the prid.
      /// </summary>
      IEnumerable<LookupValue> GetSavedFormLookup(decimal? prid);
      IEnumerable<LookupValue> GetSavedPdfFormLookup(decimal? prid);
      IEnumerable<LookupValue> GetEditedPdfFormLookup(decimal? prid);
      NonPdfSignature[] GetNonPdfSignatures(decimal? prid, decimal? formId, decimal? sequence);
      PdfSignature GetPdfSignature(decimal? prid, decimal? formId, decimal? sequence);
      /// <summary>
      /// Deletes signatures either by form, prid and sequence or by a single row id, depending on
      /// the overload used.
      /// </summary>
      bool DeleteSignature(decimal? formId, decimal? prid, decimal? sequence);
      bool DeletePdfSignature(decimal? formId, decimal? prid, decimal? sequence);
      bool DeleteSignature(decimal? signatureRowId);
      bool DeletePdfSignature(decimal? signatureRowId);
      /// <summary>
      /// Deletes all protocol data for the prid.
      /// </summary>
      bool DeleteAllProtocolsData(decimal prid);
      /// <summary>
      /// Saves a PDF signature row and returns the status of the save.
      /// </summary>
      bool SavePdfSignature(TableRow model);
      /// <summary>
      /// Gets the highest PDF form id.
      /// </summary>
      int GetMaxPdfFormId();
      /// <summary>
      /// Gets the PDF signature form id for the given form, seq and prid.
      /// </summary>
      int GetPdfSignatureFormId(decimal formId, decimal seq, decimal prid);
      bool UpdatePdfSignature(TableRow model);
   }
}
