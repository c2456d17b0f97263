/*
 * Maps serialized text to enum values for XmlSerializer; an empty string reads as the default
 * member.
 */
using System.Xml.Serialization;

namespace ZALVETIX.Schema.OI
{
	/// <summary>
	/// Keyword names take the @ prefix.
	/// </summary>
	public enum DataTypeEnum
	{
		/// <remarks/>
		[XmlEnum(Name = "")]
		@default,

		/// <remarks/>
		[XmlEnum(Name = "string")]
		@string,

		/// <remarks/>
		[XmlEnum(Name = "boolean")]
		boolean,

		/// <remarks/>
		[XmlEnum(Name = "date")]
		date,

		/// <remarks/>
		[XmlEnum(Name = "number")]
		number,

		/// <remarks/>
		[XmlEnum(Name = "selection")]
		selection,

		/// <remarks/>
		[XmlEnum(Name = "RELU")]
		RELU,
	}
}
