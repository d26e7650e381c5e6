/*
 * Holds message data in two shapes: MessageModel for the app, with a DateTime creation time, and
 * MessageEntity for SQLite storage, with that time as a string. FromEntity and ToEntity copy
 * fields between them, converting the date through DttmCreated. Neither copies PK, so Id is the
 * identity shared by both shapes.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using SQLite;

namespace Pellavan.Sylemex.Models
{
	public class MessageModel
	{
		public int Id
		{
			get;
			set;
		}

		public String Title
		{
			get;
			set;
		}

		public String Body
		{
			get;
			set;
		}

		public bool IsRead
		{
			get;
			set;
		}

		/// <summary>
		/// Converts using the invariant culture for both formatting and parsing, so a change of the
		/// device's culture does not change how it reads back.
		/// </summary>
		public String DttmCreated { 
			get 
			{
				return DateCreated.ToString(CultureInfo.InvariantCulture);
			}

			set
			{
				// Parse throws on a string that is null or not a date, so FromEntity fails for
				// such an entity.
				DateCreated = DateTime.Parse(value, CultureInfo.InvariantCulture);
			}
		}

		public DateTime DateCreated
		{
			get;
			set;
		}

		public override string ToString()
		{
			return String.Format("MessageModel: [Id:{0}, Title:{1}, Body:{2}, IsRead:{3}, DateCreated:{4}]", Id, Title, Body, IsRead, DateCreated);
		}

		public static MessageModel FromEntity(MessageEntity entity)
		{
			return new MessageModel
			{
				Id = entity.Id,
				Title = entity.Title,
				Body = entity.Body,
				IsRead = entity.IsRead,
				DttmCreated = entity.DttmCreated
			};
		}

		public static MessageEntity ToEntity(MessageModel model)
		{
			return new MessageEntity
			{
				Id = model.Id,
				Title = model.Title,
				Body = model.Body,
				IsRead = model.IsRead,
				DttmCreated = model.DttmCreated
			};
		}
	}

	public class MessageEntity
	{
		/// <summary>
		/// SQLite fills PK on insert, while Id is indexed for lookups.
		/// </summary>
		[PrimaryKey, AutoIncrement]
		public int PK
		{
			get;
			set;
		}

		[Indexed]
		public int Id 
		{ 
			get; 
			set; 
		}

		public string Title 
		{ 
			get; 
			set; 
		}

		public string Body 
		{ 
			get; 
			set; 
		}

		public bool IsRead 
		{ 
			get; 
			set; 
		}

		public string DttmCreated 
		{ 
			get; 
			set; 
		}
	}
}
