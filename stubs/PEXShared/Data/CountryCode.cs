namespace PEXShared.Data
{
	/// <summary>
	/// A country and its two-letter code. Shown by its name in lists and combo boxes.
	/// </summary>
	public class CountryCode
	{
		public string Abbreviation;
		public string Country;

		public CountryCode(string abbreviation, string country)
		{
			Abbreviation = abbreviation;
			Country = country;
		}

		public override string ToString()
		{
			return Country;
		}
	}
}
