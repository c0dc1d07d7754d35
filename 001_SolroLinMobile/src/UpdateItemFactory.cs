using System;
using LinkedService.Mobile.ServiceEntities;

namespace SolroLin.Mobile
{
    /// <summary>
    /// Maps a network update to the list item type that renders it.
    /// </summary>
    public static class UpdateItemFactory
    {

		#region Factory
		///<summary>
		/// Creates the update list item based on the properties
		///</summary>
		///<param name="row">The row.</param>
		///<param name="update">The update.</param>
		public static UpdateListItem Create(Int32 row, Update update) {
			// The update type codes shown in the comments select the item type; several codes
			// share one item type.
			switch (update.UpdateType) {
				// PICT - Picture Updates
				case Constants.Picture:
				case Constants.ProfilePicture:
					return new PictureUpdateListItem(row, update);
				// CONN - Connection Updates
				case Constants.Connection:
					return new ConnectionUpdateListItem(row, update);
				// NCON - New Joiners
				case Constants.NewConnection:
					return new NewConnectionUpdateListItem(row, update);
				// STAT - Status Updates
				case Constants.StatusUpdate:
					return new StatusUpdateListItem(row, update);
				// PRFU - Profile Updates
				case Constants.ProfileUpdate:
					return new ProfileUpdateListItem(row, update);
				// JGRP - Group Updates
				case Constants.GroupUpdate:
					return new GroupUpdateListItem(row, update);
				// PROF - Profession Updates
				case Constants.Profession:
					return new ProfessionUpdateListItem(row, update);
				// APPS - Application Updates
				// APPM - Application Updates (Me!)
				case Constants.Application:
				case Constants.ApplicationMe:
					return new ApplicationUpdateListItem(row, update);
				// PREC - Recommendation Updates
				case Constants.Recommendation:
					return new RecommendationUpdateListItem(row, update);
				// JOBP - Job Posting Updates
				case Constants.JobPosting:
					return new JobPostingUpdateListItem(row, update);
				// QSTN - Question Updates
				case Constants.Question:
				// ANSW - Answer Updates
				case Constants.Answer:
				// Question and answer updates, and any unknown or new code, fall through to the
				// generic item, so this method never returns null for a known or unknown type.
				default:
					return new OtherUpdateListItem(row, update);
			}
		}
		#endregion



    }
}
