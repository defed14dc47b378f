/*
 * Declares the numeric codes used by the data access layer: date granularities, query condition
 * operators and expression tokens, field and table labels, field types, file types, parameter
 * directions and data types. Every member has an explicit value, so any code converting to or from
 * integers depends on those exact numbers.
 */
using System;
using System.Xml;

namespace Nordalix.DataAccess
{
	/// <summary>
	/// Undefined is -1 here, so default(DateType) is Date rather than Undefined.
	/// </summary>
	internal enum DateType
	{
		Undefined = -1,
		Date = 0,
		DateTime = 1,
		Time = 2,
		Year = 3,
		SixMonths = 4,
		FourMonths = 5,
		Quarter = 6,
		Month = 7,
		Week = 8,
		DateTimeSeconds = 9,
	}

	/// <summary>
	/// Numbering has gaps (nothing from 7 to 12, nor 15 or 24), so casting an arbitrary integer can
	/// give a value that matches no member; Enum.IsDefined tells which integers do.
	/// </summary>
	public enum ConditionOperator
	{
		Undefined = 0,
		Equal = 1,
		Greater = 2,
		Less = 3,
		GreaterOrEqual = 4,
		LessOrEqual = 5,
		NotEqual = 6,
		Like = 13,
		In = 14,
		Any = 16,
		All = 17,
		StartsWith = 18,
		EndsWith = 19,
		NotLike = 20,
		NotStartsWith = 21,
		NotEndsWith = 22,
		NotIn = 23,
		IsNull = 25,
		IsNotNull = 26,
	}

	public enum ExpressionType
	{
		Undefined = 0,
		Field = 1,
		String = 2,
		Numeric = 3,
		Date = 4,
		/// <summary>
		/// Parentheses take 8 and 9, leaving 5 to 7 without a member.
		/// </summary>
		LeftParenthesis = 8,
		RightParenthesis = 9,
	}

	public enum FieldLabel
	{
		None = 0,
		Name = 1,
		Key = 2,
		Description = 3,
		StartDate = 4,
		DueDate = 5,
		Category = 6,
		Completed = 7,
		Notes = 8,
		Priority = 9,
		ResponsibleCoworker = 10,
		Table = 11,
		IdRecord = 12,
		HomePhone = 13,
		BusinessPhone = 14,
		MobilePhone = 15,
		HomeFax = 16,
		BusinessFax = 17,
		Birthday = 18,
		HomeAddress = 19,
		BusinessAddress = 20,
		BusinessHomepage = 21,
		PersonalHomepage = 22,
		PrimaryEmail = 23,
		SecondaryEmail = 24,
		JobTitle = 25,
		Nickname = 26,
		ReceivedTime = 27,
		SentTime = 28,
		Location = 29,
		FirstName = 30,
		LastName = 31,
		Inactive = 32,
		CompanyNumber = 33,
		VisitingAddress = 34,
		RecordImage = 35,
		Signature = 36,
		Screenshot = 37,
	}

	public enum FieldSortOrder
	{
		Undefined = 0,
		Ascending = 1,
		Descending = 2,
	}

	public enum FieldType
	{
		Unspecified = 0,
		PrimaryKey = 1,
		Text = 2,
		Phone = 3,
		Fax = 4,
		Integer = 5,
		Decimal = 6,
		History = 7,
		Currency = 8,
		Percent = 9,
		Time = 10,
		Date = 11,
		DateTime = 12,
		Email = 13,
		Url = 14,
		YesNo = 15,
		Link = 16,
		User = 17,
		Set = 18,
		Option = 19,
		Color = 20,
		Multilink = 21,
		Memo = 22,
		Grade = 23,
		Description = 24,
		Timestamp = 25,
		Sms = 26,
		Document = 27,
		TextOption = 28,
		Sql = 29,
		Automatic = 30,
		DateQuarter = 31,
		DateYear = 32,
		DateWeek = 33,
		DateMonth = 34,
		DateFourMonths = 35,
		DateSixMonths = 36,
		LimeUrl = 37,
		DateTimeSeconds = 38,
		Xml = 39,
		Html = 40,
	}

	/// <summary>
	/// Numbered separately from FieldType, so the same name can carry a different value, e.g.
	/// Integer is 3 here and 5 in FieldType; casting one enum to the other by number does not map
	/// names.
	/// </summary>
	internal enum LdcFieldType
	{
		Undefined = 0,
		String = 1,
		Integer = 3,
		Decimal = 4,
		Time = 7,
		Text = 8,
		Script = 9,
		HTML = 10,
		XML = 11,
		Link = 12,
		YesNo = 13,
		MultiRelation = 14,
		File = 15,
		Relation = 16,
		User = 17,
		Security = 18,
		Set = 20,
		Option = 21,
		Image = 22,
		FormatedString = 23,
		Automatic = 25,
		Color = 26,
		SQL = 27,
		System = 255,
	}

	public enum FileType
	{
		ldcFileTypeUndefined = 0,
		ldcFileTypeField = 1,
		ldcFileTypeOptionQuery = 2,
		ldcFileTypeFieldIcon = 3,
		ldcFileTypeFieldImage = 4,
		ldcFileTypeTableIcon = 11,
		ldcFileTypeAccessQuery = 22,
		ldcFileTypeLimeFilter = 111,
		ldcFileTypeLimeView = 112,
		ldcFileTypeLimeDocumentTemplate = 113,
		ldcFileTypeLimeReport = 114,
		ldcFileTypeLimeVBA = 121,
		ldcFileTypeLimeSettings = 122,
		ldcFileTypeGeneric = 131,
		/// <summary>
		/// Listed out of numeric order; declaration order has no effect, only the explicit numbers
		/// count.
		/// </summary>
		ldcFileTypeClientActionPad = 123,
		ldcFileTypeScriptArchive = 124,
	}

	public enum ParameterDirection
	{
		/// <summary>
		/// In is 0, so an uninitialized ParameterDirection reads as In.
		/// </summary>
		In = 0,
		InOut = 1,
	}

	public enum TableLabel
	{
		None = 0,
		Company = 1,
		Person = 2,
		Project = 3,
		Todo = 4,
		Note = 5,
		User = 6,
		Document = 7,
		Campaign = 8,
		History = 9,
		Trashcan = 10,
		Infolog = 11,
		Sos = 12,
		Office = 13,
		Product = 14,
		Article = 15,
		Category = 16,
	}

	public enum DataType
	{
		Unspecified = 0,
		String = 1,
		Integer = 2,
		Float = 3,
		DateTime = 4,
	}
}
