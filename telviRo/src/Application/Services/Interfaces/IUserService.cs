namespace telviRo.Application.Services.Interfaces
{
   using System.Data;
   using System.Windows;
   using telviRo.Domain;

   /// <summary>
   /// Interface between ViewModel and Data access class of users.
   /// </summary>
   public interface IUserService
   {
      /// <summary>
      /// Gets all users.
      /// </summary>
      /// <returns>Returns all the users.</returns>
      User[] GetAllUsers();

      /// <summary>
      /// Updates the logged in user.
      /// </summary>
      /// <param name="userId">The user id.</param>
      /// <returns>Returns wheather the user is logged in or not.</returns>
      bool UpdateLoggedinUser(decimal userId);

      /// <summary>
      /// Updates the logged out user.
      /// </summary>
      /// <param name="userId">The user id.</param>
      /// <returns>Returns wheather the user is logged out or not</returns>
      bool UpdateLoggedOutUser(decimal userId);

      /// <summary>
      /// Gets the selected request.
      /// </summary>
      /// <param name="REQACTION">The REQACTION.</param>
      /// <returns>Data table of NOTES specific to given request.</returns>
      DataTable GetSelectedRequest(string REQACTION);

      /// <summary>
      /// Updates the notification response.
      /// </summary>
      /// <param name="RESPACTIONDESC">The RESPACTIONDESC.</param>
      /// <param name="RESPACTION">The RESPACTION.</param>
      /// <returns>Return true or false on updation of response notification details.</returns>
      bool UpdateNotificationResponse(string RESPACTIONDESC, string RESPACTION);

      /// <summary>
      /// Method to update Assign Room details
      /// </summary>
      /// <param name="RESPACTIONDESC"></param>
      /// <param name="RESPACTION"></param>
      /// <returns></returns>
      bool UpdateAssignRoomDetails(string RESPACTIONDESC, string RESPACTION);

      /// <summary>
      /// Get Assign Room Details
      /// </summary>
      /// <param name="REQACTION">REQACTION</param>
      /// <returns></returns>
      DataTable GetAssignRoomDetails(string REQACTION);

      /// <summary>
      /// Returns the last database synchronization date as a data table, so callers must read the
      /// value out of its rows.
      /// </summary>
      DataTable GetLastDBSyncDate();
   }
}
